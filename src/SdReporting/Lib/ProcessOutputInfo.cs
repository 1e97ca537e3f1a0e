/*
 * Holds data only: an archive path with its SdArchiveEncoding and SdArchiveFormat, plus a view
 * path and a namespace string.
 */
using Diag.Database.Models.DalreLin;
using static Diag.Database.Models.DalreLin.SdCmdLog.Enums;

namespace Diag.Lib
{
public class ProcessOutputInfo
  {
    public string ArchivePath { get; set; }
    public SdArchiveEncoding Encoding { get; set; }
    public SdArchiveFormat Format { get; set; }
    public string ViewPath { get; set; }
    public string NameSpace { get; set; }
  }
}
