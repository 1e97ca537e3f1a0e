using System;
using System.Collections.Generic;
using System.Linq;

namespace Diag.Reports.Sep.Console.Doc {
  /// <summary>
  /// Table of advisories matched against an installed console version by a half-open version range.
  /// </summary>
  internal static class SepmSecurityAdvisories {
      internal sealed class Advisory {
      public string SinceVersion;  // inclusive
      public string UntilVersion;  // exclusive (the fix version)
      public string AdvisoryId;
      public string Url;
      public string Severity;
    }

    /// <summary>
    /// Return the entries applicable to the current installed version.
    /// </summary>
    internal static List<Advisory> Applicable(string installedVersionDotted) {
      // An installed version that does not parse as a dotted version matches nothing and yields an
      // empty list rather than throwing.
      if (!Version.TryParse(installedVersionDotted, out var v)) return new List<Advisory>();
      // An entry whose bounds fail to parse is skipped; a match needs Since <= installed < Until,
      // so 14.3.0 matches 14.2 to 14.3.1 but not 14.2 to 14.3.0.
      return Known.Where(a =>
        Version.TryParse(a.SinceVersion, out var s) &&
        Version.TryParse(a.UntilVersion, out var u) &&
        v >= s && v < u).ToList();
    }

    // ============================================================
    // Table of known security advisories.
    // ============================================================
    internal static readonly List<Advisory> Known = new List<Advisory>();
  }
}
