/*
 * Checks whether the DLP Agent browser extension pages on the Chrome and Edge web stores can be
 * reached, as one database-writing command. Each store gets its own URL checker set to the HEAD
 * method with a Timeout of 1000 and an expected value of "OK". RunUrlCheck tests each checker and
 * queues its result record for the database. Cancellation returns a canceled result, and any other
 * exception is logged to the database and reported as an error.
 */
using System;
using Diag.Collect.Cmds;
using Diag.Database;
using static Diag.Database.Models.Network.NetUrlCheck.Enums;
using Diag.Lib;
using static Diag.ProductName;
using Diag.Script;

namespace Diag.Collect.Products.Win.Dlp.Agent
{
    public class BrowserWebstore : DbWriteCmd
    {
        public override string NameSpace => new ObjectName().Namespace;
        public override Unique Unique => Unique.TestGroup;
        protected override string InitialTitle => "Checking Dlp Agent Browser Extension Webstores";

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            try
            {
                var chrome = new UrlChecker2("Chrome.Webstore", ProductShortName.DlpAgent, "https://chrome.google.com/webstore/detail/alvovio-extension/dehobbhellcfbmcaeppgfjhnldeimdph", "DLP Agent Chrome Extension Webstore", CheckByType.RetriveUrl, "OK")
                                    {
                                        Method = "HEAD",
                                        Timeout = 1000
                                    };
                var edge = new UrlChecker2("Edge.Webstore", ProductShortName.DlpAgent, "https://microsoftedge.microsoft.com/addons/detail/alvovio-extension/lgliocaeggimgcpgbbejhdnbmajgaiii", "DLP Agent Edge Extension Webstore", CheckByType.RetriveUrl, "OK")
                              {
                                  Method = "HEAD",
                                  Timeout = 1000
                              };
                RunUrlCheck(chrome);
                // The checks run one after the other, so if the Chrome check throws, the Edge
                // check never runs and no record is queued for it.
                RunUrlCheck(edge);

                return CmdResult.Ok();
            }
            catch (OperationCanceledException)
            {
                return CmdResult.Canceled();
            }
            catch (Exception e)
            {
                e.LogDatabase(this);
                return CmdResult.ErrorExceptionReported(e.Message);
            }
        }

        private void RunUrlCheck(UrlChecker2 urlChecker)
        {
            // Test runs before CreateNetUrlCheck, and the record it builds is queued through the
            // inherited Enqueue.
            urlChecker.Test(ProductShortName.DlpAgent);
            Enqueue(urlChecker.CreateNetUrlCheck());
        }
    }
}
