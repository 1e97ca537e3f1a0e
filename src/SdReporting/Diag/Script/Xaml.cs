using System.Linq;
using Portable.Xaml.Markup;

namespace Diag.Script
{
    /// <summary>
    /// Root object of a script resource that LoadXaml loads: it does nothing itself and runs its
    /// Cmds one after another.
    /// </summary>
    [ContentProperty(nameof(Cmd.Cmds))]
    public class Xaml : Cmd
    {
        public override string NameSpace => new Lib.ObjectName().Namespace;

        /// <summary>
        /// Number of commands a run of this script queues: this one and every command below it.
        /// </summary>
        public int Count() => 1 + (Cmds?.Sum(Count) ?? 0);

        private static int Count(Cmd cmd) => 1 + (cmd.Cmds?.Sum(Count) ?? 0);

        protected override (Status, string message) OnRun(UserData userData, Message message) => (Status.Ok, string.Empty);
    }
}
