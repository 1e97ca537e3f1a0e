/*
 * WPF view for the explorer, holding a tree, a path box, a data grid and an encryption status
 * panel. On activation it binds these, along with the column width and context menu, to an
 * ExplorerVm. It forwards tree selection and expansion to that view model, which loads children
 * and details. The ExplorerVm is taken either straight from DataContext or from the ExplorerVm
 * property of an ExplorerTabVm.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Diag.Ui.Pages;
using DynamicData.Binding;
using JetBrains.Annotations;
using NotNullAttribute = JetBrains.Annotations.NotNullAttribute;
using ReactiveUI;

namespace Diag.Ui.CustomControls
{
    /// <summary>
    /// Interaction logic for Explorer.xaml
    /// </summary>
    public partial class Explorer : ReactiveUserControl<ExplorerVm>
    {
        public Explorer()
        {
            InitializeComponent();

            DataContextChanged += ViewDataContextChanged;

            this.WhenActivated(disposables =>
            {
                this.OneWayBind(ViewModel,vm => vm.Path, v => v.pathTextBox.Text).DisposeWith(disposables);
                this.Bind(ViewModel, vm => vm.ViewTreeColWidth, v => v.viewTreeCol.Width).DisposeWith(disposables);
                this.OneWayBind(ViewModel, vm => vm.TreeViewItems, v => v.treeView.ItemsSource)
                    .DisposeWith(disposables);
                // The two-way SelectedItem binding is made only while the view model has not yet
                // been activated; later, selection reaches it only through the SelectedItemChanged
                // subscription below.
                if (!ViewModel.HasBeenActivated)
                {
                    this.Bind(ViewModel,vm => vm.SelectedExpTreeItem, v => v.treeView.SelectedItem).DisposeWith(disposables);
                }
                this.OneWayBind(ViewModel, vm => vm.TreeViewMenuItems, v => v.treeViewContextMenu.ItemsSource)
                    .DisposeWith(disposables);

                // Every selection change is passed on, including a change to null; the view model
                // ignores anything that is not an ExpTreeItem.
                treeView.Events().SelectedItemChanged.Subscribe(p =>
                {
                    ViewModel?.OnSelectedViewTreeItemChanged(p.NewValue);
                }).DisposeWith(disposables);

                this.Bind(ViewModel, vm => vm.SdDataGridVm, v => v.sdDataGrid.DataContext).DisposeWith(disposables);

                this.OneWayBind(ViewModel,vm => vm.DecryptUi.State, v => v.encryptionStatus.Text).DisposeWith(disposables);
                this.OneWayBind(ViewModel,vm => vm.DecryptUi.StateBrush, v => v.encryptionStatus.Foreground).DisposeWith(disposables);
                // The status panel is collapsed unless the displayed data is flagged as encrypted.
                this.OneWayBind(ViewModel,vm => vm.DecryptUi.IsDisplayedDataEncrypted, v => v.encryptionStatusStackPanel.Visibility,
                    t => t ? Visibility.Visible : Visibility.Collapsed).DisposeWith(disposables);
            });
        }

        private void ViewDataContextChanged([NotNull] object sender, [NotNull] DependencyPropertyChangedEventArgs e)
        {
            // When DataContext is cleared, the handler unsubscribes itself, so later DataContext
            // changes on this control no longer set ViewModel.
            if (DataContext == null)
            {
                DataContextChanged -= ViewDataContextChanged;
                return;
            }

            if (DataContext is ExplorerTabVm)
            {
                ExplorerTabVm? explorerTabVm = DataContext as ExplorerTabVm;
                ViewModel = explorerTabVm?.ExplorerVm;
            }
            else
            {
                ExplorerVm? x = DataContext as ExplorerVm;
                if (x != null)
                {
                    // ViewModel is assigned only when a different ExplorerVm arrives, so setting
                    // the same one again does not reset the view model.
                    if (ViewModel != x)
                    {
                        ViewModel = x;
                    }
                }
            }
        }

        // ReSharper disable once UnusedMember.Local
        private void TreeView_OnExpanded([NotNull] object sender, [NotNull] RoutedEventArgs e)
        {
            // Expanded is a routed event, so OriginalSource is the item actually opened, which may
            // be nested below the one raising the handler; a header that is not an ExpTreeItem
            // arrives as null and is ignored.
            if (e.OriginalSource is TreeViewItem treeViewItem)
            {
                ViewModel?.OnExpandedViewTreeItem(treeViewItem.Header as ExpTreeItem);
            }
        }

        // ReSharper disable once UnusedMember.Local
        private void EventSetter_OnHandler(object sender, MouseButtonEventArgs e)
        {
        }
    }
}
