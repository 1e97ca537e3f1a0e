/*
 * Tree of display nodes for fact checks: each node copies the Fact, status text and numeric status
 * of one check and recursively builds a child node for each nested check. Nodes whose check
 * carries table JSON are SdFactCheckWithTableUi, which also hold that table converted to a
 * DataTable. ToString gives the text used when the fact is copied to the clipboard.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reactive.Disposables;
using System.Text;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using Seltabex.Database;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

// ReSharper disable InconsistentNaming

namespace Diag.Ui.CustomControls
{
    public class SdFactCheckUi : ReactiveObject
    {
        [Reactive]
        public string Fact { get; set; }
        [Reactive]
        public bool IsExpanded { get; set; }
        [Reactive]
        public string Status { get; set; }
        [Reactive]
        public List<SdFactCheckUi> SdFactCheckUis { get; set; }

        /// <summary>
        /// Plain property, not reactive; FactVm sorts top-level nodes by it, highest first.
        /// </summary>
        public int StatusInt { get; set; }

        public virtual object ViewModel { get => this; }

        public SdFactCheckUi(SdFactCheck sdFactCheck, Version version)
        {
            SdFactCheckUis = new List<SdFactCheckUi>();
            Fact = sdFactCheck.Fact;
            Status = sdFactCheck.StatusAsText;
            StatusInt = sdFactCheck.StatusInt;

            foreach (var factCheck in sdFactCheck.SdFactChecks)
            {
                SdFactCheckUi sdFactCheckUi;
                if (factCheck.DbTableJson.IsNullOrEmpty())
                {
                    sdFactCheckUi = new SdFactCheckUi(factCheck, version);
                }
                else
                {
                    sdFactCheckUi = new SdFactCheckWithTableUi(factCheck, version);
                }
                SdFactCheckUis.Add(sdFactCheckUi);
            }
        }

        /// <summary>
        /// Emits the node's status and fact on one line, then each direct child one tab deeper;
        /// grandchildren are not included. For status Fail and fact Disk with a child Pass and
        /// Size, the lines are Fail, tab, Disk and then tab, Pass, tab, Size, each ending with a
        /// line break.
        /// </summary>
        public override string ToString()
        {
            var sdCheckBuilder = new StringBuilder();

            sdCheckBuilder.AppendLine(Status + "\t" + Fact);

            foreach (var sdFactCheckUi in SdFactCheckUis)
            {
                sdCheckBuilder.AppendLine("\t" + sdFactCheckUi.Status + "\t" + sdFactCheckUi.Fact);
            }

            return sdCheckBuilder.ToString();
        }
    }

    public class SdFactCheckWithTableUi : SdFactCheckUi
    {
        [Reactive]
        public DataTable DataTable { get; set; }
        public SdFactCheckWithTableUi(SdFactCheck sdFactCheck, Version version) : base(sdFactCheck, version)
        {
            DbTable dbTable = sdFactCheck.GetDbTableJson(version);
            DataTable = dbTable.Convert("SdFactCheckWithTableUi");
        }
    }
}
