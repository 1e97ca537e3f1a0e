/*
 * Hosts an AvalonEdit text editor as a ReactiveUI view, with pickers for font, font size,
 * highlighting and options, and a status bar showing caret line and column, line count and file
 * encoding. The constructor creates one folding helper for the editor, listens for DataContext
 * changes and, while the view is active, binds view model properties to the controls. A
 * DataContext change adopts an EditorTextVm as ViewModel, hands it the font list and folding
 * helper through ViewInit, and reads the file with the view model's Format. Loading the editor
 * adds caret tracking, fold commands and the search panel, and caret moves are copied back into
 * the view model.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Windows;
using DynamicData;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Search;
using ReactiveUI;

namespace Diag.Ui.CustomControls
{
    public partial class EditorText : ReactiveUserControl<EditorTextVm>
    {
        /// <summary>
        /// One folding helper per control, used by the fold command bindings and handed to the view
        /// model in every ViewInit call.
        /// </summary>
        private TextEditorFolding _textEditorFolding;

        public EditorText()
        {
            InitializeComponent();

            // Created after InitializeComponent, because textEditor exists only once the XAML has
            // been loaded.
            _textEditorFolding = new TextEditorFolding(textEditor);

            // ViewModel is set in this handler from DataContext, and the handler also starts file
            // reading.
            this.DataContextChanged += ViewDataContextChanged;
            
            // Bindings live only while the view is active; disposing the set removes them on
            // deactivation.
            this.WhenActivated(disposables =>
            {
                // FontFamily is bound two-way to both the combo box and the editor, so a pick in
                // the combo box reaches the editor through the view model.
                this.Bind(ViewModel, vm => vm.FontFamily, v => v.fontsComboBox.SelectedItem)
                    .DisposeWith(disposables);
                this.OneWayBind(ViewModel, vm => vm.FontSizes, v => v.fontSizeComboBox.ItemsSource)
                    .DisposeWith(disposables);
                this.Bind(ViewModel, vm => vm.FontSize, v => v.fontSizeComboBox.SelectedItem)
                    .DisposeWith(disposables);
                
                this.OneWayBind(ViewModel, vm => vm.OptionMenus, v => v.optionMenu.ItemsSource)
                    .DisposeWith(disposables);
                this.OneWayBind(ViewModel, vm => vm.HighlightingDefinitions, v => v.highLightingComboBox.ItemsSource)
                    .DisposeWith(disposables);
                this.Bind(ViewModel, vm => vm.HighlightingDefinitionSelected, v => v.highLightingComboBox.SelectedItem)
                    .DisposeWith(disposables);                
                
                this.OneWayBind(ViewModel, vm => vm.TextDocument, v => v.textEditor.Document)
                    .DisposeWith(disposables);
                this.Bind(ViewModel, vm => vm.FontFamily, v => v.textEditor.FontFamily)
                    .DisposeWith(disposables);
                this.Bind(ViewModel, vm => vm.FontSize, v => v.textEditor.FontSize)
                    .DisposeWith(disposables);
                
                this.OneWayBind(ViewModel, vm => vm.TextEditorOptions, v => v.textEditor.Options)
                    .DisposeWith(disposables);
                this.OneWayBind(ViewModel, vm => vm.IsShowLineNumbers, v => v.textEditor.ShowLineNumbers)
                    .DisposeWith(disposables);
                this.OneWayBind(ViewModel, vm => vm.HighlightingDefinitionUse, v => v.textEditor.SyntaxHighlighting)
                    .DisposeWith(disposables);
                this.OneWayBind(ViewModel, vm => vm.IsWordWrap, v => v.textEditor.WordWrap)
                    .DisposeWith(disposables);                
                
                // Two-way: setting Line in the view model moves the caret, and caret moves also
                // write Line back through Caret_PositionChanged.
                this.Bind(ViewModel, vm => vm.Line, v => v.textEditor.TextArea.Caret.Line)
                    .DisposeWith(disposables);
                this.OneWayBind(ViewModel, vm => vm.Column, v => v.columnTextBlock.Text)
                    .DisposeWith(disposables);
                this.OneWayBind(ViewModel, vm => vm.Line, v => v.lineTextBlock.Text)
                    .DisposeWith(disposables);
                this.OneWayBind(ViewModel, vm => vm.LineTotal, v => v.lineTotalTextBlock.Text)
                    .DisposeWith(disposables);
                this.OneWayBind(ViewModel, vm => vm.FileEncoding.EncodingName, v => v.fileEncodingTextBlock.Text)
                    .DisposeWith(disposables);
            });
        }

        private void ViewDataContextChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // A null DataContext unsubscribes this handler for good, so later DataContext changes
            // no longer reach the view model.
            if (DataContext == null)
            {
                this.DataContextChanged -= ViewDataContextChanged;
                return;
            }
            
            if (DataContext is EditorTextVm vm)
            {
                // Only the first adopted view model reads its file here; a later EditorTextVm only
                // gets ViewInit, without a new read.
                if(ViewModel == null)
                {
                    ViewModel = vm;
                    ViewModel.ViewInit(fontsComboBox.Items.Cast<System.Windows.Media.FontFamily>(),
                        _textEditorFolding);
                    ViewModel.ReadFile(ViewModel.Format);
                }
                else
                {
                    ViewModel = vm;
                    ViewModel.ViewInit(fontsComboBox.Items.Cast<System.Windows.Media.FontFamily>(),
                        _textEditorFolding);                    
                }
            } else if (DataContext is EditorItemVm && ViewModel != null)
            {
                ViewModel.ViewInit(fontsComboBox.Items.Cast<System.Windows.Media.FontFamily>(), _textEditorFolding);
                ViewModel.ReadFile(ViewModel.Format);
            }
        }

        private void TextEditor_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Subscribed on every Loaded and removed on Unloaded, so caret handlers do not stack
            // across load cycles.
            textEditor.TextArea.Caret.PositionChanged += Caret_PositionChanged;
            
            // Collapse-all and expand-all share one CanExecute check from the folding helper.
            textEditor.CommandBindings.Add(new System.Windows.Input.CommandBinding(TextEditCommands.FoldsCollapseAll, _textEditorFolding.FoldsCollapseAll, _textEditorFolding.FoldsColapseExpandCanExecute));            
            textEditor.CommandBindings.Add(new System.Windows.Input.CommandBinding(TextEditCommands.FoldsExpandAll, _textEditorFolding.FoldsExpandAll, _textEditorFolding.FoldsColapseExpandCanExecute));            

            SearchPanel.Install(textEditor.TextArea);
        }

        private void TextEditor_OnUnloaded(object sender, RoutedEventArgs e)
        {
            textEditor.TextArea.Caret.PositionChanged -= Caret_PositionChanged;
        }

        private void Caret_PositionChanged(object sender, EventArgs e)
        {
            // With no text area, both positions fall back to zero.
            if (textEditor.TextArea != null)
            {
                ViewModel.Column = textEditor.TextArea.Caret.Column;
                ViewModel.Line = textEditor.TextArea.Caret.Line;
            }
            else
            {
                ViewModel.Column = 0;
                ViewModel.Line = 0;
            }
        }
    }
}
