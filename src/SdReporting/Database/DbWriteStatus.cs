/*
 * Holds a status value and a message for one database write.
 */
using Diag.Script;

namespace Diag.Database
{
  public class DbWriteStatus
  {
    public Status Status { get; set; }

    public string Message { get; set; }
  }
}
