/*
 * Sends a GET request with a JSON content type and the given timeout, then returns the response
 * body as text. It returns an empty string when the response has no stream.
 */
using System.IO;
using System.Threading;
using Diag.Lib;

namespace Diag.Lib
{
  public class JsonWebRequest
  {
    public static string Get(string url, int? timeout = null)
    {
      using (var client = SdWebRequest.Create(url))
      {
        client.ContentType = "application/json";
        client.Method = "GET";
        client.Timeout = timeout;

        using (var responseStream = client.GetResponse().GetResponseStream())
          if (responseStream == null)
            return string.Empty;
          else
            using (var reader = new StreamReader(responseStream))
              return reader.ReadToEnd();
      }
    }
  }
}
