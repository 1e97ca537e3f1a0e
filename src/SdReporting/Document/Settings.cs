/*
 * Carries document-generation context: display and output modes, a style stack, a database reader
 * and a table-of-contents position kept as one ordinal per level. The copy constructor shares the
 * style stack and the ordinal list with its source.
 */
using System.Collections.Generic;
using System.Text;
using Diag.Database;

namespace Diag.Document
{
	public abstract class Settings
	{
		private List<int> _TocOrdinal;

		public Display Display { get; private set; }

		public Output Output { get; private set; }

		public Stack<Style> Styles { get; private set; }

		public IDbReader DbReader { get; set; }

		public SdDoc SdDoc { get; private set; }

		public int TocLevel { get; private set; }

		public string TocOrdinal
		{
			get
			{
				StringBuilder b = new();
				foreach (var i in _TocOrdinal) b.AppendDelimited(i.ToString(), ".");
				return b.ToString();
			}
		}

		public string TocAppendixOrdinal
		{
			get
			{
				StringBuilder b = new();
				foreach (var o in _TocOrdinal)
				{
					// Ordinal 1 maps to A and 2 to B, so ordinals 2 and 3 give B and C.
					var c = ((char)(((int)'A') + (o - 1)));
					b.AppendDelimited(c.ToString(), ".");
				}
				return b.ToString();
			}
		}

		public ISdFile SdFile { get; private set; }

		protected Settings(Display display, Output output, SdDoc sdDoc, ISdFile sdFile, IDbReader dbReader)
		{
			_TocOrdinal = new List<int>() { 1 };
			Display = display;
			Output = output;
			SdDoc = sdDoc;
			SdFile = sdFile;
			DbReader = dbReader;
			Styles = new Stack<Style>();
		}

		protected Settings(Settings settings)
		{
			Display = settings.Display;
			Output = settings.Output;
			Styles = settings.Styles;
			TocLevel = settings.TocLevel;
			SdDoc = settings.SdDoc;
			SdFile = settings.SdFile;
			DbReader = settings.DbReader;
			_TocOrdinal = settings._TocOrdinal;
		}

		public void IncrementTocLevel()
		{
			TocLevel++;
			// A new list is built, so earlier copies keep the old ordinals while this one goes
			// from [2] to [2,1].
			_TocOrdinal = new List<int>(_TocOrdinal) {1};
		}

		public void IncrementTocOrdinal()
		{
			// Changes the list in place, so copies sharing it see the bump.
			_TocOrdinal[_TocOrdinal.Count - 1]++;
		}

		public void ResetToc()
		{
			TocLevel = 0;
			_TocOrdinal = new List<int>(){1};
		}
	}
}
