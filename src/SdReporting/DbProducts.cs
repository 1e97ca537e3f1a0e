/*
 * Holds the products loaded from the database and answers lookups by product short name.
 * InitForRead fills Products, and every query searches that list, so all of them give empty
 * results until it has run. The queries build on each other: GetVersion uses GetDottedVersion,
 * which uses FindSdProduct. An unknown or uninstalled product therefore gives an empty string, a
 * zero Version or false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using DynamicData;

namespace Diag;

public class DbProducts
{
    public SourceList<Product> Products { get; set; } = new ();
    public List<Product> ThirdParties { get; } = new ();

    public SdProduct? FindSdProduct(ProductName.ProductShortName productShortName)
    {
        return Products.Items.FirstOrDefault(p => p.SdProduct.ProductShortName == productShortName)?.SdProduct;
    }

    public string GetDottedVersion(ProductName.ProductShortName productShortName)
    {
        var sdProduct = FindSdProduct(productShortName);
        // A product that exists but is not installed is treated like a missing one.
        return sdProduct?.IsInstalled == true ? sdProduct.VersionDotted : string.Empty;
    }

    public Version GetVersion(ProductName.ProductShortName productShortName)
    {
        var found = GetDottedVersion(productShortName);

        if (found.IsNullOrEmpty())
        {
            return new Version();
        }

        try
        {
            // A dotted string that Version cannot parse is logged, and the zero version is
            // returned.
            return new Version(found);
        }
        catch (Exception ex)
        {
            LogFile.Current.Write(ex);
            return new Version();
        }
    }

    public bool IsInstalled(ProductName.ProductShortName productShortName)
    {
        return FindSdProduct(productShortName)?.IsInstalled ?? false;
    }

    private void Translate()
    {
    }

    public void InitForRead(IDbConfig dbConfig)
    {
        using var realm = dbConfig.GetRealm();
        foreach (var sdProductPassed in realm.All<SdProduct>())
        {
            // The realm is disposed when this method returns, so each wrapper keeps a clone rather
            // than the object read from it.
            var sdProduct = sdProductPassed.Clone();
            Products.Add(new ProductRead(sdProduct));
        }
    }
}
