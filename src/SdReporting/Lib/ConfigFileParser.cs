/*
 * Finds a setting in a plain-text `name = value` config file. It reads the whole file, splits it
 * into non-empty lines and returns the trimmed value of the first line whose trimmed name matches.
 * It returns null when no line matches and an empty string when reading fails.
 */
using System.Linq;

using System.IO;

namespace Diag.Lib
{
  public class ConfigFileParser
  {
    public static string LookupProperty(string[] lines, string property)
    {
      foreach (string Line in lines)
      {
        if (Line.Contains(property) && (Line.Contains("=")))
        {
          string LineProperty = Line.BisectAt('=', false, out string Value);
          // The Contains test above also passes lines where the property is only part of a longer
          // name, so this exact comparison after trimming is what rejects them.
          if (property == LineProperty.Trim())
          {
            return (Value.Trim());
          }
        }
      }
      return (null);
    }

    public static string LookupFromFile(string filename, string property)
    {
      try
      {
        var lines = File.ReadAllText(filename).SplitOnNewLine(System.StringSplitOptions.RemoveEmptyEntries);
        return LookupProperty(lines, property);
      }
      catch(System.Exception e) 
      {
                Diag.LogFile.Current.Write(e);
                return("");
      }
    }
    }
}
