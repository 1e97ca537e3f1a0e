/*
 * Turns one packet-type binary log record into a row of the packet table. CreateDataTable must run
 * first: it builds the shared columns through the base class and adds the host, port, direction,
 * action, application and rule columns. AddNextLogEntry is then called with a record's start
 * offset. It reads the record's hex and string fields in a fixed order, appends one row and leaves
 * the offset at the next record.
 */
using Diag.Lib;
using Diag.Script;
using System;

namespace Diag.Ui.CustomControls.Parser.SepAgent
{
  internal class PacketSyLog : SyLog
  {
    #region Constructor

    public PacketSyLog(ProductName.ProductShortName productShortName) : base(productShortName)
    {
    }

    #endregion Constructor

    #region Properties

    protected override LogType ExpectedLogType
    {
      get { return LogType.Packet; }
    }

    #endregion Properties

    #region Methods

    public override void CreateDataTable(string name)
    {
      CreateCommonDataTable(name);
      DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "RemoteHost", "Remote Host", true));
      DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "RemotePort", "Remote Port", true));
      DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "LocalHost", "Local Host", true));
      DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "LocalPort", "Local Port", true));
      DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "Direction", true));
      DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "Action", true));
      DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "Application", true));
      DataTable.Columns.Add(SdDataColumn.Create(typeof(string), "Rule", true));
    }

    protected override void AddNextLogEntry(ref long position)
    {
      try
      {
        long start = position;
        // The record length is read first, within position + 9, and is counted from the record's
        // start, not from after the length field: a start of 100 and a length of 0x1A0 (416) give
        // an end of 516.
        uint logEntryLen = ReadHexUint(ref position, position + 9);

        long logEntryEnd = start + logEntryLen;

        // Each read advances position, so these fields must stay in this order even where a value
        // such as computerName or fragInfo is never used afterwards.
        ulong logTime = ReadHexUlong(ref position, logEntryEnd);
        uint computerName = ReadHexUint(ref position, logEntryEnd);
        uint localAddr = ReadHexUint(ref position, logEntryEnd);
        uint remoteAddr = ReadHexUint(ref position, logEntryEnd);
        uint localPort = ReadHexUint(ref position, logEntryEnd);
        uint remotePort = ReadHexUint(ref position, logEntryEnd);
        uint dataSize = ReadHexUint(ref position, logEntryEnd);
        uint direction = ReadHexUint(ref position, logEntryEnd);
        uint action = ReadHexUint(ref position, logEntryEnd);
        uint fragInfo = ReadHexUint(ref position, logEntryEnd);

        string remoteMachineStr = ReadString(ref position, logEntryEnd);
        string appNameStr = ReadString(ref position, logEntryEnd);

        ReadBinaryData(ref position, logEntryEnd, dataSize);

        System.Data.DataRow row = DataTable.NewRow();
        row[DateColumn] = ToDateTime(logTime);
        // The remote host cell shows the machine name followed by its address in square brackets.
        row["RemoteHost"] = remoteMachineStr + " [" + ToIPAddress(remoteAddr) + "]";
        // A port of 0 is shown as an empty cell rather than as 0.
        row["RemotePort"] = (remotePort == 0) ? string.Empty : remotePort.ToString();
        row["LocalHost"] = ToIPAddress(localAddr);
        row["LocalPort"] = (localPort == 0) ? string.Empty : localPort.ToString();
        row["Direction"] = ConvertDirection(direction);
        row["Action"] = ToBoolean(action, "Blocked", "Allowed");
        row["Application"] = appNameStr;
        DataTable.Rows.Add(row);

        // Jumping to the end computed from the length skips any bytes after the fields read here,
        // so the next call starts exactly at the following record.
        position = logEntryEnd;
      }
      catch (Exception ex)
      {
        // A failure is written to the log, the parser is marked invalid, and the error is rethrown
        // as a FormatException that keeps the original as its inner exception.
        LogFile.Current.Write(ex);
        IsValid = false;
        throw new FormatException("Error reading logfile: " + ex.Message, ex);
      }
    }

    #endregion Methods
  }
}
