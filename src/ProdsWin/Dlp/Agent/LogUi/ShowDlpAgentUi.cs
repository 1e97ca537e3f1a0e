
/*
 * Opens the DLP Agent logging dialog modally on the given state and user data. It returns true
 * only when the dialog closes with a true result, which the view model's OK command produces. The
 * state object is shared with the dialog, so edits made there remain on it whatever the result.
 */
namespace Diag.Collect.Products.Win.Dlp.Agent.LogUi
{
    public class ShowDlpAgentUi
    {
        private DlpAgentUiState _dlpAgentUiState;
        private UserData? _userData;

        public ShowDlpAgentUi(DlpAgentUiState dlpAgentUiState, UserData? userData)
        {
            _dlpAgentUiState = dlpAgentUiState;
            _userData = userData;
        }
        
        public bool Show() 
        {
            var dlgLogging = new DlpAgentUi
            {
                ViewModel =
                {
                    DlpAgentUiState = _dlpAgentUiState,
                    UserData = _userData
                }
            };
            
            // ShowDialog returns a nullable bool; both null and false give false.
            return dlgLogging.ShowDialog() == true;
        }
    }
}
