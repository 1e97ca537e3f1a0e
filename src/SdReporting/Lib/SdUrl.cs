/*
 * Builds URL query-string fragments, percent-encoding names and values byte by byte over UTF-8.
 */
using System.Text;

namespace Diag.Lib;

public class SdUrl
{
  /// <summary>
  /// ("q", "a b") gives "&amp;q=a%20b"; a null value gives "&amp;q" with no "=", and a null name
  /// gives "".
  /// </summary>
  public static string EncodeParameter(string name, string value)
  {
    if (name == null)
    {
      return "";
    }

    var sb = new StringBuilder("&");
    sb.Append(percentEncode(name));
    if (value != null)
    {
      sb.Append("=");
      sb.Append(percentEncode(value));
    }

    return sb.ToString();
  }

  private static string percentEncode(string s)
  {
    var sb = new StringBuilder();
    var utf8Bytes = Encoding.UTF8.GetBytes(s);
    foreach (var b in utf8Bytes)
    {
      sb.Append(percentEncode(b));
    }

    return sb.ToString();
  }

  private static string percentEncode(byte b)
  {
    try
    {
      // Only A–Z, a–z, 0–9 and "-_.~" pass through. Other bytes become "%" plus uppercase hex, so
      // "é" (UTF-8 C3 A9) becomes "%C3%A9".
      if ((b < 0x41 || b > 0x5A) && // A-Z
          (b < 0x61 || b > 0x7A) && // a-z
          (b < 0x30 || b > 0x39) && // 0-9
          b != 0x2D && // -
          b != 0x5F && // _
          b != 0x2E && // .
          b != 0x7E)
      {
        return $"%{b:X2}";
      }

      var sign = (char)b;
      return sign.ToString() ?? "";
    }
    catch
    {
      return string.Empty;
    }
  }
}
