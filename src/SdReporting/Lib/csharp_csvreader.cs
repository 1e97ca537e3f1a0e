using static Diag.LogFile;

using System;
using System.Collections.Generic;
using System.IO;

namespace Diag.Lib
{
  public class CsvException : Exception
  {
    public CsvException(string message) : base(message) { }
  }

  /// <summary>
  /// Parse a CSV Stream or string.
  /// Supports embedded delimiters, quotes, newlines.
  /// Implementation covers Rules:
  /// 1.  Words are separated by commas
  /// 2.  Quotes surround words that contain commas
  /// 3.  I/Quotes surround a quoted word
  /// 4.  Empty words are written as two adjacent quotes.
  /// 
  /// </summary>
  public class CsvReader
  {
    public char QuoteCharacter
    {
      get => this._QuoteCharacter;
      set => this._QuoteCharacter = value;
    }

    private char _QuoteCharacter = '\"';

    /// <summary>
    /// Construct from a CSV stream.
    /// </summary>
    /// <param name="in_stream"></param>
    public CsvReader(StreamReader in_stream)
    {
      if (in_stream == null) throw new ArgumentNullException("in_stream");
      sourcefile = in_stream;
    }

    /// <summary>
    /// Construct from a CSV string.
    /// </summary>
    /// <param name="csv_string"></param>
    public CsvReader(string csv_string)
    {
      if (csv_string == null) throw new ArgumentNullException("csv_string");
      // Standardize the newlines
      sourcestring = csv_string.Replace("\r\n", "\n");
      sourcestring = sourcestring.Replace("\r", "\n");
    }

    public List<string> ReadRow()
    {
      string line = this.ReadLine();
      if (line == null) return null;
      
      // Odd quotes means: the line head is not the start of the row
      // Continue readong line until all quotes closed
      bool quotes_closed = (this.CountQuotes(line) & 0x1) == 0;
      // Blank lines are also skipped by joining the next line, so empty rows never come back as a
      // single empty field.
      while (!quotes_closed || line.Equals(""))
      {
        string extra_line = this.ReadLine();
        if (extra_line == null)
        {
          // End of input after only blank lines means no more rows; an open quote at end of input
          // is an error.
          if (quotes_closed) return null;
          throw new CsvException("Unterminated CSV row");
        }

        // The parity carries over: an open quote stays open until a line with an odd count closes
        // it.
        quotes_closed = ((this.CountQuotes(extra_line) + (quotes_closed ? 0 : 1)) & 0x1) == 0;
        // No newline is added after a skipped blank line, so it does not become part of the field.
        if (!line.Equals("")) line += "\n";
        line += extra_line;
      }

      return ParseRow(line, this.QuoteCharacter);
    }

    public bool ReadRow(out List<string> row)
    {
      row = ReadRow();
      return row != null;
    }

    /// <summary>
    /// Parse a CSV-formatted string into the fields enclosed in an array of strings.
    /// Implements the Rules above.
    /// </summary>
    /// <param name="row"></param>
    /// <param name="quote"></param>
    /// <returns></returns>
    public static List<string> ParseRow(string row, char quote = '\"')
    {
      List<string> fields = new List<string>();
      int pos = 0;
      string out_quote = quote.ToString();
      string double_quote = quote.ToString() + quote.ToString();
      bool expect_more_values = false;

      while (pos < row.Length)
      {
        // Case 1: Next character is a quote, meaning we are looking for another quote followed by a comma
        if (row[pos] == quote)
        {
          // Look for a corresponding quote, not including double quotes
          int search_pos = pos + 1;
          do
          {
            search_pos = row.IndexOf(quote, search_pos);
            if (search_pos < 0) throw new CsvException("Quoted field not closed: " + row);
            // A quote followed at once by another is an escaped "" pair; skip both and keep
            // searching for the closing quote.
            if (row.IndexOf(quote, search_pos + 1) != search_pos + 1) break;
            search_pos += 2;
          } while (true);

          // Next position should be a comma or EOL; if not, something is wrong, such as ,"a"b, or "a"",
          if ((row.Length > search_pos + 1) && (row[search_pos + 1] != ','))
            throw new CsvException("Quoted field is not immediately follewed by a comma: " + row);

          // The "string" is what's between the quotes. Replace any double-quotes with a single quote.
          if (search_pos > pos + 1)
          {
            var tmp = row.Substring(pos + 1, search_pos - pos - 1);
            tmp = tmp.Replace(double_quote, out_quote);
            fields.Add(tmp);
          }
          else
          {
            fields.Add("");
          }

          // Scan to the first character after the next comma
          var next_comma_pos = row.IndexOf(',', search_pos + 1);
          if (next_comma_pos < 0)
          {
            pos = row.Length;
            expect_more_values = false;
          }
          else
          {
            pos = next_comma_pos + 1;
            expect_more_values = true;
          }
        }
        else
        {
          // Case 2: Found a comma (and the next character is not a quote) then add an empty string
          var next_comma_pos = row.IndexOf(',', pos);
          var next_quote_pos = row.IndexOf(quote, pos);
          // A bare quote inside an unquoted field is rejected. When there is no further comma,
          // next_comma_pos is -1 and this check never fires.
          if (next_quote_pos >= pos && next_quote_pos < next_comma_pos) throw new CsvException("Field containing a quote is not enclosed in quotes: " + row);
          if (next_comma_pos < 0)
          {
            fields.Add(row.Substring(pos));
            pos = row.Length;
            expect_more_values = false;
          }
          else if (next_comma_pos == pos)
          {
            fields.Add("");
            ++pos;
            expect_more_values = true;
          }
          else
          {
            fields.Add(row.Substring(pos, next_comma_pos - pos));
            pos = next_comma_pos + 1;
            expect_more_values = true;
          }
        }
      }

      // If there's a comma at row data-end, it denotes an extra (empty) value.
      if (expect_more_values) fields.Add("");
      return fields;
    }

    private int CountQuotes(string s)
    {
      // Starting at -1 makes the first pass count zero, so the loop returns the number of quote
      // characters found.
      int count = -1, pos = -1;
      do
      {
        ++count;
        pos = s.IndexOf(this.QuoteCharacter, pos + 1);
      } while (pos >= 0);

      return count;
    }
    
    /// <summary>
    /// ReadLine is somewhat complicated because we can't assume that a \n is the end of a line;
    /// It could be a \r\n or a \r.
    /// ReadLine handles both newline streams and string streams.
    /// </summary>
    /// <returns></returns>
    private string ReadLine()
    {
      string line;

      if (sourcefile != null)
      {
        if (sourcefile.EndOfStream)
          return null;

        line = sourcefile.ReadLine();
        // The BOM is stripped only from the first line of a stream; string input keeps it.
        if (this.sof && line.Length > 0 && line[0] == '\uFEFF') // Remove the Unicode BOM so it doesn't become part of the header
          line = line.Substring(1);
        this.sof = false;
      }
      else
      {
        if (sourcestringpos >= sourcestring.Length) return null;
        
        int sol = sourcestring.IndexOf('\n', sourcestringpos);

        if (sol < 0)
        {
          line = sourcestring.Substring(sourcestringpos);
          sol = sourcestring.Length;
        }
        else
          line = sourcestring.Substring(sourcestringpos, sol - sourcestringpos);
        
        // Set up for next pass
        this.sourcestringpos = sol + 1;
      }

      return line;
    }

    private string sourcestring;
    private int sourcestringpos;
    private StreamReader sourcefile;

    private bool sof = true;  // true for start of file
  }

}
