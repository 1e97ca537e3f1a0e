/*
 * A routable ReactiveUI view model that returns a Query for a LogicalType.
 */
using ReactiveUI;
using Diag.QueryLang;

namespace Diag.Ui.CustomControls
{
    public interface IQueryViewModel : IRoutableViewModel
    {
        Query QueryAfterOk(Query.LogicalType logical);
    }
}
