/*
 * Holds the process-wide list of log products for a collection session. IsInit rebuilds that list
 * from products that are both selected and logging-enabled, skips duplicates by short name, and
 * stops at the first product that reports an error. InitAfterReboot sets the list directly
 * instead. One of the two must run before IsRebootStageNeeded is read, because that property
 * iterates LogProducts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Script;

namespace Diag.Collect.LogProd;

public class LogSession
{
    public static LogSession Current { get; } = new();
    public List<LogProduct> LogProducts { get; private set; } = null!;
    public List<DbWriteCmd> DbWrites { get; set; } = new();

    public bool IsRebootStageNeeded => GetIsRebootStageNeeded();

    public void InitAfterReboot(List<LogProduct> logProducts)
    {
        LogProducts = logProducts;
    }

    public bool IsInit(UserData userData)
    {
        LogProducts = new List<LogProduct>();

        IEnumerable<Diag.Product> products = userData.DbProducts.Products.Items.Where(p =>
            p.IsLoggingEnabled && p.IsSelected);

        foreach (var product in products)
        {
            // The flag is true only when the command line exists and its sd-s command is present;
            // a missing command line or command gives false.
            var debugProdComponent = product.GetLogProduct(userData, Properties.Current.CmdLine?.FindCommand("sd-s")?.IsPresent == true);
            if (debugProdComponent != null)
            {
                if (debugProdComponent.IsError)
                {
                    LogProducts.Add(debugProdComponent);
                    AddSdDebugOptions(userData);
                    // The product with the error stays in the list and the options are still
                    // queued, so the caller can see it; products after it are not examined.
                    return false;
                }

                if (LogProducts.Any(p => p.ProductShortName == debugProdComponent.ProductShortName))
                {
                    continue;
                }

                // InitUi runs only for products that are kept, never for duplicates or products
                // with an error.
                debugProdComponent.InitUi();
                LogProducts.Add(debugProdComponent);
            }
        }

        AddSdDebugOptions(userData);
        return true;
    }

    private void AddSdDebugOptions(UserData userData)
    {
        foreach (var logProduct in LogProducts)
        {
            DbWrite.Enqueue(new SdLogOption
            {
                DateTime = DateTimeOffset.Now,
                ProductShortNameStr = logProduct.ProductShortName,
                UiOption = logProduct.LogUi
            });
        }

        DbWrite.Add(userData.DbConfig, false);
    }

    private bool GetIsRebootStageNeeded()
    {
        foreach (var logProduct in LogProducts)
        {
            if (logProduct.IsRebootStageNeeded)
            {
                return true;
            }
        }

        return false;
    }
}
