/*
 * Displays one archived item with three parts: an encryption status line, a picker for choosing
 * between several archived copies, and a host that shows the chosen editor view model. ViewModel
 * is taken from the DataContext, either directly or through an IEditorItemVmInstance wrapper. All
 * bindings are made on activation and released on deactivation.
 */
using System;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;
using ReactiveUI;

namespace Diag.Ui.CustomControls
{
    public partial class EditorItem : ReactiveUserControl<EditorItemVm>
    {
        public EditorItem()
        {
            InitializeComponent();

            // ViewModel is set from DataContext here rather than bound, because the context may be
            // a wrapper that holds the item view model.
            DataContextChanged += ViewDataContextChanged;

            this.WhenActivated(disposables =>
            {
                this.OneWayBind(ViewModel,
                        vm => vm.DecryptUi.State,
                        v => v.encryptionStatus.Text)
                    .DisposeWith(disposables);

                this.OneWayBind(ViewModel,
                        vm => vm.DecryptUi.StateBrush,
                        v => v.encryptionStatus.Foreground)
                    .DisposeWith(disposables);

                this.OneWayBind(ViewModel, 
                    vm => vm.DecryptUi.IsDisplayedDataEncrypted, 
                      v => v.encryptionStatusStackPanel.Visibility, 
                       new BooleanToVisibilityTypeConverter())
                   .DisposeWith(disposables);

                // The picker border shows only when IsTypesDisplayed is true, which the view model
                // sets when more than one archived copy matches.
                this.OneWayBind(ViewModel, 
                    vm => vm.IsTypesDisplayed, 
                      v => v.typesBorder.Visibility)
                  .DisposeWith(disposables);
                
                this.OneWayBind(ViewModel, 
                     vm => vm.SdArchiveItems, 
                       v => v.sdArchiveItemsComboBox.ItemsSource)
                     .DisposeWith(disposables);
                
                this.Bind(ViewModel, 
                      vm => vm.SelectedSdArchiveItem, 
                        v => v.sdArchiveItemsComboBox.SelectedItem,
                         sdArchiveItemsComboBox.Events().SelectionChanged.Subscribe(p =>
                         {
                             // OnSdArchiveItemChanged compares the picked entry with the one
                             // flagged IsSelected and redisplays the item only if their archive
                             // paths differ.
                             ViewModel?.OnSdArchiveItemChanged();
                         }).DisposeWith(disposables))
                      .DisposeWith(disposables);

                this.OneWayBind(ViewModel, 
                    vm => vm.EditorViewModel, 
                      v => v.editorViewModelViewHost.ViewModel)
                  .DisposeWith(disposables);

            });
        }

        private void ViewDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Once the handler is removed, later DataContext changes no longer update ViewModel.
            if (DataContext == null)
            {
                // ViewModel has been disposed, so remove event handle so backend can be GC'ed
                DataContextChanged -= ViewDataContextChanged;
                return;
            }
            
            if (DataContext is IEditorItemVmInstance instanceEditorVm)
            {
                ViewModel = instanceEditorVm.EditorItemVm;
            }
            else if (DataContext is EditorItemVm editorItemVmVm)
            {
                ViewModel = editorItemVmVm;
            }
        }
    }
}
