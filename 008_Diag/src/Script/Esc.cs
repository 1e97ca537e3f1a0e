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
