/*
 * Builds the installed products table, where each product shown gets a row with its title,
 * version, install state, a summary of fact counts by status and a list of the action kinds
 * recorded for it. On activation the SourceList is emptied and rebound to Products on the UI
 * thread, then AddProducts reads the database synchronously. Products come from those flagged
 * displayed and installed, plus any displayed product that has an action but is not installed.
 * Fact statuses and action types are reported in the fixed orders held in the static lists at the
 * bottom.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Text;
using Diag.Database.Models.DalreLin;
using Diag.Ui.Pages.HomePage.InstalledProducts;
using DynamicData;
using DynamicData.Binding;
using Realms;
using ReactiveUI;

namespace Diag.Ui.Pages
{
    public class InstalledProductsVm : PageViewModel
    {
        public override SdFileType ForSdFileType => SdFileType.Installed;
        public IObservableCollection<ProductStatus> Products { get; } = new ObservableCollectionExtended<ProductStatus>();
        private SourceList<ProductStatus> _products = new SourceList<ProductStatus>();

        public InstalledProductsVm(UserData userData) : base(userData)
        {
        }

        protected override void OnActivated(CompositeDisposable disposables)
        {
            // Both the source and the bound collection are emptied so a repeated activation does
            // not stack a second copy of each row.
            _products.Clear();
            Products.Clear();
            _products.Connect()
                .ObserveOn(RxApp.MainThreadScheduler)
                .AutoRefresh()
                .Bind(Products)
                .Subscribe()
                .DisposeWith(disposables);

            if ((UserData != null) && UserData.SdFileType.HasFlag(SdFileType.Installed))
            {
                AddProducts();
            }
        }

        private void AddProducts()
        {
            using (var realm = UserData.DbConfig.GetRealm())
            {
                var sdProductsDisplayed = realm.All<SdProduct>().Where(p => p.IsDisplayed && p.IsInstalled).ToList();
                var sdProductActions = realm.All<SdProductAction>().ToList();
                foreach (var sdProductAction in sdProductActions)
                {
                    // Each action's product is looked up by short name first among the products
                    // already kept; only a miss reaches the database.
                    var sdProduct = sdProductsDisplayed.FirstOrDefault(p => p.ProductShortName == sdProductAction.ProductShortName);
                    if (sdProduct == null)
                    {
                        sdProduct = realm.Find<SdProduct>(sdProductAction.ProductShortNameStr);
                        // A product found this way is kept when displayed even if not installed,
                        // which is why InstallStatus can read No; adding it to the list means
                        // later actions for the same product match in memory.
                        if ((sdProduct != null) && sdProduct.IsDisplayed)
                        {
                            sdProductsDisplayed.Add(sdProduct);
                        }
                    }
                }


                var productStatuses = new List<ProductStatus>();
                foreach (var sdProduct in sdProductsDisplayed)
                {
                    var sdProductActionsForProduct =
                        sdProductActions.FindAll(p => p.ProductShortName == sdProduct.ProductShortName);

                    var status = new ProductStatus()
                    {
                        Name = sdProduct.ProductTitle,
                        Version = sdProduct.VersionDotted,
                        InstallStatus = sdProduct.IsInstalled ? "Yes" : "No",
                        Facts = AddFacts(realm, sdProduct)
                    };

                    AddActions(status, sdProductActionsForProduct);
                    productStatuses.Add(status);
                }

                // Rows are added sorted by product title.
                foreach (var productStatus in productStatuses.OrderBy(p => p.Name))
                {
                    _products.Add(productStatus);
                }
            }
        }

        private string AddFacts(Realm realm, SdProduct sdProduct)
        {
            string result;
            try
            {
                var facts = realm.All<SdFact>()
                    .Filter($"{nameof(SdFact.ProductShortNameStr)} == $0", sdProduct.ProductShortNameStr);

                // Counts facts per status text; for example, three facts with the same status text
                // leave one key with the count 3.
                var statusCount = new Dictionary<string, int>();
                foreach (var fact in facts)
                {
                    var statusAsText = fact.StatusAsText;
                    if (statusCount.TryGetValue(statusAsText, out var count))
                    {
                        statusCount[statusAsText] = count + 1;
                    }
                    else
                    {
                        statusCount[statusAsText] = 1;
                    }
                }
                var sb = new StringBuilder();
                // A throwaway SdFact turns each ordered status into the same text used as keys
                // above.
                var sdFact = new SdFact();

                foreach (var status in _orderFixBreakStatus)
                {
                    sdFact.Status = status;
                    var statusText = sdFact.StatusAsText;
                    // Statuses with no facts, and any status outside the ordered list, are left
                    // out; two Error facts and one Fixed fact give two entries, the Error one
                    // first, joined by a comma and space.
                    if (statusCount.TryGetValue(statusText, out var count))
                    {
                        sb.AppendDelimited($"{statusText}: {count}", ", ");
                    }
                }

                result = sb.ToString();
            }
            catch (Exception e)
            {
                // Any failure is logged and the row shows an empty facts summary.
                LogFile.Current.Write(e);
                result = string.Empty;
            }
            return result;
        }

        private void AddActions(ProductStatus status, List<SdProductAction> actions)
        {
            var sb = new StringBuilder();
            foreach (var orderedAction in _orderedActionTypes)
            {
                try
                {
                    // Only whether an action of the type exists matters; several actions of one
                    // type still yield one label.
                    var actionFound = actions.FirstOrDefault(p => p.ActionType == orderedAction);
                    if (actionFound == null)
                    {
                        continue;
                    }
                    
                    sb.AppendDelimited(_mapActionToStr[orderedAction], ", ");
                }
                catch
                {
                    // ignored
                }
            }
            status.Actions = sb.ToString();
        }
        
        /// <summary>
        /// Display order for action labels; types missing from this list never appear in Actions.
        /// </summary>
        private static readonly List<SdProductAction.Enums.ActionType> _orderedActionTypes =
            new List<SdProductAction.Enums.ActionType>()
            {
                SdProductAction.Enums.ActionType.DataStandard,
                SdProductAction.Enums.ActionType.Facts,
                SdProductAction.Enums.ActionType.ProductLogging,
                SdProductAction.Enums.ActionType.ReportsConfigReview
            };
        
        private static readonly Dictionary<SdProductAction.Enums.ActionType, string> _mapActionToStr =
            new Dictionary<SdProductAction.Enums.ActionType, string>()
            {
                {SdProductAction.Enums.ActionType.DataStandard, "Data"},
                {SdProductAction.Enums.ActionType.Facts, "Facts"},
                {SdProductAction.Enums.ActionType.ProductLogging, "Product Logging"},
                {SdProductAction.Enums.ActionType.ReportsConfigReview, "Advanced Reports"}
            };

        /// <summary>
        /// Display order for the fact summary, from errors down to adjusted.
        /// </summary>
        private static readonly List<SdFact.Enums.Status> _orderFixBreakStatus = new List<SdFact.Enums.Status>()
        {
            SdFact.Enums.Status.Error,
            SdFact.Enums.Status.Found,
            SdFact.Enums.Status.CouldBeFixed,
            SdFact.Enums.Status.Fixed,
            SdFact.Enums.Status.Adjusted
        };
    }
}
