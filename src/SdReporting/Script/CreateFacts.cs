/*
 * Runs one product's fact creators one after another and queues every fact record they produce for
 * the database writer. OnExecute stamps each creator with this command's product, executes it with
 * the user data, and enqueues its SdFactCache when one comes back. A creator that throws is only
 * logged, so the loop moves on. An exception that escapes the outer block is logged to the
 * database and returned as an error result.
 */
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Facts;
using Diag.Lib;
using System;
using System.Collections.Generic;
using static Diag.Extensions;
using static Diag.Lib.ExtensionMethods;

namespace Diag.Script
{
    public class CreateFacts : DbWriteCmd
    {
        /// <summary>
        /// Creators run in list order on this command's task.
        /// </summary>
        public List<FactCreator> FactCreators { get; set; } = new List<FactCreator>();

        public override string NameSpace => new Lib.ObjectName().Namespace;
        /// <summary>
        /// With Unique.Namespace, the id adds Name and product to the namespace, so each product
        /// gets its own id.
        /// </summary>
        public override Unique Unique => Unique.Namespace;

        protected override string InitialTitle
        {
            get
            {
                // This title is never empty, so it replaces any Title in the progress message.
                string productTitle = Properties.Current.UserData.ProductName.GetProductTitle(this.ProductShortName);
                return $"Creating Finding Checks for {productTitle}";
            }
        }

        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            try
            {
                // The product action is enqueued before any fact runs, even when FactCreators is
                // empty.
                SdProductActionCache productAction = new SdProductActionCache(
                    this.ProductShortName, SdProductAction.Enums.ActionType.Facts);
                userData.DbConfig.Enqueue(productAction);

                foreach (FactCreator factCreator in FactCreators)
                {
                    // A failure in one fact is written to the log file and the loop continues.
                    // Exceptions thrown inside Execute, including cancellation, are caught here.
                    try
                    {
                        // This overwrites the creator's own product, so a creator shared between
                        // commands keeps the product of whichever one ran it last.
                        factCreator.ProductShortName = ProductShortName;
                        LogFile.Current.Write(
                            $"Running Fact {factCreator.Id} for product {factCreator.ProductShortName}");
                        FactResult factResult = factCreator.Execute(userData);
                        // A null record is not treated as a failure: only its status is logged,
                        // and the command can still end with Ok.
                        if (factResult.SdFactCache != null)
                            userData.DbConfig.Enqueue(factResult.SdFactCache);
                        else
                        {
                            LogFile.Current.Write(
                                $"SdFact was not generated, factResult.Status: {factResult.Status}");
                        }
                    }
                    catch (Exception e)
                    {
                        LogFile.Current.Write(e);
                    }

                    // Cancellation is only noticed between facts and ends the whole command with
                    // Canceled.
                    message.CheckCancellation();
                }

                return CmdResult.Ok();
            }
            catch (OperationCanceledException)
            {
                return CmdResult.Canceled();
            }
            catch (Exception e)
            {
                e.LogDatabase(this, new Lib.ObjectName());
                return CmdResult.ErrorExceptionReported(e.Message);
            }
        }
    }
}
