/*
 * Builds two wizard view-models and the shared state their steps work on. CreateWizardVm gives a
 * wizard with a single task-selection step, and CreateScanWizardVm gives five steps in order:
 * detect products, select products, scan options, collect and select save type. Within each
 * wizard, every step that takes the DTO gets the same ForSupportWizardDto, so choices made in one
 * step are visible to later ones. The DTO holds the scan options and a product tree. Load fills
 * the tree with an "Installed Products" root built from the database's products grouped by family,
 * and FlattenTree walks that tree in pre-order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DynamicData;
using Diag.Collect.Win.Ui.Wizards.Scan.DetectProducts;
using Diag.Collect.Win.Ui.Wizards.Scan.Collect;
using Diag.Database.Models.Win;
using Diag.Collect.Win.Ui.Wizards.SaveWizard.SelectSave;
using Diag.Collect.Win.Ui.Wizards.Scan.ScanOptions;
using Diag.Collect.Win.Ui.Wizards.Scan.SelectProduct;
using Diag.Collect.Win.Ui.Wizards.Scan.SelectScan;
using static Diag.FamilyName;

namespace Diag.Collect.Win.Ui.Wizards.ForSupportWizard
{
    public class ForSupportWizard
    {
        public static WizardVm CreateWizardVm(Diag.Properties properties, IZipCompress winZip)
        {
            var wizardVm = new WizardVm();
            // One DTO per wizard instance, so two wizards built by separate calls never share tree
            // or options.
            var wizard = new ForSupportWizardDto(properties.UserData);

            wizardVm.WizSteps.Add(new
                WizStep("Select Task", new SelectScanVm(wizardVm, wizard, properties, winZip)));
            
            return wizardVm;
        }
        
        public static WizardVm CreateScanWizardVm(Diag.Properties properties, IZipCompress winZip)
        {
            var wizardVm = new WizardVm();
            var wizard = new ForSupportWizardDto(properties.UserData);

            wizardVm.WizSteps.Add(new
                WizStep("Detect Products", new DetectProductsVm(wizardVm, wizard)));
            wizardVm.WizSteps.Add(new
                WizStep("Select Products", new SelectProductVm(wizardVm, wizard, properties)));

            // Kept in a variable because the collect step is given this same instance and can read
            // the options chosen on the previous step.
            var scanOptionsVm = new ScanOptionsVm(wizardVm, wizard, properties.UserData, properties, true);
            
            wizardVm.WizSteps.Add(new
                WizStep("Scan Options", scanOptionsVm));
            
            wizardVm.WizSteps.Add(new
                WizStep("Collect", new ScanCollectVm(wizardVm, wizard, scanOptionsVm, properties.UserData)));

            wizardVm.WizSteps.Add(new
                WizStep("Select Save Type", new SelectSaveVm(wizardVm, properties.UserData, winZip)));
            

            return wizardVm;
        }
    }

    public class ForSupportWizardDto
    {
        public ScanUserOptions ScanUserOptions { get; set; } = new ScanUserOptions();
        public List<TreeProdComponent> Tree { get; } = new List<TreeProdComponent>();

        private UserData _userData;

        public ForSupportWizardDto(UserData userData)
        {
            _userData = userData;
        }

        public IEnumerable<TreeProdComponent> FlattenTree()
        {
            // Starts the recursive walk at the root list; enumeration is lazy, so the tree is read
            // only as the caller iterates.
            foreach (var item in FlattenTree(Tree))
                yield return item;
        }

        public void Load()
        {
            LoadTreePods(isInstalled: true, treeName: "Installed Products");
        }

        /// <summary>
        /// Pre-order walk. An item without children is yielded and traversal moves on to its
        /// siblings.
        /// </summary>
        private IEnumerable<TreeProdComponent> FlattenTree(List<TreeProdComponent> items)
        {
            foreach (var item in items)
            {
                yield return item;
                if (item.Items == null)
                    continue;

                foreach (var child in FlattenTree(item.Items))
                    yield return child;
            }
        }
        
        private void LoadTreePods(bool isInstalled, string treeName)
        {
            try
            {
                // Keeps products whose installed flag matches, that are displayed and not
                // detection-skipped, then groups them by family short name with groups in key
                // order.
                var groups = _userData.DbProducts.Products.Items.Where(p =>
                    p.SdProduct.IsInstalled == isInstalled && p.SdProduct.IsDisplayed &&
                    !p.SdProduct.IsDetectionSkipped).GroupBy(
                    p => p.SdProduct.FamilyShortName).OrderBy(g => g.Key);

                var tree = new TreeProdComponent(treeName)
                {
                    FontWeight = FontWeights.Bold,
                };

                foreach (var g in groups)
                {
                    // Every member of a group shares the same FamilyShortName, so in effect the
                    // children end up ordered by ProductTitle.
                    var children = g.OrderBy(p => p.SdProduct.FamilyShortName)
                        .ThenBy(p => p.SdProduct.ProductTitle)
                        .Select(p => new TreeProdComponent(p)).ToList();
                    
                    // A family with a single product is placed directly under the root without a
                    // family node; for example, a family with three products becomes a node named
                    // after the key holding those three as Items.
                    var item = (children.Count != 1)
                        ? new TreeProdComponent(g.Key.ToString()) { Items = children }
                        : children[0];

                    tree.Items.Add(item);
                }

                // The root is checked and expanded only for installed products.
                tree.IsChecked = isInstalled;
                tree.IsExpanded = isInstalled;
                tree.SetParent(null);
                tree.SetIsExpanded(true);

                if (isInstalled)
                {
                    // Only the top-level items take their check state from their product's
                    // IsSelected; where Product is null, IsChecked is set to null.
                    foreach (var item in tree.Items)
                        item.IsChecked = item.Product?.IsSelected;
                }

                Tree.Add(tree);
            }
            catch (Exception ex)
            {
                // Any failure is only logged; because Tree.Add is the last step in the try, the
                // root is then not added and Tree stays as it was.
                LogFile.Current.Write(ex);
            }
        }
    }
}
