using System;
using System.Runtime.CompilerServices;

namespace Diag.Script
{
  public interface IExecuteCmd
  {
    CmdResult Execute(ISdFile sdFile);
  }

  public interface IMessage
  {
    void AddToCollected(int count);
  }

  public enum Status
  {
    Running,
    Canceled,
    Ok,
    Error,
    Skipped,
    ErrorNotEnoughInfo,
    ErrorExceptionReported,
    ErrorExceptionNotReported,
    // Names the callers use for the same statuses.
    Cancelled = Canceled,
    OK = Ok,
    Done = Ok,
    Success = Ok,
    DoneWithNotes = Ok,
    DoneWithIssues = Error,
    ErrorException = ErrorExceptionReported,
    ExceptionThrown = ErrorExceptionReported,
  }

  public enum Unique
  {
    Namespace,
    NamespaceAndName,
    NamespaceAndNameAndComponent,
    // The namespace alone: Cmd's None, DbWriteCmd's NameSpaceCount.
    None,
    NameSpaceCount = None,
    // The names DbWriteCmd and Cmd give the other two.
    Name = NamespaceAndName,
    NameSpaceName = NamespaceAndName,
    NameSpaceNameProduct = NamespaceAndNameAndComponent,
    // Kinds the commands name that the id builders treat by their default rule.
    Cmd,
    DatabaseFile,
    Enabled,
    Execute,
    Global,
    Item0,
    NoOverlap,
    Object,
    OnlyOneCmdWriteEach,
    PerDataSet,
    ProcessUnique,
    TestGroup,
    Unique,
    ComponentAndDatabaseFile = NamespaceAndNameAndComponent,
    Application = NamespaceAndNameAndComponent,
  }
}

#if !NETCOREAPP
namespace Microsoft.CodeAnalysis
{
  internal sealed class EmbeddedAttribute : Attribute {
    public EmbeddedAttribute() {
    }
  }
}
#endif
