/*
 * View model for a text editor view that shows one file either as text or, for binary format, as a
 * hex dump. The view calls ViewInit once with the available fonts and the folding helper, and
 * ReadFile then loads the document. While the view model is active, it watches the selected
 * highlighting and maps the None entry to null. For Json it swaps in a copy of the document and
 * restores the original afterwards, and it passes the definition in use on to the folding helper.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Text;
using System.Windows.Controls;
using System.Windows.Media;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using DynamicData;
using DynamicData.Binding;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Highlighting;
using ICSharpCode.AvalonEdit.Utils;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Diag.Ui.CustomControls
{
	public class EditorTextVm : ViewModel
	{
		/// <summary>
		/// Preferred fonts in priority order; ViewInit picks the first one the view reports as
		/// available.
		/// </summary>
		private static List<string> _defaultFontFamily = new List<string>
		{
			"Consolas",
			"Courier New",
			"Lucida Console"
		};

		private static List<double> _fontSizes = new List<double>
		{
			9, 10, 11, 12, 13, 14, 15, 16, 17, 18,
			20, 24
		};

		private static List<string> _highLightDefNames = new List<string>
		{
			"HTML",
			"Json",
			"XML",
			"XmlDoc"
		};

		private List<FontFamily> _fontFamilies;

		private TextEditorFolding _textEditorFolding;

		/// <summary>
		/// Original document kept aside while Json highlighting shows a copy of it; it is null
		/// whenever Json is not in use.
		/// </summary>
		private TextDocument jsonTextDocument;
		private SdArchiveEncoding _encoding;
		[Reactive]
		public int Column { get; set; }

		public string File { get; set; }

		public List<double> FontSizes { get; } = _fontSizes;

		[Reactive]
		public Encoding FileEncoding { get; set; }

		[Reactive]
		public FontFamily FontFamily { get; set; }

		[Reactive]
		public double FontSize { get; set; }

		public SdArchiveFormat Format { get; }

		[Reactive]
		public IHighlightingDefinition HighlightingDefinitionSelected { get; set; }

		[Reactive]
		public IHighlightingDefinition HighlightingDefinitionUse { get; set; }

		public IObservableCollection<IHighlightingDefinition> HighlightingDefinitions { get; }
			= new ObservableCollectionExtended<IHighlightingDefinition>();

		[Reactive]
		public bool IsShowLineNumbers { get; set; }

		[Reactive]
		public bool IsWordWrap { get; set; }

		[Reactive]
		public int Line { get; set; }

		[Reactive]
		public int LineTotal { get; set; }

		public IObservableCollection<MenuItem> OptionMenus { get; } = new ObservableCollectionExtended<MenuItem>();

		[Reactive]
		public TextDocument TextDocument { get; set; }

		[Reactive]
		public TextEditorOptions TextEditorOptions { get; set; }
		private bool _isViewInited;

		public EditorTextVm()
		{ }

		public EditorTextVm(string file, SdArchiveEncoding encoding, SdArchiveFormat format)
		{
			File = file;
			_encoding = encoding;
			Format = format;
		}

		public void ViewInit(
			IEnumerable<FontFamily> fontFamilies,
			TextEditorFolding textEditorFolding)
		{
			// Repeat calls are ignored, so menus and highlighting entries are never added twice.
			if (_isViewInited)
				return;

			_fontFamilies = new List<FontFamily>(fontFamilies);
			_textEditorFolding = textEditorFolding;

			AddOptionMenus();
			AddHighLightingDefs();

			FontSize = 11;

			// When a preferred font is found the method returns here, so the flag is set before
			// that return as well.
			foreach (string fontFamilyName in _defaultFontFamily)
			{
				FontFamily fontFamily = _fontFamilies.Find(p => p.Source == fontFamilyName);

				if (fontFamily != null)
				{
					FontFamily = fontFamily;
					_isViewInited = true;
					return;
				}
			}

			// Use the first font family.
			FontFamily = _fontFamilies[0];

			_isViewInited = true;
		}

		/// <summary>
		/// Needs ViewInit first, because the folding helper reset at the end is only set there. The
		/// format argument decides between hex dump and text; the Format given to the constructor
		/// is not consulted.
		/// </summary>
		public void ReadFile(SdArchiveFormat format)
		{
			Encoding encoding = SdEncoding.GetEncoding(File);

			using (FileStream fs = new FileStream(File, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				if (format == SdArchiveFormat.Binary)
				{
					// The dump holds only ASCII characters, but the detected file encoding is
					// still reported.
					TextDocument = new TextDocument(HexDump.Create(fs));
					FileEncoding = encoding;
				}
				else
				{
					using (StreamReader reader = FileReader.OpenStream(fs, encoding))
					{
						TextDocument = new TextDocument(reader.ReadToEnd());
						// Read after ReadToEnd, CurrentEncoding reflects any byte order mark the
						// reader detected, which may differ from the encoding passed in.
						FileEncoding = reader.CurrentEncoding;
					}
				}
			}

			LineTotal = TextDocument.LineCount;

			TextEditorOptions = new TextEditorOptions();
			// Loading a file drops the active highlighting and the saved Json original, so the old
			// document cannot be restored over the new one. The selected entry itself is left
			// unchanged.
			HighlightingDefinitionUse = null;
			jsonTextDocument = null;
			_textEditorFolding.SyntaxHighlightingChanged(null);
		}

		protected override void OnActivated(CompositeDisposable disposables)
		{
			// The true argument also delivers the current value on activation, so the initial None
			// entry is applied at once; null selections are filtered out.
			this.WhenPropertyChanged(p => p.HighlightingDefinitionSelected, true).
				ObserveOn(RxApp.MainThreadScheduler).
				WhereNotNull().Subscribe(
				p =>
				{
					HighlightingDefinitionUse = HighlightingDefinitionSelected.Name == "None"
						? null
						: HighlightingDefinitionSelected;

					// Example: choosing Json while document A is shown saves A and shows a new
					// document B with the same text. Choosing XML afterwards takes the else
					// branch, which shows A again and clears the saved copy.
					if (HighlightingDefinitionUse?.Name == "Json" && jsonTextDocument == null && TextDocument != null)
					{
						jsonTextDocument = TextDocument;
						var textFromJson = TextDocument.Text;
						TextDocument = new TextDocument(textFromJson);
					}
					else if (jsonTextDocument != null)
					{
						TextDocument = jsonTextDocument;
						jsonTextDocument = null;
					}

					// Folding and indentation follow the definition in use, so None, mapped to
					// null, removes any folding.
					_textEditorFolding.SyntaxHighlightingChanged(HighlightingDefinitionUse);
				}).DisposeWith(disposables);
		}
		
		private void AddOptionMenus()
		{
			MenuItem optionMenu = new MenuItem
			{
				Header = "Options",
				Items =
				{
					new WordWrapOption(this),
					new LineNumbersOption(this)
				}
			};

			OptionMenus.Add(optionMenu);
		}

		private void AddHighLightingDefs()
		{
			HighlightingManager hlm = HighlightingManager.Instance;
			if (hlm == null)
				return;

			// The None placeholder goes first, then only those listed names the highlighting
			// manager knows, in list order. Index 0 is then selected, so the editor starts without
			// highlighting.
			HighlightingDefinitions.Add(new NoHighLightingDef());
			
			foreach (string highLightDefName in _highLightDefNames)
			{
				IHighlightingDefinition highlightingDef = hlm.HighlightingDefinitions.FirstOrDefault(p => p.Name == highLightDefName);
				if (highlightingDef != null)
				{
					HighlightingDefinitions.Add(highlightingDef);
				}
			}
			
			HighlightingDefinitionSelected = HighlightingDefinitions[0];
		}
	}
}
