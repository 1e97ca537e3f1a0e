/*
 * Asks Windows for the local computer name in each format the COMPUTER_NAME_FORMAT enum defines,
 * and queues each result the system returns as a string variable grouped under ComputerName.
 */
using System;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using static Vanara.PInvoke.Kernel32;

namespace Diag.Collect.Win.Api
{
    using Script = Diag.Script;
    public class OsComputerNames : Script.DbWriteCmd
    {
        public override string NameSpace { get => new ObjectName().Namespace; }
        protected override string InitialTitle => "Collecting Computer Names";

        protected override Script.CmdResult OnExecute(UserData userData, Script.Message message)
        {
            string buf = default;
            try
            {
                foreach (COMPUTER_NAME_FORMAT val in Enum.GetValues(typeof(COMPUTER_NAME_FORMAT)))
                {
                    // Formats for which GetComputerNameEx fails are skipped without logging; buf
                    // is overwritten on each successful call.
                    if (GetComputerNameEx(val, out buf))
                    {
                        // Both Id and Name come from the format's enum name, so each format yields
                        // one distinct MsftOs variable.
                        var sdObject = new SdVarCache
                        {
                            Id = SdVar.CreateId(ProductName.ProductShortName.MsftOs, val.ToString()),
                            ProductShortNameStr = ProductName.ProductShortName.MsftOs.ToString(),
                            Name = val.ToString(),
                            Value = buf,
                            ValueType = "String",
                            GroupType = SdVar.CreateId(ProductName.ProductShortName.MsftOs, "ComputerName"),
                            Source = NameSpace
                        };
                        Enqueue(sdObject, message);
                    }
                }
                return Script.CmdResult.Ok();
            }
            catch (OperationCanceledException) { return Script.CmdResult.Canceled(); }
            catch (Exception ex)
            {
                // Any other failure stops the remaining formats, and the command reports an error.
                ex.LogDatabase(this, new ObjectName(), SdCmdLog.Enums.LogType.Error);
                return Script.CmdResult.ErrorExceptionReported(ex.Message);
            }
        }
    }
}
