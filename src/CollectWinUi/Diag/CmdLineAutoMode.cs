using Diag.CmdLineCommands;

namespace Diag
{
    /// <summary>
    /// Auto mode: the command line asks, through sd-skip, for the whole collect-and-save task to run
    /// without the user. The wizard then offers Exit instead of Cancel, and the home page ends the
    /// program when the task is done.
    /// </summary>
    public static class CmdLineAutoMode
    {
        public static bool IsRunningInAutoMode(this CmdLine cmdLine)
        {
            var sdSkip = cmdLine.FindCommand<CmdLineSdSkip>("sd-skip");
            return sdSkip != null && sdSkip.IsPresent &&
                   sdSkip.IsOptionPresent(CmdLineSdSkip.OptionType.TaskCollectSave, CmdLineSdSkip.CheckType.Equal);
        }
    }
}
