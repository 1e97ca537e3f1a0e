/*
 * Opens a data archive and its database in the background while a progress dialog is shown, then
 * closes that dialog with true on success or with false after an error. Init must supply the file
 * and its type before activation. Activation subscribes to three flags and starts Open on the
 * thread pool. Open and Migrate report by writing the private _status text and then raising a
 * flag. On the main thread the subscriptions copy that text into Status, show an error box, or
 * close the view. After success the opened UserData is left in its property for the caller.
 */
using System;
using System.IO;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using System.Windows;
using Diag.CmdLineCommands;
using Diag.Database;
using DynamicData.Binding;
using ReactiveUI.Fody.Helpers;
using Realms;
using Realms.Exceptions;

namespace Diag.Ui.Dialogs {

	public class ShowFileOpeningVm : ViewModel {

		readonly IClose _view;

		[Reactive]
		public string File { get; set; }

		[Reactive]
		private bool IsStatusUpdate { get; set; }

		[Reactive]
		private bool IsStatusError { get; set; }

		[Reactive]
		private bool IsDone { get; set; }

		string _status;

		[Reactive]
		public string Status { get; set; }

		SdFileType _sdFileType;

		public UserData UserData { get; private set; }

		public ShowFileOpeningVm( IClose view ) {
			_view = view;
		}

		public void Init( string file, SdFileType sdFileType ) {
			File = file;
			_sdFileType = sdFileType;
		}

		protected override void OnActivated( CompositeDisposable disposables ) {

			// The flag notifies only when its value changes, so the handler resets it to false to
			// let a later status update fire again. The inner check drops a notification whose
			// flag has already been reset.
			this.WhenPropertyChanged( p => p.IsStatusUpdate )
				.ObserveOn( ReactiveUI.RxApp.MainThreadScheduler )
				.Where( p => p.Value )
				.Subscribe( p => {
					if( !IsStatusUpdate ) {
						return;
					}

					IsStatusUpdate = false;
					Status = _status;
				} )
				.DisposeWith( disposables );

			this.WhenPropertyChanged( p => p.IsStatusError )
				.ObserveOn( ReactiveUI.RxApp.MainThreadScheduler )
				.Where( p => p.Value )
				.Subscribe( p => {
					MessageBox.Show( _status );
					_view.Close(false);
				} )
				.DisposeWith( disposables );

			this.WhenPropertyChanged( p => p.IsDone )
				.ObserveOn( ReactiveUI.RxApp.MainThreadScheduler )
				.Where( p => p.Value )
				.Subscribe( p => {
					_view.Close(true);
				} )
				.DisposeWith( disposables );

			Status = "Extracting database file";
			Task.Run(Open);
		}

		void Open() {

			DbConfig dbConfig = null;

			try {

				UserData = new UserData(
					File,
					Properties.Current.PrivateTempDir,
					Properties.Current.ExecutionDir,
					CmdLineSdReboot.StateType.NoReboot
				).OpenArchiveForRead( _sdFileType );

				// An unknown file type closes the dialog with true without opening any database.
				if( UserData.SdFileType == SdFileType.Unknown ) {
					IsStatusUpdate = true;
					IsDone = true;
					return;
				}

				if( !( UserData.DbConfig is DbConfig dbConfigA ) ) {
					_status = "Error opening file. Unable to access database configuration";
					IsStatusError = true;
					return;
				} else {
					dbConfig = dbConfigA;
				}

				try {

					_status = "Opening database";
					IsStatusUpdate = true;
					UserData.InitDbFileForRead();
					dbConfig.OpenForRead();
					UserData.InitForRead();

					// For example, version 3.0.39 compares below 3.0.40 and is rejected, while
					// 3.0.40 itself passes.
					if( UserData.Version.CompareTo( new Version("3.0.40") ) < 0 ) {
						_status = $"This data was collected by version {UserData.Version}, which is not supported." +
							"  Please collect data with Version 3.0.40 or greater";
						IsStatusError = true;
						return;
					}

					IsDone = true;

				}
				catch( RealmMigrationNeededException ) {
					Migrate( dbConfig );
				}
				catch( RealmException ex ) {
					// A Realm error whose message begins with this text is handled as a schema
					// migration, in the same way as RealmMigrationNeededException.
					if( ex.Message.StartsWith( "Provided schema version" ) ) {
						if( dbConfig is null ) {
							_status = "Error migrating database. Unable to set DbConfig";
							IsStatusError = true;
						}
						Migrate( dbConfig );
					} else {
						_status = "Error migrating database. Error is: " + ex.Message;
						IsStatusError = true;
					}
				}
				catch( Exception ex ) {
					Console.WriteLine( ex );
					_status = $"The archive is available, but there was an error opening the database file of: " + ex.Message;
					IsStatusError = true;
				}

			}
			catch( Exception ex ) {

				Console.WriteLine( ex );
				_status = $"Error opening the file: " + ex.Message;
				IsStatusError = true;

				// The rethrow faults the task started by Task.Run, which OnActivated does not
				// await. The dialog is closed through the error flag set just before.
				throw;
			}
		}

		void Migrate( DbConfig dbConfig ) {
			dbConfig.Migrate();

			_status = "Opening database";
			IsStatusUpdate = true;
			dbConfig.OpenForRead();
			UserData.InitForRead();

			IsDone = true;
			return;
		}
	}
}
