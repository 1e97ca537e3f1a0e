/*
 * Wraps an optional command record for display, turning its WasRun flag into the text "Yes" or
 * "No" and copying its title.
 */
using Diag.Database.Models.DalreLin;
using ReactiveUI;

namespace Diag.Ui.Pages.HomePage.OptionalCmds
{
  public class OptionalCmd : ReactiveObject
  {
    public string WasRun { get; set; }

    public string Title {get; set;}

    public static OptionalCmd Create(SdCmdOptional sdCmdOptional)
    {
      return new OptionalCmd()
      {
        WasRun = sdCmdOptional.WasRun ? "Yes" : "No",
        Title = sdCmdOptional.Title
      };
    }
  }
}
