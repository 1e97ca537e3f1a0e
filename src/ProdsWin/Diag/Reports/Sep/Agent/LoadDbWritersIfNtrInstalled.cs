/*
 * Decides whether the writers of the LoadDbWriters base apply. It reads one stored integer flag
 * from the scan database and returns Ok or Skipped, each with a short message.
 */
using Diag.Script;
using Diag.Lib;
using Diag.Database.Models.DalreLin;

namespace Diag.Reports.Sep.Agent
{
    public class LoadDbWritersIfNtrInstalled : LoadDbWriters
    {
        public const string SepAgentNtrInstalled = "SepAgent.IsNtrInstalled";

        public override string NameSpace
        {
            get { return new ObjectName().Namespace; }
        }

        /// <summary>
        /// Ok when the stored SepAgent.IsNtrInstalled flag equals 1; any other value returns Skipped
        /// with the not-installed message.
        /// </summary>
        protected override (Status, string message) OnRun(UserData userData, Message message)
        {
            // The reader is opened for this one lookup and is disposed on both return paths.
            using (var dbReader = userData.DbFile.GetDbReader())
            {
                int isNtrInstalled = SdVar.Get<int>(dbReader, SepAgentNtrInstalled);
                if (isNtrInstalled == 1)
                {
                    return (Status.Ok, "NTR is installed");
                }
                else
                {
                    return (Status.Skipped, "NTR is not installed");
                }
            }
        }
    }
}
