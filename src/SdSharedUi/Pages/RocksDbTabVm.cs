/*
 * RocksDb tab view model that builds its RocksDbVm from the user data and the RocksDb view.
 */
using Diag.Ui.CustomControls;
using Diag.Script;

namespace Diag.Ui.Pages;

public class RocksDbTabVm : TabViewModel
{
	public RocksDbVm RocksDbVm { get; set; }

	public RocksDbTabVm(UserData userData, ViewRocksDb viewRocksDb) {
		RocksDbVm = new RocksDbVm(userData, viewRocksDb);
	}
}
