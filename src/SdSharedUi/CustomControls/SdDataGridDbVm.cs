using DynamicData;
using DynamicData.Binding;
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.IO;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Diag.Database;
using Diag.Ui.Lib;
using System.Threading.Tasks;
using System.Collections.Generic;
using Diag.Ui.Dialogs;
using System.Collections.ObjectModel;
using ReactiveUI;
using Seltabex.Ui.CustomControls;
using ReactiveUI.Fody.Helpers;

namespace Diag.Ui.CustomControls
{
    /// <summary>
    /// Модель вида "Диагностика по данным СУБД".
    /// </summary>
    public class SdDataGridDbVm : ViewModel, IDisposable
    {
        /// <summary>
        /// Set once cleanup has run so that repeated Dispose calls do nothing.
        /// </summary>
        bool _disposed;

        /// <summary>
        /// Параметры запроса к таблице БД.
        /// </summary>
        Diag.Database.DbQuery _dbQuery;

        /// <summary>
        /// Путь к папке данных СУБД.
        /// </summary>
        string _path;

        /// <summary>
        /// Пользовательские данные.
        /// </summary>
        UserData _userData;

        /// <summary>
        /// Table.
        /// </summary>
        public DataTable DataTable { get; private set; }

        /// <summary>
        /// Данные, отображаемые в таблице.
        /// </summary>
        [Reactive]
        public DataView ItemsSource { get; set; }

        /// <summary>
        /// Есть данные.
        /// </summary>
        [Reactive]
        public bool HasData { get; set; }

        /// <summary>
        /// Показывать ли индикатор подготовки данных.
        /// </summary>
        [Reactive]
        public bool IsSpinnerVisible { get; set; }

        /// <summary>
        /// Контекстные меню заголовка столбца.
        /// </summary>
        [Reactive]
        public SdDataGridDbHeaderMenus HeaderMenus { get; set; }

        /// <summary>
        /// Для хранения информации о столбцах.
        /// </summary>
        public List<DbColumn> Columns
        {
            // Columns is the query's own list, so visibility changes made through the header menus
            // are stored in the query.
            get { return _dbQuery.Columns; }
        }

        public ShowColumnsVm ShowColumnsVm { get; set; }

        public DynamicData.Binding.IObservableCollection<SdDataGridStatus> StatusItems { get; } = new DynamicData.Binding.ObservableCollectionExtended<SdDataGridStatus>();

        public ObservableCollection<DataGridColumn> DataGridColumns { get; set; }

        /// <summary>
        /// Конструктор, создает класс.
        /// </summary>
        public SdDataGridDbVm(UserData userData, DbQuery dbQuery, string path)
        {
            _userData = userData;
            _dbQuery = dbQuery;
            _path = path;

            // The spinner starts visible and is turned off only when the loaded data is shown; if
            // loading fails, it stays visible.
            IsSpinnerVisible = true;

            // Создаем контекстные меню заголовка столбца:
            HeaderMenus = new SdDataGridDbHeaderMenus(this);

            // Дополняем коллекцию, отображаемую в статус-строке.
            ListEx.AddRange(StatusItems, SdDataGridStatus.GridStatusItem);
        }

        /// <summary>
        /// Обработчик при создании колонки DataGrid.
        /// </summary>
        public void OnGeneratingColumn(DataGridAutoGeneratingColumnEventArgs args)
        {
            Type type = args.PropertyType;

            // Ищем столбец в списке столбцов.
            DbColumn dbColumn = _dbQuery.Columns.Find(p => p.PropertyName == args.PropertyName);

            // Если столбец не найден, то отменяем его вывод.
            if (dbColumn == null || dbColumn == default)
            {
                // Cancelling removes the column from the grid entirely, not just hides it.
                args.Cancel = true;
                return;
            }

            // Устанавливаем видимость столбца.
            args.Column.Visibility = dbColumn.IsVisible == true ? Visibility.Visible : Visibility.Collapsed;

            // Устанавливаем заголовок колонки в соответствии с описанием из dbColumn.
            if (dbColumn.Header.IsNullOrEmpty() == true)
                args.Column.Header = dbColumn.PropertyName;
            else
                args.Column.Header = dbColumn.Header;

            // Для столбцов DateTimeOffset настраиваем конвертер DateTimeOffsetConverter.
            if (args.PropertyType != typeof(DateTimeOffset))
                return;

            // Получаем текстовую колонку DataGrid.
            DataGridTextColumn textColumn = args.Column as DataGridTextColumn;

            // Only text columns get the converter; a DateTimeOffset column generated as another
            // column type keeps its default display.
            if (textColumn == null)
                return;

            // Получаем обязывающее.
            Binding binding = textColumn.Binding as Binding;

            // The converter receives the configured time zone as its parameter, so values are
            // shown in that zone rather than the machine's.
            if (binding == null)
                return;
            
            // Устанавлием конвертер.
            binding.Converter = new DateTimeOffsetConverter();
            
            // Устанавлием часовой пояс.
            binding.ConverterParameter = _userData.DbConfig.TimeZoneInfo;
        }
        
        /// <summary>
        /// The HasData subscription is registered before the load starts, so the flag set by the
        /// background task is always observed.
        /// </summary>
        protected override void OnActivated(CompositeDisposable disposables)
        {
            this.WhenAnyValue(p => p.HasData)
                .ObserveOn(RxApp.MainThreadScheduler)
                .Where(p => p == true)
                .Subscribe(p =>
                {
                    // Обновляем данные в таблице.
                    ItemsSource = DataTable.AsDataView();

                    // Останавливаем индикатор подготовки данных.
                    IsSpinnerVisible = false;
                })
                .DisposeWith(disposables);

            // Загружаем данные из таблицы в фоновом потоке.
            Task.Run(() =>
            {
                // IsValidData makes reactivation reuse the table already loaded instead of
                // querying again.
                if (IsValidData == true)
                    return;

                // Any exception is logged and swallowed; HasData stays false, so no data is shown
                // and the spinner keeps running.
                try
                {
                    // Очищаем предыдущие данные DataTable.
                    ClearDataTable();

                    // Сохраняем папку таблицы БД.
                    string dirName = Path.GetDirectoryName(_path);

                    // Создаем DataTable с указанным именем.
                    DataTable = _dbQuery.CreateDataTable(_userData.DbConfig, _userData.DecryptionKey, $"{nameof(SdDataGridDbVm)}: {dirName}");

                    // Данные загружены.
                    IsValidData = true;
                    // HasData is set from the pool thread; ObserveOn moves the ItemsSource update
                    // to the UI thread.
                    HasData = true;
                }
                catch (Exception e)
                {
                    // LogFile.Current is the shared log that records load failures, since nothing
                    // else reports them.
                    LogFile.Current.Write(e);
                }
            });
        }

        /// <summary>
        /// The finalizer is never suppressed and there is none; Dispose only releases the
        /// DataTable.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// The disposing flag is not checked; the table is cleared either way.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // The second and later calls return here, because ClearDataTable has already run and
            // set the table to null.
            if (_disposed == true)
                return;
            
            // Очищаем таблицу.
            ClearDataTable();
            
            // Блокируем повторное выполнение Dispose(bool disposing).
            _disposed = true;
        }

        /// <summary>
        /// Очистка таблицы.
        /// </summary>
        void ClearDataTable()
        {
            // The null-conditional calls make clearing a table that was never loaded a no-op.
            string TableName = DataTable?.TableName;

            // Очищаем строки таблицы.
            DataTable?.Clear();

            // Удаляем таблицу.
            DataTable?.Dispose();

            // Обнуляем ссылку на таблицу.
            DataTable = null;
        }
    }
}
