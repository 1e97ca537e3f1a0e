/*
 * Code-behind for a ReactiveUI WPF control that edits ETW trace settings, plus a row wrapper for
 * ETW provider GUIDs. Assigning EtwVm also sets ViewModel, and when the control activates its
 * combo boxes, check boxes, text boxes and list are bound to that view model, with every binding
 * released on deactivation. Each EtwGuidDto keeps its own selection and visibility for one list
 * row, asks for refiltering when its selection changes, and writes the selection back to its
 * EtwGuid only through Update.
 */
#region

using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using Diag.Collect.Win.Lib;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

#endregion

namespace Diag.Collect.Win.Ui.Controls.Etw;

public partial class Etw {
  public static readonly DependencyProperty EtwTraceProperty = DependencyProperty.Register(
    nameof(EtwTrace), typeof(EtwTrace), typeof(Etw)
  );

  public EtwTrace EtwTrace {
    get => (EtwTrace)GetValue(EtwTraceProperty);
    set {
      // A null assignment is ignored here, but WPF bindings and XAML call SetValue directly, so
      // this guard only covers code that assigns through the property.
      if (value is null) return;
      SetValue(EtwTraceProperty, value);
    }
  }

  public static readonly DependencyProperty EtwVmProperty =
    DependencyProperty.Register(nameof(EtwVm), typeof(EtwVm), typeof(Etw));

  public EtwVm EtwVm {
    get => (EtwVm)GetValue(EtwVmProperty);
    set {
      SetValue(EtwVmProperty, value);
      // Assigning ViewModel as well is what lets the WhenActivated bindings below reach this view
      // model, because they read ViewModel rather than the dependency property.
      ViewModel = value;
    }
  }

  public Etw() {
    InitializeComponent();
    this.WhenActivated(
      disposables => {
        // The logging index only flows from the view model to the combo box; user changes return
        // through the SelectionChanged subscription below.
        this
          .OneWayBind(ViewModel, vm => vm.LoggingSelectedIndex, view => view.etwLogging.SelectedIndex)
          .DisposeWith(disposables);

        etwLogging.Events().SelectionChanged
          .Select(args => args.Source)
          .Subscribe(p => {
            // The pattern match gives up on any event source that is not a ComboBox.
            if (p is ComboBox { } crb)
              ViewModel.OnLoggingSelectedIndexChanged(crb.SelectedIndex);
          })
          .DisposeWith(disposables);

        this
          .OneWayBind(ViewModel, vm => vm.IsLoggingVisible, view => view.loggingEnabled.Visibility)
          .DisposeWith(disposables);

        this
          .OneWayBind(
            ViewModel, vm => vm.IsLoggingOptionsVisible, view => view.loggingOptions.Visibility
          )
          .DisposeWith(disposables);

        this
          .Bind(ViewModel, vm => vm.TraceLevelSelectedIndex, view => view.traceLevel.SelectedIndex)
          .DisposeWith(disposables);

        this
          .OneWayBind(ViewModel, vm => vm.WppLoggingTypes, v => v.loggingType.ItemsSource)
          .DisposeWith(disposables);

        this
          .Bind(ViewModel, vm => vm.LoggingTypeSelectedIndex, view => view.loggingType.SelectedIndex)
          .DisposeWith(disposables);
        this
          .Bind(ViewModel, vm => vm.MaxFileSizeMb, view => view.maxFileSizeMb.Text)
          .DisposeWith(disposables);

        /*
         ***************************** EtwGuidDtos *****************************
         */
        this
          .Bind(ViewModel, vm => vm.IsAllChecked, v => v.selectAll.IsChecked)
          .DisposeWith(disposables);
        this
          .OneWayBind(ViewModel, vm => vm.IsAllCheckedCmd, x => x.selectAll.Command)
          .DisposeWith(disposables);

        this
          .Bind(ViewModel, vm => vm.IsGuidDisplayed, v => v.displayGuid.IsChecked)
          .DisposeWith(disposables);
        this
          .OneWayBind(ViewModel, vm => vm.IsGuidDisplayedCmd, v => v.displayGuid.Command)
          .DisposeWith(disposables);

        this
          .Bind(ViewModel, vm => vm.IsSelected, v => v.isSelected.IsChecked)
          .DisposeWith(disposables);
        this
          .OneWayBind(ViewModel, vm => vm.IsSelectedCmd, x => x.isSelected.Command)
          .DisposeWith(disposables);

        this
          .Bind(ViewModel, vm => vm.IsNotSelected, v => v.isNotSelected.IsChecked)
          .DisposeWith(disposables);
        this
          .OneWayBind(ViewModel, vm => vm.IsSelectedCmd, x => x.isNotSelected.Command)
          .DisposeWith(disposables);

        this
          .Bind(ViewModel, vm => vm.FilterText, v => v.filterText.Text)
          .DisposeWith(disposables);

        this
          .OneWayBind(ViewModel, vm => vm.EtwGuidDtos, view => view.listView.ItemsSource)
          .DisposeWith(disposables);

      });
  }

  /// <summary>
  /// The null check lets text changes made before a view model is set pass without filtering.
  /// </summary>
  private void FilterText_OnTextChanged(object sender, TextChangedEventArgs e)
    => ViewModel?.FilterItems();
}

public class EtwGuidDto : ReactiveObject {
  private readonly EtwGuid _etwGuid;
  private readonly Action _filterItems;

  public EtwGuidDto(EtwGuid etwGuid, Action filterItems) {
    _etwGuid = etwGuid;
    _filterItems = filterItems;
    IsVisible = true;
    IsSelected = etwGuid.IsSelected;
    SetTitle(false);

    // Any selection change runs the filter callback, so the list can hide or show this row
    // straight away.
    this.WhenPropertyChanged(p => p.IsSelected)
      .Subscribe(
        x => {
          _filterItems?.Invoke();
        });
  }

  [Reactive] public bool IsVisible { get; set; }
  [Reactive] public bool IsSelected { get; set; }
  public string Name => _etwGuid.Name;
  public string Guid => _etwGuid.ToString();
  [Reactive] public string Title { get; set; }

  /// <summary>
  /// With the GUID shown, the title is the name, two spaces, then the GUID; otherwise it is the
  /// name alone.
  /// </summary>
  public void SetTitle(bool isGuidDisplayed) {
    Title = isGuidDisplayed
      ? $"{_etwGuid.Name}  {_etwGuid.Guid}"
      : _etwGuid.Name;
  }

  /// <summary>
  /// Edits to IsSelected stay in this object until this runs and copies them onto the wrapped
  /// EtwGuid.
  /// </summary>
  public void Update() {
    _etwGuid.IsSelected = IsSelected;
  }
}
