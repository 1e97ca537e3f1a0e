/*
 * Enumerates run states: not run, running, canceled, ok, skipped, and several error kinds.
 */
using Diag.Lib;

namespace Diag.Facts
{
  public enum Status {
    NotRun,
    Running,
    Canceled,
    Ok,
    Error,
    Skipped,
    ErrorNotEnoughInfo,
    ErrorExceptionReported,
    ErrorExceptionNotReported,
  }
}
