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
    // Names 004/010 commands give; the switches in Cmd and DbWriteCmd take them by default as the namespace alone.
    Item0 = None,
    NoOverlap = None,
    PerDataSet = None,
    TestGroup = None,
    ProcessUnique = None,
    Execute = None,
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
