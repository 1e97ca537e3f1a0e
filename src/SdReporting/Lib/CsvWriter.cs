/*
 * Turns rows of values into CSV lines and appends each line either to a StringBuilder or to a
 * StreamWriter, depending on the constructor used. ToCSV encodes every cell with EncodeCell and
 * joins the cells with commas. WriteRow applies the instance's AreAllFieldsQuoted setting and
 * hands the line to _WriteRow. For stream output, _WriteRow writes a byte-order mark before the
 * first row when the stream is at its start, unless the constructor turned the mark off.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Diag.Lib;

namespace Diag.Lib
{

  /// <summary>
  /// CsvWriter handles the writing of CSV data either to an external stream, or
  /// through a biffer to a string.
  /// </summary>
  public class CsvWriter
  {
    /// <summary>
    /// A cell containing any of these characters must be quoted, or a reader would split it or end
    /// the row early.
    /// </summary>
    private static char[] special_chars = new char[] { ',', '\"', '\r', '\n' };


    public bool AreAllFieldsQuoted { get; set; }

    private CsvWriter()
    {
      this.AreAllFieldsQuoted = false;
    }

    /// <summary>
    /// Construct from a stream.
    /// </summary>
    /// <param name="out_stream"></param>
    public CsvWriter(StreamWriter out_stream, bool write_bom = true) : this()
    {
      // Passing write_bom = false marks the BOM as already written, so _WriteRow never emits it.
      written_bom = !write_bom;
      if (out_stream == null) throw new ArgumentNullException("out_stream");

      destfile = out_stream;
    }

    /// <summary>
    /// Construct from a storage string.
    /// </summary>
    /// <param name="csv_string"></param>
    public CsvWriter(StringBuilder csv_string) : this()
    {
      if (csv_string == null) throw new ArgumentNullException("csv_string");
      deststring = csv_string;
    }

    public void WriteRow(System.Collections.ICollection row)
    {
      _WriteRow(ToCSV(row, this.AreAllFieldsQuoted));
    }

    public static string ToCSV(System.Collections.IEnumerable row, bool quote_all_fields = false)
    {
      var sb = new StringBuilder(1024);

      foreach (var item in row)
      {
        sb.AppendDelimited(EncodeCell(item, quote_all_fields), ",");
      }

      return sb.ToString();
    }

    public static string ToCSV(IEnumerable<string> row, bool quote_all_fields = false)
    {
      var sb = new StringBuilder(1024);

      foreach (var item in row)
      {
        sb.AppendDelimited(EncodeCell(item, quote_all_fields), ",");
      }

      return sb.ToString();
    }

    private static string EncodeCell(object item, bool quote_all_fields = false)
    {
      var str = (item ?? "").ToString() ?? "";
      // A null item becomes an empty, unquoted cell. For example, a,"b contains a comma and a
      // quote, so it is written as "a,""b".
      if (quote_all_fields || 0 <= str.IndexOfAny(special_chars))
      {
        return '\"' + str.Replace("\"", "\"\"") + '\"';
      }
      return str;
    }

    private void _WriteRow(string row)
    {
      if (deststring != null) deststring.AppendLine(row);

      if (destfile != null)
      {
        // The mark is written only while the underlying stream is at position zero, so opening an
        // existing file for append does not put a BOM in the middle of it.
        if (!this.written_bom && destfile.BaseStream.Position == 0L)
        {
          destfile.Write('\uFEFF');
          this.written_bom = true;
        }
        destfile.WriteLine(row);
      }
    }

    private StreamWriter destfile;
    private StringBuilder deststring;
    private bool written_bom;

  }
}
