using Diag.Database;
using Diag.Ui.Dialogs;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System;
using System.Reactive;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows;

namespace Diag.Ui.CustomControls
{
    /// <summary>
    /// Класс субменю заголовка столбцов.
    /// </summary>
    public class SdDataGridDbHeaderMenus : ReactiveObject
    {
        /// <summary>
        /// Ссылка на вид-модель грида.
        /// </summary>
        private SdDataGridDbVm _sdDataGridDbVm;

        /// <summary>
        /// Заголовок кнопки <вывод столбцов...>.
        /// </summary>
        [Reactive]
        public string ShowColumnsStr { get; set; }

        /// <summary>
        /// Команда кнопки <вывод столбцов...>.
        /// </summary>
        public ReactiveCommand<Unit, Unit> ShowColumnsCmd { get; set; }

        /// <summary>
        /// Заголовок кнопки <вывести все столбцы>.
        /// </summary>
        [Reactive]
        public string ShowAllColumnsStr { get; set; }

        /// <summary>
        /// Доступна ли кнопка <вывести все столбцы>.
        /// </summary>
        [Reactive]
        public bool IsAllColumnsEnabled { get; set; }

        /// <summary>
        /// Команда кнопки <вывести все столбцы>.
        /// </summary>
        public ReactiveCommand<Unit, Unit> ShowAllColumnsCmd { get; set; }

        /// <summary>
        /// Заголовок кнопки <скрыть этот столбец>.
        /// </summary>
        [Reactive]
        public string HideColumnStr { get; set; }

        /// <summary>
        /// Команда кнопки <скрыть этот столбец>.
        /// </summary>
        public ReactiveCommand<Unit, Unit> HideColumnCmd { get; set; }

        /// <summary>
        /// Заголовок кнопки <показывать полное содержимое ячейки>.
        /// </summary>
        [Reactive]
        public string ToggleCollapseStr { get; set; }

        /// <summary>
        /// Взаимодествие открытия окна <вывода столбцов>.
        /// </summary>
        public Interaction<List<DbColumn>, List<ViewDataGridColumnUi>> OpenShowColumnsInteraction { get; }

        /// <summary>
        /// Команда кнопки <фильтр>.
        /// </summary>
        public ReactiveCommand<Unit, Unit> ShowDbFilterCmd { get; set; }

        /// <summary>
        /// Взаимодействие открытия фильтра СУБД.
        /// </summary>
        public Interaction<SdDataGridDbVm, Unit> OpenDbFilterInteraction { get; }

        /// <summary>
        /// Название столбца, на котором открылось субменю при правом клике мыши.
        /// </summary>
        internal string ContextMenuColumnName { get; set; }

        /// <summary>
        /// Конструктор, создает класс.
        /// </summary>
        public SdDataGridDbHeaderMenus(SdDataGridDbVm sdDataGridDbVm)
        {
            // Устанавливаем заголовки субменю.
            ShowColumnsStr = "Show columns...";
            // The captions are set in the constructor, but as reactive properties they can be
            // changed later and the menu will update.
            ShowAllColumnsStr = "Show all columns";
            HideColumnStr = "Hide this column";
            ToggleCollapseStr = "Show full cell contents";

            // Создаем взаимодествие открытие окна "ShowColumns".
            OpenShowColumnsInteraction = new Interaction<List<DbColumn>, List<ViewDataGridColumnUi>>();

            // Создаем взаимодействие открытия фильтра СУБД.
            OpenDbFilterInteraction = new Interaction<SdDataGridDbVm, Unit>();

            // Сохраняем вид-модель грида.
            _sdDataGridDbVm = sdDataGridDbVm;

            // Обновляем доступность кнопки "All columns".
            UpdateIsAllColumnsEnabled();

            // Создаем команду кнопки "Show columns...".
            ShowColumnsCmd = ReactiveCommand.Create<Unit>(p =>
            {
                // The interaction receives the live column list and replies with the user's
                // choices; all three updates run only after a reply arrives, and nothing happens
                // if the dialog gives no result.
                OpenShowColumnsInteraction.Handle(_sdDataGridDbVm.Columns).Subscribe(l =>
                {                    
                    // Дополняем столбцы установленными в Interaction свойствами.
                    UpdateColumns(l);

                    // Обновляем столбцы грида.
                    UpdateDataGridColumns(l);

                    // Обновляем доступность кнопки "All columns".
                    UpdateIsAllColumnsEnabled();
                });
            });

            // Создае команду кнопки "Show all columns".
            ShowAllColumnsCmd = ReactiveCommand.Create<Unit>(p =>
            {
                // Columns are matched to grid columns by SortMemberPath equal to PropertyName;
                // columns with no generated grid column only get their flag updated.
                foreach (var column in _sdDataGridDbVm.Columns)
                {
                    // Записываем состояние выведен.
                    column.IsVisible = true;

                    // Находим соответствующий столбец в таблице таблицы.
                    DataGridColumn gridColumn = _sdDataGridDbVm.DataGridColumns.FirstOrDefault(c => c.SortMemberPath == column.PropertyName);

                    // Выводим столбец.
                    if (gridColumn != null)
                        gridColumn.Visibility = Visibility.Visible;
                }

                // Обновляем доступность кнопки "All columns".
                UpdateIsAllColumnsEnabled();
            });

            // Создае команду кнопки "Hide this column".
            HideColumnCmd = ReactiveCommand.Create<Unit>(p =>
            {
                // Находим столбец таблицы.
                DbColumn column = _sdDataGridDbVm.Columns.Find(c => c.PropertyName == ContextMenuColumnName);

                // ContextMenuColumnName is set when the header menu opens; if it names no known
                // column, nothing is hidden and the button state is left as it was.
                if (column == null)
                    return;

                // Записываем состояние выведен.
                column.IsVisible = false;

                // Обновляем доступность кнопки "All columns".
                UpdateIsAllColumnsEnabled();

                // Находим соответствующий столбец в таблице таблицы.
                DataGridColumn gridColumn = _sdDataGridDbVm.DataGridColumns.FirstOrDefault(c => c.SortMemberPath == ContextMenuColumnName);

                // The grid may not have generated this column yet, in which case only the stored
                // visibility flag changes and OnGeneratingColumn applies it later.
                if (gridColumn == null)
                    return;

                // Скрываем столбец.
                gridColumn.Visibility = Visibility.Collapsed;
            });

            // Создаем команду кнопки "Filter...".
            ShowDbFilterCmd = ReactiveCommand.Create<Unit>(p =>
            {
                // The handler result is ignored; the filter window works directly on the passed
                // grid view model.
                OpenDbFilterInteraction.Handle(_sdDataGridDbVm).Subscribe(unit =>
                {

                });
            });
        }

        /// <summary>
        /// Дополняет List<DbColumn> состояними свойств, установленными в List<ViewDataGridColumnUi>.
        /// </summary>
        void UpdateColumns(List<ViewDataGridColumnUi> viewDataGridColumnUis)
        {
            // Every returned entry is expected to have a column with the same PropertyName; Find
            // returns null otherwise and setting IsVisible would throw.
            foreach (var viewDataGridColumnUi in viewDataGridColumnUis)
            {
                _sdDataGridDbVm.Columns.Find(p => p.PropertyName == viewDataGridColumnUi.PropertyName).IsVisible = viewDataGridColumnUi.IsVisible;
            }
        }

        /// <summary>
        /// Дополняет DataGrid.Columns состояними свойств, установленными в List<ViewDataGridColumnUi>.
        /// </summary>
        void UpdateDataGridColumns(List<ViewDataGridColumnUi> viewDataGridColumnUis)
        {
            // Entries with no generated grid column are skipped; their visibility is still stored
            // by UpdateColumns.
            foreach (ViewDataGridColumnUi viewDataGridColumnUi in viewDataGridColumnUis)
            {
                var column = _sdDataGridDbVm.DataGridColumns.FirstOrDefault(p => p.SortMemberPath == viewDataGridColumnUi.PropertyName);

                if (column != null)
                    column.Visibility = viewDataGridColumnUi.IsVisible == true ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Обновляет доступность кнопки "Show all columns".
        /// </summary>
        void UpdateIsAllColumnsEnabled()
        {
            // The "Show all columns" button is enabled only while at least one column differs from
            // its default state, for example after a column is hidden.
            IsAllColumnsEnabled = _sdDataGridDbVm.Columns.Any(p => p.IsDefaultState == false) == true ? true : false;
        }
    }
}
