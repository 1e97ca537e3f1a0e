/*
 * Run state of a command: not run, running or completed; zero means not run.
 */
namespace Diag.Database.Models.DalreLin
{
    public enum SdCmdStatus
    {
        NotRun = 0,
        Running = 1,
        Completed = 2,
    }
}
