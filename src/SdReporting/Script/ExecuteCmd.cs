/*
 * Base class for script commands. Callers go through Execute, which forwards the ISdFile to the
 * subclass's OnExecute and returns its CmdResult unchanged. InitialTitle is empty unless a
 * subclass overrides it.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Diag.Script
{
    public abstract class ExecuteCmd : IExecuteCmd
    {
        public abstract string NameSpace
        {
            get;
        }

        protected abstract CmdResult OnExecute(ISdFile sdFile);

        public virtual string InitialTitle
        {
            get
            {
                return string.Empty;
            }
        }

        public CmdResult Execute(ISdFile sdFile)
        {
            return OnExecute(sdFile);
        }
    }
}
