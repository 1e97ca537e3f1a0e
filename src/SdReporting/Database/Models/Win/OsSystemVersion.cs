/*
 * Holds a four-part OS version as an embedded Realm object. The constructor copies a
 * System.Version in, Version rebuilds one from Major, Minor, Build and Revision, and Clone copies
 * every stored part.
 */
using PropertyChanged;
using Realms;

using System;

namespace Diag.Database.Models.Win
{
	[Preserve(AllMembers = true)]
	public sealed class OsSystemVersion : EmbeddedObject
	{
		public Version Version => new(Major, Minor, Build, Revision);
		public int Build { get; set; }
		public int Major { get; set; }
		public short MajorRevision { get; set; }
		public int Minor { get; set; }
		public short MinorRevision { get; set; }
		public int Revision { get; set;}

		public OsSystemVersion() { }

		public OsSystemVersion(Version version)
		{
			Build = version.Build;
			Major = version.Major;
			MajorRevision = version.MajorRevision;
			Minor = version.Minor;
			MinorRevision = version.MinorRevision;
			// System.Version reports -1 for an unset revision, and the four-argument Version
			// constructor rejects negative parts, so 0 is stored instead.
			Revision = Math.Max(0, version.Revision);
		}

		public OsSystemVersion Clone() => new OsSystemVersion
		{
			Build = Build,
			Major = Major,
			MajorRevision = MajorRevision,
			Revision = Revision,
			Minor = Minor,
			MinorRevision = MinorRevision
		};
	}
}
