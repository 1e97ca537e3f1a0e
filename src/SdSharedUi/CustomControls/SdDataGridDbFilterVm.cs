using Diag.Ui.Dialogs;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Data;
using System.Reactive;

namespace Diag.Ui.CustomControls
{
    /// <summary>
    /// Модель вида окна фильтра.
    /// </summary>
    public class SdDataGridDbFilterVm : ViewModel
    {
        /// <summary>
        /// The grid view model supplies both the column list and the loaded DataTable, so the
        /// filter reads what the grid currently holds.
        /// </summary>
        private SdDataGridDbVm _sdDataGridDbVm;

        /// <summary>
        /// Поля.
        /// </summary>
        public List<ViewDataGridColumnUi> Fields { get; }

        /// <summary>
        /// Поле выбранное для добавления.
        /// </summary>
        public ViewDataGridColumnUi FieldSelected { get; set; }

        /// <summary>
        /// Команда выбора поля.
        /// </summary>
        public ReactiveCommand<Unit, Unit> FieldSelectedCmd { get; set; }

        /// <summary>
        /// Команда закрытия окна.
        /// </summary>
        public ReactiveCommand<Unit, Unit> CloseOkCmd { get; set; }

        /// <summary>
        /// Команда добавления поля.
        /// </summary>
        public ReactiveCommand<Unit, Unit> AddCmd { get; set; }

        /// <summary>
        /// Конструктор, создает класс.
        /// </summary>
        public SdDataGridDbFilterVm(SdDataGridDbVm sdDataGridDbVm)
        {
            // Сохраняем модель "SdDataGridDb".
            _sdDataGridDbVm = sdDataGridDbVm;

            // Находим все видимые поля таблицы.
            Fields = ViewDataGridColumnUi.Create(_sdDataGridDbVm.Columns).FindAll(p => p.IsVisible == true);

            // Создаем команды.
            FieldSelectedCmd = ReactiveCommand.Create<Unit>(p => { });
        }
        
        /// <summary>
        /// Обработчик при выборе имени поля.
        /// </summary>
        public void OnFieldSelectionChanged()
        {
            // The DataTable is null until the background load finishes and again after it is
            // cleared, so selection before loading does nothing.
            if (FieldSelected == null || _sdDataGridDbVm.DataTable == null)
                return;

            // IndexOf returns -1 when no column of that name exists, which happens when the
            // field's property name has no matching DataTable column.
            int index = _sdDataGridDbVm.DataTable.Columns.IndexOf(FieldSelected.PropertyName);

            if (index == -1)
                return;

            DataColumn column = _sdDataGridDbVm.DataTable.Columns[index];
        }
    }
}
