/*
 * Filter dialog for the database grid: the parameterless constructor loads the XAML, attaches the
 * window to the main window and sets its title, while the other constructor also builds the filter
 * view-model from the grid's view-model. On activation the field list fills the combo box, and its
 * selection is bound to the selected field; each selection change calls the view-model's handler.
 * The bindings are disposed on deactivation.
 */
using static Diag.Properties;
using Diag.Ui.Dialogs;
using ReactiveUI;
using System;
using System.Reactive.Disposables;
using System.Windows;
using System.Windows.Controls;

namespace Diag.Ui.CustomControls
{
    public partial class SdDataGridDbFilter : ReactiveWindow<SdDataGridDbFilterVm>
    {
        public SdDataGridDbFilter(SdDataGridDbVm sdDataGridDbVm) : this()
        {
            ViewModel = new SdDataGridDbFilterVm(sdDataGridDbVm);
        }

        public SdDataGridDbFilter() : base()
        {
            InitializeComponent();

            Owner = System.Windows.Application.Current.MainWindow;
            Title = Current.ToolName;

            this.WhenActivated(disposables =>
            {
                this.OneWayBind(ViewModel,
                    vm => vm.Fields,
                    v => v.fieldsComboBox.ItemsSource)
                    .DisposeWith(disposables);

                this.Bind(ViewModel,
                    vm => vm.FieldSelected,
                    v => v.fieldsComboBox.SelectedItem,
                    fieldsComboBox
                          .Events()
                          .SelectionChanged
                          .Subscribe(p =>
                          {
                              // The view-model is null when the window was built with the
                              // parameterless constructor, so the call is skipped then.
                              ViewModel?.OnFieldSelectionChanged();
                          }))
                    .DisposeWith(disposables);
            });
        }

        /// <summary>
        /// Обработчик при закрытии. 
        /// </summary>
        public void Close(bool? result)
        {
            // WPF accepts DialogResult only for a window opened with ShowDialog and throws
            // otherwise.
            DialogResult = result;

            Close();
        }
    }
}
