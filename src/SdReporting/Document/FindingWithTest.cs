/*
 * A finding whose result comes from its Test, which receives the finding itself to fill in; a
 * missing test or a thrown exception becomes an ErrorNotEnoughInfo result, with the exception
 * logged first.
 */
using System;

namespace Diag.Document
{
    using Lib;
    using Script;

    public class FindingWithTest : Finding
    {
        public Test Test { get; set; }

        public override CmdResult Execute(ISdFile sdFile)
        {
            try
            {
                return Test == null ? CmdResult.ErrorNotEnoughInfo("Null Test") : Test.Execute(this, sdFile);
            }
            catch (Exception ex)
            {
                ex.LogDatabase();
                return CmdResult.ErrorNotEnoughInfo(ex.Message);
            }
        }
    }
}
