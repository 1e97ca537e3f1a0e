/*
 * Reads every Cc path and its values through SepLib and queues them as cache records, encrypting
 * the text fields with the user's encryption key. Before any of that, it queues a view entry so
 * the records appear under the chosen view path. If the native library is not loaded, it queues an
 * error log entry and still returns success. Cancellation maps to a canceled result. Any other
 * exception is logged to the database and reported as an error.
 */
using Diag.Collect.Products.Win.Sep.Agent.Collect.CPlusLib;
using Diag.Collect.Products.Win.Sep.Agent.Collect.CPlusLib.Cc;
using Diag.Database;
using Diag.Database.Models;
using Diag.Database.Models.Sep;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using Diag.Script;
using System;
using static Diag.Lib.ExtensionMethods;

namespace Diag.Collect.Products.Win.Sep.Agent.Collect
{
    public class CcSettings : DbWriteCmd
    {
        public string ViewPath { get; set; }
        public override string NameSpace => new ObjectName().Namespace;
        protected override string InitialTitle => "Collecting Cc Settings";


        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            // A null or empty ViewPath falls back to EpAgent.BaseView, so a ViewPath of "X" gives
            // the view "X\Cc Settings".
            string viewPath = ViewPath.IsNullOrEmpty() ? EpAgent.BaseView : ViewPath;
            Enqueue(new ViewCcDbExplorer($"{viewPath}\\Cc Settings", null).AsSdView());

            try
            {
                var encryptionKey = userData.EncryptionKey;
                if (StLibC.Current == null)
                {
                    Enqueue(SdCmdLogCreate.Create(this, new ObjectName(), SdCmdLog.Enums.LogType.Error, "Unable to load correct StLibCx Dll"));
                    // Returns Ok, so a missing library shows up only as the queued log entry, and
                    // no Cc records are queued.
                    return CmdResult.Ok();
                }

                CcPathDto[] cc = System.Linq.Enumerable.ToArray(SepLib.GetAllCcPaths());

                foreach (CcPathDto p in cc)
                {
                    // Id, ParentId and OrderedIndex stay in clear so the path tree and its order
                    // can be rebuilt, while Path and Name are encrypted.
                    SepAgentCcPathCache cache = new SepAgentCcPathCache
                    {
                        Id = p.Id,
                        ParentId = p.ParentId,
                        OrderedIndex = p.OrderedIndex,
                        Path = encryptionKey.Encrypt(p.Path),
                        Name = encryptionKey.Encrypt(p.Name)
                    };
                    Enqueue(cache);

                    foreach (CcValueDto vDto in p.Values)
                    {
                        // ParentId is the owning path's Id, which links each value to the path
                        // record queued just before it.
                        SepAgentCcValueCache value = new SepAgentCcValueCache
                        {
                            Name = encryptionKey.Encrypt(vDto.Name),
                            ParentId = p.Id,
                            OrderedIndex = vDto.OrderedIndex,
                            Str = encryptionKey.Encrypt(vDto.ValueStr),
                            StrType = vDto.StrType,
                        };
                        Enqueue(value);
                    }
                }

                return CmdResult.Ok();
            }
            catch (OperationCanceledException)
            {
                // Cancellation is returned as Canceled and is not logged to the database.
                return CmdResult.Canceled();
            }
            catch (Exception ex)
            {
                ex.LogDatabase(this);
                return CmdResult.ErrorExceptionReported(ex.Message, false);
            }
        }
    }
}
