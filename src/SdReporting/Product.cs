/*
 * Defines the base for per-product behaviour, wrapped around a stored SdProduct record. It
 * supplies the display name and version, flags for selection, logging and options, and virtual
 * hooks that subclasses override for init, logging, option and script-writer steps. CreateFromDll
 * builds instances by reflection from the record's resource string; ProductRead is used for
 * read-only access. DoNotDisplay hides and deselects products by short name in memory, and
 * persists only the newly disabled ones through SdProductDisabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Diag.Collect.LogProd;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.CmdLineCommands;
using Diag.Lib;
using Diag.Script;

namespace Diag;

public abstract class Product
{
    #region Options

    public enum OptionStateType
    {
        NotUsed,
        Default,
        Set,
        NotSet
    }

    #endregion

    #region Description

    protected Product(SdProduct sdProduct)
    {
        SdProduct = sdProduct;
    }

    public bool IsLoggingEnabled { get; set; }

    public virtual bool HasLoggingUi => false;

    /// <summary>
    /// Follows HasLoggingUi by default, so a subclass that turns on the logging UI also gets the
    /// options UI unless it overrides this.
    /// </summary>
    public virtual bool HasLoggingOptionsUi => HasLoggingUi;

    public virtual bool HasOptionUi => false;

    public OptionStateType OptionState { get; set; }

    public string OptionStateAsString => GetOptionStateAsString();

    private string GetOptionStateAsString()
    {
        switch (OptionState)
        {
            case OptionStateType.Default:
                return "Default";

            case OptionStateType.Set:
                return "Set";

            case OptionStateType.NotSet:
                return "Not Set";

            // NotUsed, and any value outside the enum, fall through to an empty string.
            default:
                return "";
        }
    }

    public virtual bool IsInitDbEntriesAfterCustomize => false;

    public SdProduct SdProduct { get; set; }

    public UiMessage? UiMessage { get; set; }

    #endregion
    
    #region ScriptWriters per product
    public virtual LoadDbWriters? InstalledDbWrites => null;
    public virtual LoadDbWriters? NotInstalledDbWrites => null;
    public virtual LoadDbWriters? InstalledReports => null;
    public virtual LoadDbWriters? NotInstalledReports => null;
    #endregion

    public string DisplayName => SdProduct.ProductTitle;

    public string DisplayVersion
    {
        // With VersionStr "Pro" and VersionDotted "5.2.0" this shows "Pro (5.2.0)"; with an empty
        // VersionStr it shows just "5.2.0".
        get
            => SdProduct.VersionStr.IsNullOrEmpty() ? SdProduct.VersionDotted : SdProduct.VersionStr + " (" + SdProduct.VersionDotted + ")";
        set { }
    }

    public bool IsSelected { get; set; }

    public SdProduct.Enums.ProductType Type => SdProduct.ProductType;

    #region Select, Log, Option & Suite methods

    /// <summary>
    /// called once after update
    /// </summary>
    public abstract void InitDbEntries(UserData userData);

    public virtual void InitForSelect(UserData userData)
    {
    }

    /// <summary>
    /// called each time a new product is selected
    /// </summary>
    public virtual void InitBeforeScan(UserData userData)
    {
    }

    public virtual void LogEnableDisable(UserData userData)
    {
    }

    public virtual void LogUi(UserData userData)
    {
    }

    public virtual void LogSilent(UserData userData)
    {
    }

    public virtual LogProduct? GetLogProduct(UserData userData, bool isSilent)
    {
        return null;
    }

    public virtual void OptionUi(UserData userData)
    {
    }

    public virtual bool ShowDbCredentialsUi()
    {
        return true;
    }

    public virtual void WarmDbConnection()
    {
    }

    public virtual void LogOnly(UserData userData, bool isEnable)
    {
    }

    public virtual void DisableProducts(UserData userData, List<Product> products)
    {
    }

    #endregion

    public static Product? CreateFromDll(SdProduct sdProd)
    {
        // InitFileResource must split into exactly two colon-separated parts, assembly then type
        // name. Any other count, or a null record or resource, returns null. The named type is
        // constructed with the SdProduct as its only argument, and a result that is not a Product
        // also comes back as null.
        var values = sdProd?.InitFileResource?.Split(':');
        if (values is not { Length: 2 })
        {
            return null;
        }
        
        var dllClass = Lib.Resource.GetAssembly(values[0]);
        var type = dllClass?.GetType(values[1]);
        return Activator.CreateInstance(type!, sdProd) as Product;
    }

    protected void DoNotDisplay(IDbConfig dbConfig, List<string> productShortNames, List<Product> products)
    {
        // Names with no matching product are skipped. Every matched product is deselected and
        // hidden, but only those not already disabled are collected. The database write therefore
        // happens only when at least one product changes state.
        var updateSdProducts = new List<string>();
        foreach (var productShortName in productShortNames)
        {
            var product = products.FirstOrDefault(p => p.SdProduct.ProductShortNameStr == productShortName);
            if (product is not { })
            {
                continue;
            }

            product.IsSelected = false;
            product.SdProduct.IsDisplayed = false;
            if (product.SdProduct.IsDisabled)
            {
                continue;
            }

            product.SdProduct.IsDisabled = true;
            updateSdProducts.Add(product.SdProduct.ProductShortNameStr);
        }

        if (updateSdProducts.Count <= 0)
        {
            return;
        }

        var sdProductDisabled = new SdProductDisabled(updateSdProducts);
        sdProductDisabled.Add(dbConfig);
    }
}

/// <summary>
/// Concrete product with no database setup of its own, used when products are only read back.
/// </summary>
public class ProductRead : Product
{
    public ProductRead(SdProduct sdProduct) : base(sdProduct)
    {
    }

    public override void InitDbEntries(UserData userData)
    {
    }
}
