using static Diag.LogFile;
using System.Security.Principal;
using System.Runtime.CompilerServices;

namespace Diag.Lib
{
using System;
using static Diag.LogFile;
using System.Security.Principal;


using System.IO;

using Microsoft.Win32;

  public class Os
  {
    public static string CrLf => "\r\n";

    public static string GetEnvironmentTemp()
    {
      // Reads the user-level TEMP from the environment and falls back to the process temp path
      // when it is not set.
      return  System.Environment.GetEnvironmentVariable("temp", System.EnvironmentVariableTarget.User) ?? System.IO.Path.GetTempPath();
    }

    /// <summary>
    /// Returns a definately good and unique, thankfully, temp path.
    /// Will return String.Empty if the 'Local System user Local App Data' path cannot be formed.
    /// If you want to delete the folder afterwards, assume you are the user of 'TEMP' and this is
    /// the easiest way to acheive a writable and deletable unique folder.
    /// </summary>
    public static string GetDalreLinTemp()
    {
      // IMPORTANT !!!!!!!!!!!!!!
      // This is very important.  See comments above before trying to
      // reinvent.

      var pp = GetLocalSystemAppDataPath();

      if (!string.IsNullOrEmpty(pp))
        pp = Path.Combine(pp, "sd-" + RandomStringGenerator.NextString());

      return pp;
    }

    /// <summary>
    /// Gets the path where Local System user files are stored
    /// This path was chosen because it is common, mapped by the local System user and therefore not
    /// easily wiped out in a change management task (there is no typical reason to delete it),
    /// largeish compared to %TEMP% and getting the path is well suported by back-leveling, etc.
    /// </summary>
    /// <returns></returns>
    private static string GetLocalSystemAppDataPath()
    {
      try
      {
        //HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion\ProfileList\<SID>\ProfileImagePath
        const string
        priRgsPath = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\ProfileList\";

        var path = priRgsPath +
                  //SecurityIdentifier object class will allow any of the 'well known sys SID' string
                  //representations to be serialized to the A-B-Cn-Dn short form.
                  new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null).Value;

        var res = Registry.GetValue(@"HKEY_LOCAL_MACHINE\" + path, "ProfileImagePath", null) as string;

        //couldnt find for some reason
        if (string.IsNullOrEmpty(res)) return string.Empty;

        // ProfileImagePath may hold variables such as %systemroot%, so they are expanded before
        // use.
        var under = Environment.ExpandEnvironmentVariables(res);
        return Path.Combine(under, "AppData", "Local");
      }
      catch (System.Security.SecurityException )
      {
        //user doesnt have permissions
        return string.Empty;
      }
      catch (System.Exception )
      {
        return string.Empty;
      }
    }
  }

}
