/*
 * A Test runs against a finding and a file and returns a command result; TestSdb holds SQL plus,
 * for each outcome (rows, no rows, exception), the status and title to write into the finding.
 */
using System;

namespace Diag.Document
{
    using Database;
    using Portable.Xaml.Markup;
    using Script;

    [Serializable]
    public abstract class Test
    {
        public abstract CmdResult Execute(Finding finding, ISdFile sdFile);
    }

    [Serializable]
    [ContentProperty("Sql")]
    public partial class TestSdb : Test
    {
        public TestSdb()
        {
            // Defaults: rows found means ErrorLow, none means Ok, and a failure means ErrorNoData
            // titled "NoData_LT", the form Lt() gives for "NoData".
            StatusIfRows = Status.ErrorLow;
            StatusIfNoRows = Status.Ok;
            StatusIfException = Status.ErrorNoData;
            TitleIfException = "NoData_LT";
            IsStatusOnly = false;
        }
        public String Sql { get; set; }
        public Status StatusIfRows { get; set; }
        public Text TitleIfRows { get; set; }
        public Status StatusIfNoRows { get; set; }
        public Text TitleIfNoRows { get; set; }
        public Status StatusIfException { get; set; }
        public Text TitleIfException { get; set; }
        public bool IsStatusOnly { get; set; }

        private Status HasRows(Finding finding, System.Data.DataTable dt)
        {
            // Title is overwritten even when TitleIfRows is null; only this outcome attaches the
            // rows as the finding's Tests table, and not when IsStatusOnly is set.
            finding.Title = TitleIfRows;
            if (!IsStatusOnly)
                finding.Tests = new Table(dt);
            return StatusIfRows;
        }

        private Status HasNoRows(Finding finding)
        {
            finding.Title = TitleIfNoRows;
            return StatusIfNoRows;
        }

        private Status HasException(Finding finding)
        {
            finding.Title = TitleIfException;
            return StatusIfException;
        }
    }
}
