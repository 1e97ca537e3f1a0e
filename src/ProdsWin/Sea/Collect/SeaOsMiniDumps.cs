/*
 * Supplies the minidump flags for the operating-system dump collection. SeaAgent's IsMiniDmp
 * setting chooses between a full-memory dump and a small thread-and-module dump.
 */
using Diag.Collect.Win.Api;

namespace Diag.Collect.Products.Win.Sea.Collect
{
    public class SeaOsMiniDumps : OsMiniDumps
    {
        protected override bool IsMiniDmp
        {
            get
            {
                // Read from SeaAgent on every access, so the flag choice follows its current
                // value.
                return SeaAgent.IsMiniDmp;
            }
        }

        /// <summary>
        /// When IsMiniDmp is false the dump takes full memory, handles and tokens; when true it
        /// keeps only thread, module and AVX state, which gives a much smaller file.
        /// </summary>
        protected override MinidumpType GetMinidumpFlags()
        {
            if (!IsMiniDmp)
            {
                // MiniDumpIgnoreInaccessibleMemory lets the dump go on past memory that cannot be
                // read, instead of failing.
                return MinidumpType.MiniDumpWithDataSegs |
                    MinidumpType.MiniDumpWithFullMemory |
                    MinidumpType.MiniDumpWithHandleData |
                    MinidumpType.MiniDumpWithUnloadedModules |
                    MinidumpType.MinidumpWithProcessThreadData |
                    MinidumpType.MiniDumpWithPrivateReadWriteMemory |
                    MinidumpType.MiniDumpWithFullMemoryInfo |
                    MinidumpType.MinidumpWithThreadInfo |
                    MinidumpType.MiniDumpWithFullAuxiliaryState |
                    MinidumpType.MiniDumpWithPrivateWriteCopyMemory |
                    MinidumpType.MiniDumpIgnoreInaccessibleMemory |
                    MinidumpType.MiniDumpWithTokenInformation |
                    MinidumpType.MiniDumpWithModuleHeaders;
            }

            // Shares unloaded modules, thread data, thread info and ignore-inaccessible with the
            // full set; AVX state is the only flag this set adds.
            return MinidumpType.MiniDumpWithUnloadedModules |
                MinidumpType.MinidumpWithProcessThreadData |
                MinidumpType.MinidumpWithThreadInfo |
                MinidumpType.MiniDumpIgnoreInaccessibleMemory |
                MinidumpType.MiniDumpWithAvxXStateContext;
        }
    }
}
