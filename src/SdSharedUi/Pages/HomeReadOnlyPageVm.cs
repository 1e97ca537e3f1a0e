namespace Diag.Ui.Pages;

public class HomeReadOnlyPageVm : PageViewModel
{
    public override SdFileType ForSdFileType => SdFileType.Previous;
    /// <summary>
    /// The page is shown only for Previous-type files.
    /// </summary>
    public HomeReadOnlyPageVm(UserData userData) : base(userData)
    {
        // Hard-coded strings are okay since this view bypasses translation using LangStr().
        Id = "Home";
        Title = "Home";
    }
}
