/*
 * Holds the state of an ETW trace settings dialog over an EtwTrace: one EtwGuidDto per trace guid,
 * plus selected indices for logging mode, trace level, WPP logging type and maximum file size. The
 * constructor sorts and wraps the guids and calls SetDefault to load the trace's current values
 * into the indices. FilterItems recomputes each item's visibility from the two selection toggles
 * and the filter text, then refreshes the tri-state check-all box. OnActivated binds the source
 * list to the view and creates the commands. OkClicked is the only step that writes the indices
 * back to the trace.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Diag.Collect.Win.Lib;
using DynamicData;
using DynamicData.Binding;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Diag.Ui;

namespace Diag.Collect.Win.Ui.Controls.Etw
{
    /// <summary>
    /// EtwGuids: List of Guid data used for ETW operation searched with the EtwGuid class
    ///           The EtwGuids are set to the Control with the EtwGuidDto class
    /// </summary>
    public class EtwVm : Diag.Ui.ViewModel
    {
        /// <summary>
        /// Master list of every guid item; EtwGuidDtos is only its bound view, filled once
        /// OnActivated connects them.
        /// </summary>
        private readonly SourceList<EtwGuidDto> _etwGuidDtos = new SourceList<EtwGuidDto>();
        private readonly EtwTrace _etwTrace;

        public EtwVm(EtwTrace etwTrace)
        {
            _etwTrace = etwTrace;

            // Sorts the trace's own guid list by Name ignoring case before the items are wrapped,
            // so the items keep that alphabetical order.
            _etwTrace.EtwGuids.Sort((x, y) => string.Compare(x.Name, y.Name, StringComparison.OrdinalIgnoreCase));
            _etwGuidDtos.Clear();
            foreach (var g in _etwTrace.EtwGuids)
                _etwGuidDtos.Add(new EtwGuidDto(g, FilterItems));

            // Must be created before SetDefault, since OnLoggingSelectedIndexChanged indexes into
            // this list.
            WppLoggingTypes = WppLoggingType.Create();
            SetDefault();
        }

        public enum LoggingType
        {
            Disabled,
            Wpp,
            WppReboot
        }

        public IObservableCollection<EtwGuidDto> EtwGuidDtos { get; } = new ObservableCollectionExtended<EtwGuidDto>();

        #region ToolBox ----------------------------------------------------------------

        [Reactive] public bool IsLoggingVisible { get; set; }

        [Reactive] public bool IsLoggingOptionsVisible { get; set; }

        [Reactive] public bool IsGuidDisplayed { get; set; }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> IsGuidDisplayedCmd { get; set; }

        [Reactive] public bool IsSelected { get; set; } = true;
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> IsSelectedCmd { get; set; }

        [Reactive] public bool IsNotSelected { get; set; } = true;

        [Reactive] public string FilterText { get; set; }

        [Reactive] public bool? IsAllChecked { get; set; }
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> IsAllCheckedCmd { get; set; }

        #endregion

        #region To be Logged Group --------------------------------------------------

        [Reactive] public List<WppLoggingType> WppLoggingTypes { get; set; }

        [Reactive] public int LoggingSelectedIndex { get; set; }

        /// <summary>
        /// Maps the enum to the same 0/1/2 indices that ConvertLoggingSelectedIndex reads back, so
        /// the two must stay in step.
        /// </summary>
        public void SetLoggingType(LoggingType loggingType)
        {
            switch (loggingType)
            {
                case LoggingType.Disabled:
                    LoggingSelectedIndex = 0;
                    break;
                case LoggingType.Wpp:
                    LoggingSelectedIndex = 1;
                    break;
                case LoggingType.WppReboot:
                    LoggingSelectedIndex = 2;
                    break;
            }
        }

        [Reactive] public int TraceLevelSelectedIndex { get; set; }

        [Reactive] public int LoggingTypeSelectedIndex { get; set; }

        [Reactive] public uint? MaxFileSizeMb { get; set; }

        /// <summary>
        /// Every guid is marked selected here regardless of the trace's earlier choice; the other
        /// values come from the trace. IsLoggingVisible and IsLoggingOptionsVisible follow the same
        /// rule as OnLoggingSelectedIndexChanged, but WppLoggingTypes visibility is not touched.
        /// </summary>
        public void SetDefault()
        {
            foreach (var g in _etwGuidDtos.Items)
                g.IsSelected = true;

            LoggingSelectedIndex = ConvertEtwTraceType();
            IsLoggingVisible = LoggingSelectedIndex != 0;
            IsLoggingOptionsVisible = LoggingSelectedIndex == 1;
            TraceLevelSelectedIndex = ConvertEtwTraceLevel();
            LoggingTypeSelectedIndex = ConvertEtwLogging();
            MaxFileSizeMb = _etwTrace.MaxFileSizeMb;

            FilterItems();
        }

        /// <summary>
        /// Matches by exact, case-sensitive Name; for example a list holding only "Foo" selects the
        /// item named "Foo" and clears every other item, including one named "foo".
        /// </summary>
        public void SetGuidsSelected(List<string> guids)
        {
            foreach (var g in _etwGuidDtos.Items)
            {
                g.IsSelected = guids.Contains(g.Name);
            }

            FilterItems();
        }

        /// <summary>
        /// Pushes the dialog state into the trace; before this runs the trace still holds its old
        /// values. A cleared size box (null) is stored as 0.
        /// </summary>
        public void OkClicked()
        {
            _etwTrace.Type = ConvertLoggingSelectedIndex();
            _etwTrace.Level = ConvertTraceLevelSelectedIndex();
            _etwTrace.Logging = ConvertLoggingTypeSelectedIndex();
            _etwTrace.MaxFileSizeMb = MaxFileSizeMb is null ? 0U : MaxFileSizeMb.Value;

            // Each item's Update runs after the trace fields are set.
            foreach (var x in _etwGuidDtos.Items) x.Update();
        }

        #endregion

        /// <summary>
        /// The commands are null until this runs, and are disposed with the activation.
        /// </summary>
        protected override void OnActivated(CompositeDisposable disposables)
        {
            // AutoRefresh re-emits an item when its properties change, so edits to IsVisible or
            // IsSelected reach the bound collection, which is updated on the UI thread.
            _etwGuidDtos.Connect()
                .ObserveOn(RxApp.MainThreadScheduler)
                .AutoRefresh()
                .Bind(EtwGuidDtos)
                .Subscribe()
                .DisposeWith(disposables);

            IsGuidDisplayedCmd = ReactiveCommand.Create<System.Reactive.Unit>(p =>
            {
                foreach (var g in _etwGuidDtos.Items)
                    g.SetTitle(IsGuidDisplayed);
            })
            .DisposeWith(disposables);

            IsSelectedCmd = ReactiveCommand
                .Create<System.Reactive.Unit>(p => FilterItems())
                .DisposeWith(disposables);

            // IsAllChecked is read after the toggle; the indeterminate state (null) counts as not
            // checked, so it clears every item.
            IsAllCheckedCmd = ReactiveCommand
                .Create<System.Reactive.Unit>(p =>
                {
                    var k = IsAllChecked == true;
                    foreach (var x in _etwGuidDtos.Items) x.IsSelected = k;
                    FilterItems();
                })
                .DisposeWith(disposables);
        }

        /// <summary>
        /// Unknown trace types fall back to index 0, so an unexpected value shows as Disabled.
        /// </summary>
        private int ConvertEtwTraceType()
        {
            switch (_etwTrace.Type)
            {
                case EtwTrace.TraceType.Disabled: return 0;
                case EtwTrace.TraceType.Log: return 1;
                case EtwTrace.TraceType.RebootLog: return 2;
                default: return 0;
            }
        }

        private int ConvertEtwTraceLevel()
        {
            switch (_etwTrace.Level)
            {
                case EtwTrace.TraceLevelType.Information: return 0;
                case EtwTrace.TraceLevelType.Verbose: return 1;
                default: return 0;
            }
        }

        private int ConvertEtwLogging()
        {
            switch (_etwTrace.Logging)
            {
                case EtwTrace.LoggingType.Circular: return 0;
                case EtwTrace.LoggingType.NewFiles: return 1;
                default: return 0;
            }
        }

        /// <summary>
        /// The reverse of ConvertEtwTraceType; an index outside 0 to 2 is saved as Disabled.
        /// </summary>
        private EtwTrace.TraceType ConvertLoggingSelectedIndex()
        {
            switch (LoggingSelectedIndex)
            {
                case 0: return EtwTrace.TraceType.Disabled;
                case 1: return EtwTrace.TraceType.Log;
                case 2: return EtwTrace.TraceType.RebootLog;
                default: return EtwTrace.TraceType.Disabled;
            }
        }

        private EtwTrace.TraceLevelType ConvertTraceLevelSelectedIndex()
        {
            switch (TraceLevelSelectedIndex)
            {
                case 0: return EtwTrace.TraceLevelType.Information;
                case 1: return EtwTrace.TraceLevelType.Verbose;
                default: return EtwTrace.TraceLevelType.Information;
            }
        }

        /// <summary>
        /// Indices match the ids in WppLoggingType.Create: 0 is Circular, 1 is New Files.
        /// </summary>
        private EtwTrace.LoggingType ConvertLoggingTypeSelectedIndex()
        {
            switch (LoggingTypeSelectedIndex)
            {
                case 0: return EtwTrace.LoggingType.Circular;
                case 1: return EtwTrace.LoggingType.NewFiles;
                default: return EtwTrace.LoggingType.Circular;
            }
        }

        #region Selected, Filtering --------------------------------

        /// <summary>
        /// Selected items show only while the IsSelected toggle is on, unselected ones only while
        /// IsNotSelected is on; both start true, so every item shows at first.
        /// </summary>
        private bool IsVisibleBySelected(EtwGuidDto item)
        {
            if (item.IsSelected)
                return IsSelected;
            else
                return IsNotSelected;
        }

        /// <summary>
        /// The selection filter is applied first, then the text filter. With FilterText "net", a
        /// selected item titled "Network" shows only if IsSelected is on; an item hidden by
        /// selection stays hidden whatever its title.
        /// </summary>
        public void FilterItems()
        {
            if (string.IsNullOrEmpty(FilterText))
            {
                foreach (var col in _etwGuidDtos.Items)
                    col.IsVisible = IsVisibleBySelected(col);
            }
            else
            {
                foreach (var col in _etwGuidDtos.Items)
                {
                    if (!IsVisibleBySelected(col))
                    {
                        col.IsVisible = false;
                        continue;
                    }

                    // Case-insensitive substring match on Title, so "NET" also matches "Network".
                    col.IsVisible = col.Title.ToLower().Contains(FilterText.ToLower());
                }
            }

            SetIsAllChecked();
        }

        /// <summary>
        /// Gives the three states of the check-all box: all selected is true, some is null, none is
        /// false. An empty list gives true, since All holds on no items.
        /// </summary>
        private void SetIsAllChecked()
        {
            if (_etwGuidDtos.Items.All(p => p.IsSelected))
            {
                IsAllChecked = true;
            }
            else if (_etwGuidDtos.Items.Any(p => p.IsSelected))
            {
                IsAllChecked = null;
            }
            else
            {
                IsAllChecked = false;
            }
        }

        #endregion

        /// <summary>
        /// Index 0 hides the logging panel and leaves the New Files entry as it was; 1 also shows
        /// the options and the New Files entry.
        /// </summary>
        public void OnLoggingSelectedIndexChanged(int selectedIndex)
        {
            IsLoggingVisible = selectedIndex != 0;
            IsLoggingOptionsVisible = selectedIndex == 1;

            switch (selectedIndex)
            {
                case 1:
                    WppLoggingType.NewFilesVisible(WppLoggingTypes);
                    break;
                // New Files is hidden for index 2, so a current New Files choice (1) is moved back
                // to Circular (0) so that no hidden entry stays selected.
                case 2:
                    WppLoggingType.NewFilesInvisible(WppLoggingTypes);
                    if (LoggingTypeSelectedIndex == 1)
                        LoggingTypeSelectedIndex = 0;
                    break;
            }

            // Set last, after the dependent visibility and logging type have been adjusted.
            LoggingSelectedIndex = selectedIndex;
        }
    }
}
