/*
 * String constants naming operations sent to a broker: opening a URL, checking and applying
 * updates, three pickers, two decrypt operations and a liveness check.
 */
namespace Diag.Sandbox
{
    public static class BrokerOps
    {
        /// <summary>
        /// Because these are const, their values are compiled into callers, so changing one means
        /// rebuilding every assembly that uses it.
        /// </summary>
        public const string OpenUrl = "open-url";
        public const string CheckUpdate = "check-update";
        public const string ApplyUpdate = "apply-update";
        public const string PickOpenFile = "pick-open-file";
        public const string PickSaveFile = "pick-save-file";
        public const string PickFolder = "pick-folder";
        public const string DecryptInternal = "decrypt-internal";
        public const string DecryptExternal = "decrypt-external";
        public const string Liveness = "liveness";
    }
}
