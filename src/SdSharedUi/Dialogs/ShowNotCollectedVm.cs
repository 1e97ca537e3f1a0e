/*
 * View model that holds the file name shown by its view. Filename raises change notifications, so
 * a value set after binding still reaches the text box.
 */
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Prop = Diag.Properties;

namespace Diag.Ui.Dialogs {
	public class ShowNotCollectedVm : ViewModel {

		IClose _view;

		[Reactive]
		public string Filename { get; set; }

		public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> CloseOkCmd { get; set; }

		public ShowNotCollectedVm( IClose view ) {
			_view = view;
		}

		protected override void OnActivated( System.Reactive.Disposables.CompositeDisposable disposables ) {
		}
	}
}
