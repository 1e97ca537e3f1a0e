/*
 * Builds a complete .docx report from an SdDoc model using the Open XML SDK. Create opens the
 * package and adds the settings, styles, numbering, header and footer parts. It then appends the
 * cover, legal notice, table of contents, one block per model element and a back cover, and writes
 * the section properties last. AppendElement sends each model element to a builder by its runtime
 * type, and BuildCell does the same for table cells, calling back into BuildTable for nested
 * tables. Text values are resolved against the SD file and a database reader that is open only
 * while the elements are walked. The drawing-id and bookmark-id counters are never reset, so a
 * second Create on the same instance continues numbering where the first stopped.
 */
using System;
using System.IO;
using System.Reflection;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using Diag.Database;
using A = DocumentFormat.OpenXml.Drawing;
using DW = DocumentFormat.OpenXml.Drawing.Wordprocessing;
using PIC = DocumentFormat.OpenXml.Drawing.Pictures;
using WordDocument = DocumentFormat.OpenXml.Wordprocessing.Document;
using WordTable = DocumentFormat.OpenXml.Wordprocessing.Table;
using WordTableRow = DocumentFormat.OpenXml.Wordprocessing.TableRow;
using WordText = DocumentFormat.OpenXml.Wordprocessing.Text;

namespace Diag.Document.WordDoc
{
	using Paragraph = DocumentFormat.OpenXml.Wordprocessing.Paragraph;
	using Style = DocumentFormat.OpenXml.Wordprocessing.Style;
	using Settings = DocumentFormat.OpenXml.Wordprocessing.Settings;
	/// <summary>
	/// Top-level document generator: walks the parsed SD model and emits
	/// a .docx report:
	///
	///   - Logo cover page
	///   - Legal notice
	///   - Table of Contents (Word field, refreshed when the file is opened)
	///   - Body sections (headings, paragraphs, charts, tables, hyperlinks)
	///   - Shaded header row on every table
	///   - Copyright + page number footer
	///   - Back cover with logo
	/// </summary>
	public class ToWordDoc
	{
		// Cover-page titles. Edit CoverTitleLine1/CoverTitleLine2 in one place.
		private static readonly string CoverTitleLine1 = "Alvovio Endpoint Protection";
		/// <summary>
		/// Both cover lines also make up the running header text in BuildSectionProperties, joined
		/// by an em dash.
		/// </summary>
		private static readonly string CoverTitleLine2 = "Protection Overview";

		// Style IDs
		private const string HeadingStyle1 = "Heading1";
		private const string HeadingStyle2 = "Heading2";
		private const string HeadingStyle3 = "Heading3";
		private const string TocHeadingStyle = "TOCHeading";
		private const string HyperlinkStyle = "Hyperlink";
		/// <summary>
		/// These are numbering instance ids used by heading paragraphs. AddNumbering binds 1 to the
		/// decimal chapter scheme and 2 to the lettered appendix scheme.
		/// </summary>
		private const int ChapterNumId = 1;
		private const int AppendixNumId = 2;
		/// <summary>
		/// This hex RGB fill is applied through ShadeGreen to both the table title row and the
		/// column header row.
		/// </summary>
		private const string HeaderGreen = "D6E3BC";  // header-row fill
		/// <summary>
		/// Data rows beyond this count are dropped from every table, nested ones included, and
		/// replaced by one summary row. For example, 73 rows give 50 data rows plus "Displaying 50
		/// of 73 rows".
		/// </summary>
		private const int MaxTableRows = 50;

		private readonly SdDoc _doc;
		private readonly ISdFile _sdFile;
		private readonly string _companyName;
		/// <summary>
		/// Handed out with a post-increment to each logo and each chart paragraph, so every drawing
		/// gets a different id starting at 1.
		/// </summary>
		private uint _drawingId = 1;
		/// <summary>
		/// Each bookmarked heading takes one id and uses it on both its BookmarkStart and
		/// BookmarkEnd, so the pair matches.
		/// </summary>
		private int _bookmarkId = 1;

		/// <summary>
		/// companyName may be null or empty; then the cover omits the customer lines and the header
		/// omits the " for ..." suffix.
		/// </summary>
		public ToWordDoc(SdDoc doc, ISdFile sdFile, string companyName)
		{
			_doc = doc;
			_sdFile = sdFile;
			_companyName = companyName;
		}

		public void Create(string filename)
		{
			// The package is closed when this using block ends, after each part has been saved
			// explicitly.
			using (WordprocessingDocument doc = WordprocessingDocument.Create(filename, WordprocessingDocumentType.Document))
			{
				MainDocumentPart mainPart = doc.AddMainDocumentPart();
				mainPart.Document = new WordDocument(new Body());

				Body body = mainPart.Document.Body;

				// Core parts wired up before we build content.
				AddSettings(mainPart);
				AddStyles(mainPart);
				AddNumbering(mainPart);

				// Build section properties up-front so the header/footer
				// parts are in place before body content is added.
				SectionProperties sectionProperties = BuildSectionProperties(mainPart);

				// Cover page + legal notice + TOC.
				AddTitlePage(mainPart, body);
				AddLegalNotice(body);
				AddTableOfContents(body);

				// The reader lives only for the element loop. The settings object carries it to
				// TextValue, so database-backed text must be resolved inside this block.
				using (IDbReader reader = _sdFile.DbFile.GetDbReader())
				{
					ToWordDocSettings settings = new ToWordDocSettings(mainPart, Display.All, _doc, _sdFile, reader);
					foreach (Element element in _doc.Items)
					{
						AppendElement(mainPart, body, element, settings);
					}
				}

				AddBackCover(mainPart, body);

				// Body-level section properties must be the body's last child, so they are
				// appended only after the back cover. They were built early only so the header and
				// footer parts exist.
				body.Append(sectionProperties);

				mainPart.Document.Save();
			}
		}

		// ------------------------- Part setup --------------------------

		private void AddSettings(MainDocumentPart mainPart)
		{
			// UpdateFieldsOnOpen is the only document setting written.
			DocumentSettingsPart settingsPart = mainPart.AddNewPart<DocumentSettingsPart>();
			settingsPart.Settings = new Settings(
				// Prompt Word to refresh fields when the user opens the document
				// (so PAGE numbers in the footer and the TOC render correctly).
				new UpdateFieldsOnOpen { Val = true }
			);
			settingsPart.Settings.Save();
		}

		private void AddStyles(MainDocumentPart mainPart)
		{
			StyleDefinitionsPart stylesPart = mainPart.AddNewPart<StyleDefinitionsPart>();
			stylesPart.Styles = new Styles();

			// Heading 1: 16pt bold, 12pt space-before, 3pt after, bottom border.
			stylesPart.Styles.Append(HeadingStyle(HeadingStyle1, "heading 1", 0, "32", bold: true, italic: false, bottomBorder: true));
			stylesPart.Styles.Append(HeadingStyle(HeadingStyle2, "heading 2", 1, "28", bold: true, italic: false, bottomBorder: false));
			stylesPart.Styles.Append(HeadingStyle(HeadingStyle3, "heading 3", 2, "26", bold: false, italic: true, bottomBorder: false));

			// TOC Heading — the "Table of Contents" caption itself.
			stylesPart.Styles.Append(new Style(
				new StyleName { Val = "TOC Heading" },
				new BasedOn { Val = "Normal" },
				new StyleParagraphProperties(new OutlineLevel { Val = 9 }),
				new StyleRunProperties(new Bold(), new FontSize { Val = "32" })
			)
			{
				// Outline level 9 set above marks the caption as body text, which keeps "Table of
				// Contents" itself out of the TOC it introduces.
				Type = StyleValues.Paragraph,
				StyleId = TocHeadingStyle,
			});

			// Hyperlink character style.
			stylesPart.Styles.Append(new Style(
				new StyleName { Val = HyperlinkStyle },
				new StyleRunProperties(
					new Color { Val = "0563C1" },
					new Underline { Val = UnderlineValues.Single })
			)
			{
				// This is a character style, so runs pick it up through RunStyle in HyperlinkRun;
				// the blue colour and single underline come only from here.
				Type = StyleValues.Character,
				StyleId = HyperlinkStyle,
			});

			stylesPart.Styles.Save();
		}

		/// <summary>
		/// Heading paragraph style: optional bold/italic, size in half-points,
		/// keep-with-next, optional bottom border, 12 pt above + 3 pt below.
		/// All point values converted to twips (1 pt = 20 twips).
		/// </summary>
		private static Style HeadingStyle(string id, string name, int outline, string sizeHalfPts, bool bold, bool italic, bool bottomBorder)
		{
			StyleRunProperties runProps = new StyleRunProperties();
			if (bold) runProps.Append(new Bold());
			if (italic) runProps.Append(new Italic());
			runProps.Append(new FontSize { Val = sizeHalfPts });

			// KeepNext keeps a heading on the same page as the paragraph that follows it.
			StyleParagraphProperties paraProps = new StyleParagraphProperties(new KeepNext());
			if (bottomBorder)
			{
				// Border Size is in eighths of a point, so 6 gives a 0.75pt rule; Space sets a 1pt
				// gap between the text and the rule.
				paraProps.Append(new ParagraphBorders(
					new BottomBorder
					{
						Val = BorderValues.Single,
						Size = 6U,
						Space = 1U,
						Color = "auto"
					}));
			}
			paraProps.Append(new SpacingBetweenLines { Before = "240", After = "60" });
			// The outline level is 0-based, so Heading 1 passes 0.
			paraProps.Append(new OutlineLevel { Val = outline });

			return new Style(
				new StyleName { Val = name },
				new BasedOn { Val = "Normal" },
				// The paragraph after a heading falls back to Normal.
				new NextParagraphStyle { Val = "Normal" },
				paraProps,
				runProps)
			{
				Type = StyleValues.Paragraph,
				StyleId = id,
			};
		}

		private void AddNumbering(MainDocumentPart mainPart)
		{
			NumberingDefinitionsPart numPart = mainPart.AddNewPart<NumberingDefinitionsPart>();
			Numbering numbering = new Numbering();

			// Abstract num 0: decimal 1, 1.1, 1.1.1 for chapter headings.
			numbering.Append(new AbstractNum(
				Level(0, NumberFormatValues.Decimal, "%1",     360),
				Level(1, NumberFormatValues.Decimal, "%1.%2",  792),
				Level(2, NumberFormatValues.Decimal, "%1.%2.%3", 1224))
			{ AbstractNumberId = 0, MultiLevelType = new MultiLevelType { Val = MultiLevelValues.Multilevel } });

			// Abstract num 1: "Appendix A" — level 0 only.
			numbering.Append(new AbstractNum(
				Level(0, NumberFormatValues.UpperLetter, "Appendix %1", 720))
			{ AbstractNumberId = 1, MultiLevelType = new MultiLevelType { Val = MultiLevelValues.SingleLevel } });

			// Instances 1 and 2 point at abstract definitions 0 and 1; heading paragraphs refer
			// only to these instance ids.
			numbering.Append(new NumberingInstance(new AbstractNumId { Val = 0 }) { NumberID = ChapterNumId });
			numbering.Append(new NumberingInstance(new AbstractNumId { Val = 1 }) { NumberID = AppendixNumId });

			numPart.Numbering = numbering;
			numPart.Numbering.Save();
		}

		/// <summary>
		/// Every level starts at 1 and is left-justified. Left is the indent in twips, and the
		/// 360-twip hanging indent pulls the number back, e.g. level 1 with left 792 puts its
		/// number at 432 twips.
		/// </summary>
		private static Level Level(int ilvl, NumberFormatValues fmt, string text, int indent)
		{
			Level lvl = new Level(
				new StartNumberingValue { Val = 1 },
				new NumberingFormat { Val = fmt },
				new LevelText { Val = text },
				new LevelJustification { Val = LevelJustificationValues.Left },
				new PreviousParagraphProperties(new Indentation { Left = indent.ToString(), Hanging = "360" })
			);
			// LevelIndex is the ilvl that NumberingLevelReference in HeadingParagraph selects.
			lvl.LevelIndex = ilvl;
			return lvl;
		}

		private SectionProperties BuildSectionProperties(MainDocumentPart mainPart)
		{
			string headerText;
			if (!string.IsNullOrEmpty(_companyName))
			{
				headerText = CoverTitleLine1 + " — " + CoverTitleLine2 + " for " + _companyName;
			}
			else
			{
				headerText = CoverTitleLine1 + " — " + CoverTitleLine2;
			}

			// ---------- Header part ----------
			// Right-aligned report title.
			HeaderPart headerPart = mainPart.AddNewPart<HeaderPart>();
			headerPart.Header = new Header(
				new Paragraph(
					new ParagraphProperties(new Justification { Val = JustificationValues.Right }),
					new Run(
						new RunProperties(new Bold(), new FontSize { Val = "18" }),   // 9pt bold
						new WordText(headerText) { Space = SpaceProcessingModeValues.Preserve }
					)
				)
			);
			headerPart.Header.Save();

			// ---------- Footer part ----------
			// Copyright line, a tab, then a PAGE field.
			FooterPart footerPart = mainPart.AddNewPart<FooterPart>();
			footerPart.Footer = new Footer(
				new Paragraph(
					new Run(new WordText(string.Format("© {0} Minetia Inc.", DateTime.Now.Year)) { Space = SpaceProcessingModeValues.Preserve }),
					new Run(new TabChar()),
					new Run(new FieldChar { FieldCharType = FieldCharValues.Begin }),
					new Run(new FieldCode(" PAGE ") { Space = SpaceProcessingModeValues.Preserve }),
					new Run(new FieldChar { FieldCharType = FieldCharValues.Separate }),
					new Run(new WordText("1")),
					new Run(new FieldChar { FieldCharType = FieldCharValues.End })
				)
			);
			footerPart.Footer.Save();

			// 12240×15840 twips is an 8.5×11 in page, 1440-twip margins are 1 in, and the 720-twip
			// header and footer distances are 0.5 in. Only Default references are given, so with
			// TitlePage set the first page has no header or footer part at all.
			return new SectionProperties(
				new HeaderReference { Type = HeaderFooterValues.Default, Id = mainPart.GetIdOfPart(headerPart) },
				new FooterReference { Type = HeaderFooterValues.Default, Id = mainPart.GetIdOfPart(footerPart) },
				new PageSize { Width = (UInt32Value)12240U, Height = (UInt32Value)15840U },
				new PageMargin
				{
					Top = 1440, Bottom = 1440,
					Left = 1440U, Right = 1440U,
					Header = 720U, Footer = 720U, Gutter = 0U
				},
				// Different-first-page keeps the header and footer off the cover page.
				new TitlePage()
			);
		}

		// ------------------------- Title page -------------------------

		private void AddTitlePage(MainDocumentPart mainPart, Body body)
		{
			// The cover logo is 3.0 in wide. If BuildLogo returns null, the cover starts with the
			// title lines and the 120pt (2400-twip) top spacing is not applied.
			Drawing logo = BuildLogo(mainPart, 3.0);
			if (logo != null)
			{
				body.Append(new Paragraph(
					new ParagraphProperties(
						new SpacingBetweenLines { Before = "2400" },
						new Justification { Val = JustificationValues.Center }
					),
					new Run(logo)
				));
			}

			// The titles are 20pt bold. 1200 twips puts 60pt above the first line, and nothing
			// separates it from the second.
			body.Append(CenteredParagraph(CoverTitleLine1, "40", "1200"));
			body.Append(CenteredParagraph(CoverTitleLine2, "40", "0"));

			if (!string.IsNullOrEmpty(_companyName))
			{
				body.Append(CenteredParagraph("For Customer:", "28", "1200"));
				body.Append(CenteredParagraph(_companyName, "28", "0"));
			}

			// This break ends the cover; being the first page, it is the one that shows no header
			// or footer.
			body.Append(PageBreakParagraph());
		}

		// ------------------------- Legal notice -------------------------

		private void AddLegalNotice(Body body)
		{
			// This uses the Heading1 style without numbering properties, so it takes no chapter
			// number, but its outline level still lists it in the TOC.
			body.Append(UnnumberedHeading("Legal Notice"));

			body.Append(BodyParagraph(
				"Copyright © 2021 Minetia Inc. All rights reserved.  Alvovio, the " +
				"Alvovio Logo, and the Checkmark Logo are trademarks or registered " +
				"trademarks of Minetia Inc or its affiliates in the U.S. and other " +
				"countries. Other names may be trademarks of their respective owners."));

			body.Append(BodyParagraph(
				"The product described in this document is distributed under licenses " +
				"restricting its use, copying, distribution, and decompilation/reverse " +
				"engineering. No part of this document may be reproduced in any form " +
				"by any means without prior written authorization of Minetia Inc and " +
				"its licensors, if any."));

			body.Append(BodyParagraph(
				"THE DOCUMENTATION IS PROVIDED \"AS IS\" AND ALL EXPRESS OR IMPLIED " +
				"CONDITIONS, REPRESENTATIONS AND WARRANTIES, INCLUDING ANY IMPLIED " +
				"WARRANTY OF MERCHANTABILITY, FITNESS FOR A PARTICULAR PURPOSE OR NON-" +
				"INFRINGEMENT, ARE DISCLAIMED, EXCEPT TO THE EXTENT THAT SUCH " +
				"DISCLAIMERS ARE HELD TO BE LEGALLY INVALID.  MINETIA INC SHALL NOT BE " +
				"LIABLE FOR INCIDENTAL OR CONSEQUENTIAL DAMAGES IN CONNECTION WITH THE " +
				"FURNISHING, PERFORMANCE, OR USE OF THIS DOCUMENTATION.  THE " +
				"INFORMATION CONTAINED IN THIS DOCUMENTATION IS SUBJECT TO CHANGE " +
				"WITHOUT NOTICE."));

			// Each address line is its own paragraph, so the lines stack without manual breaks.
			body.Append(BodyParagraph("Minetia Inc"));
			body.Append(BodyParagraph("100 Example Way"));
			body.Append(BodyParagraph("Springfield, ST 00000"));
			body.Append(BodyParagraph("http://www.vendor.example"));

			body.Append(PageBreakParagraph());
		}

		// ------------------------- Table of Contents -------------------------

		private void AddTableOfContents(Body body)
		{
			// Heading
			body.Append(new Paragraph(
				new ParagraphProperties(new ParagraphStyleId { Val = TocHeadingStyle }),
				new Run(new WordText("Table of Contents"))
			));

			// The TOC itself is a Word field. Word populates it on open
			// (UpdateFieldsOnOpen is set in settings). The placeholder text
			// inside is what renders before the user presses F9.
			body.Append(new Paragraph(
				new Run(new FieldChar { FieldCharType = FieldCharValues.Begin }),
				new Run(new FieldCode(" TOC \\o \"1-3\" \\h \\z \\u ") { Space = SpaceProcessingModeValues.Preserve }),
				new Run(new FieldChar { FieldCharType = FieldCharValues.Separate }),
				new Run(new WordText("Right-click and choose \"Update Field\" to build the table of contents.")),
				new Run(new FieldChar { FieldCharType = FieldCharValues.End })
			));

			body.Append(PageBreakParagraph());
		}

		// ------------------------- Back cover -------------------------

		private void AddBackCover(MainDocumentPart mainPart, Body body)
		{
			// A page break, then a right-aligned logo followed by the short
			// copyright line.
			body.Append(PageBreakParagraph());

			// The back-cover logo is 2.75 in wide and embedded as a separate image part from the
			// cover's copy.
			Drawing logo = BuildLogo(mainPart, 2.75);
			if (logo != null)
			{
				body.Append(new Paragraph(
					new ParagraphProperties(
						new SpacingBetweenLines { Before = "2400" },
						new Justification { Val = JustificationValues.Right }
					),
					new Run(logo)
				));
			}

			// Unlike the cover text, this line uses plain body formatting; its year again comes
			// from the generation clock.
			body.Append(BodyParagraph(
				string.Format("Copyright © {0}, Minetia Inc. All rights reserved. This document may not be copied ", DateTime.Now.Year)
				+ "or further distributed, in whole or in part, without written permission from Minetia Inc."
			));
		}

		// ------------------------- Excerpt walker -------------------------

		private void AppendElement(MainDocumentPart mainPart, Body body, Element element, ToWordDocSettings settings)
		{
			// The first matching case wins, so case order matters if one model type derives from
			// another.
			switch (element)
			{
				case SectionTitle st:
					body.Append(HeadingParagraph(st));
					break;
				case Chart chart:
					// A chart with no points produces nothing and does not consume a drawing id.
					if (chart.Points.Count > 0)
						body.Append(ToWordDocChart.BuildChartParagraph(mainPart, chart, _drawingId++));
					break;
				case Table table:
					body.Append(BuildTable(mainPart, table, settings));
					// The empty paragraph separates this table from any following one, since Word
					// joins tables that have nothing between them.
					body.Append(new Paragraph());
					break;
				case Anchor anchor:
					body.Append(new Paragraph(BuildAnchorHyperlink(anchor)));
					break;
				case Url url:
					body.Append(new Paragraph(BuildUrlHyperlink(mainPart, url)));
					break;
				case DocStatus status:
					body.Append(BodyParagraph(status.Status.ToString()));
					break;
				case Text text:
					body.Append(BodyParagraph(TextValue(text, settings)));
					break;
				default:
					// Unknown element types fall back to their ToString text, and a null element
					// yields an empty paragraph.
					body.Append(BodyParagraph(element?.ToString() ?? ""));
					break;
			}
		}

		private Paragraph HeadingParagraph(SectionTitle st)
		{
			// Level 0 or below maps to Heading1, 1 maps to Heading2, and 2 or higher maps to
			// Heading3.
			string styleId = st.Level <= 0 ? HeadingStyle1 : (st.Level == 1 ? HeadingStyle2 : HeadingStyle3);
			ParagraphProperties paraProps = new ParagraphProperties(
				new ParagraphStyleId { Val = styleId }
			);

			// Appendix headings use the appendix list, which only defines level 0.
			if (!st.Unnumbered)
			{
				// Appendix headings always use level 0 of list 2, so successive ones read
				// "Appendix A", "Appendix B". Chapter headings use their level in list 1, with
				// negative levels clamped to 0; a level-1 heading after two chapters reads like
				// "2.1".
				int listId = st.IsAppendix ? AppendixNumId : ChapterNumId;
				int level = st.IsAppendix ? 0 : Math.Max(0, st.Level);
				paraProps.Append(new NumberingProperties(
					new NumberingLevelReference { Val = level },
					new NumberingId { Val = listId }
				));
			}

			Paragraph p = new Paragraph(paraProps);

			// Wrap heading content in a bookmark so anchor hyperlinks can target it.
			if (!string.IsNullOrEmpty(st.BookmarkName))
			{
				// The bookmark name must match an Anchor's AnchorName for BuildAnchorHyperlink
				// links to land here.
				int id = _bookmarkId++;
				p.Append(
					new BookmarkStart { Name = st.BookmarkName, Id = id.ToString() },
					new Run(new WordText(st.Title ?? "") { Space = SpaceProcessingModeValues.Preserve }),
					new BookmarkEnd { Id = id.ToString() }
				);
			}
			else
			{
				p.Append(new Run(new WordText(st.Title ?? "") { Space = SpaceProcessingModeValues.Preserve }));
			}
			return p;
		}

		/// <summary>
		/// This has the Heading 1 look but no NumberingProperties, so it does not advance the
		/// chapter count.
		/// </summary>
		private Paragraph UnnumberedHeading(string title)
		{
			return new Paragraph(
				new ParagraphProperties(new ParagraphStyleId { Val = HeadingStyle1 }),
				new Run(new WordText(title) { Space = SpaceProcessingModeValues.Preserve })
			);
		}

		// ------------------------- Hyperlinks -------------------------

		private Hyperlink BuildUrlHyperlink(MainDocumentPart mainPart, Url url)
		{
			// The display text prefers RawText and falls back to the URI string when RawText is
			// null or empty.
			string display = string.IsNullOrEmpty(url.RawText) ? url.Uri : url.RawText;
			Hyperlink link;
			try
			{
				// new Uri throws for null or non-absolute strings. The catch then emits the styled
				// run without a relationship, so it looks like a link but has no target.
				HyperlinkRelationship rel = mainPart.AddHyperlinkRelationship(new Uri(url.Uri), true);
				link = new Hyperlink(HyperlinkRun(display)) { Id = rel.Id };
			}
			catch
			{
				link = new Hyperlink(HyperlinkRun(display));
			}
			return link;
		}

		private Hyperlink BuildAnchorHyperlink(Anchor anchor)
		{
			// Anchor names a bookmark written by HeadingParagraph. The display text falls back to
			// the anchor name only when RawText is null, not when it is empty.
			return new Hyperlink(HyperlinkRun(anchor.RawText ?? anchor.AnchorName))
			{
				Anchor = anchor.AnchorName
			};
		}

		private static Run HyperlinkRun(string text)
		{
			return new Run(
				new RunProperties(new RunStyle { Val = HyperlinkStyle }),
				new WordText(text ?? "") { Space = SpaceProcessingModeValues.Preserve });
		}

		// ------------------------- Tables -------------------------

		private WordTable BuildTable(MainDocumentPart mainPart, Table table, ToWordDocSettings settings)
		{
			// Grid columns carry no widths; Word sizes them from content.
			int columns = Math.Max(1, table.TableColumns.Count);

			// Border sizes are in eighths of a point, so 4 draws a half-point line on every outer
			// edge and between all cells.
			WordTable wordTable = new WordTable(
				new TableProperties(
					new TableStyle { Val = "TableGrid" },
					new TableWidth { Width = "0", Type = TableWidthUnitValues.Auto },
					new TableBorders(
						new TopBorder { Val = BorderValues.Single, Size = 4U },
						new LeftBorder { Val = BorderValues.Single, Size = 4U },
						new BottomBorder { Val = BorderValues.Single, Size = 4U },
						new RightBorder { Val = BorderValues.Single, Size = 4U },
						new InsideHorizontalBorder { Val = BorderValues.Single, Size = 4U },
						new InsideVerticalBorder { Val = BorderValues.Single, Size = 4U }
					)
				)
			);

			// There is one GridColumn per column, and at least one, so GridSpan values below are
			// never zero.
			TableGrid grid = new TableGrid();
			for (int c = 0; c < columns; c++)
				grid.Append(new GridColumn());
			wordTable.Append(grid);

			// Title row — spans entire width, green fill, centered.
			if (table.Title != null)
			{
				// The title goes through TextValue, so it can be resolved from the database like
				// body text.
				string title = TextValue(table.Title, settings);
				wordTable.Append(new WordTableRow(
					new TableCell(
						new TableCellProperties(
							new GridSpan { Val = columns },
							ShadeGreen()),
						CenteredCellParagraph(title, bold: true, italic: true))
				));
			}

			// Header row — one shaded cell per column, repeated on each page.
			if (table.TableColumns.Count > 0)
			{
				// TableHeader flags the row for Word to repeat at the top of each page the table
				// spans.
				WordTableRow headerRow = new WordTableRow(
					new TableRowProperties(new TableHeader())
				);
				foreach (TableColumn tc in table.TableColumns)
				{
					headerRow.Append(new TableCell(
						new TableCellProperties(ShadeGreen()),
						CenteredCellParagraph(tc.Caption ?? tc.ColumnName, bold: false, italic: false)
					));
				}
				wordTable.Append(headerRow);
			}

			// If no data, show "No data found" spanning all columns.
			if (table.TableRows.Count == 0)
			{
				// With no data rows the method returns here, so neither the row loop nor the
				// truncation note runs.
				wordTable.Append(new WordTableRow(
					new TableCell(
						new TableCellProperties(new GridSpan { Val = columns }),
						CenteredCellParagraph("No data found", bold: false, italic: true)
					)
				));
				return wordTable;
			}

			int emitted = 0;
			foreach (TableRow trow in table.TableRows)
			{
				// The loop stops once MaxTableRows data rows have been written; the remaining rows
				// are counted only in the note below.
				if (emitted >= MaxTableRows) break;
				WordTableRow row = new WordTableRow();
				foreach (Element item in trow.Items)
				{
					// Each row gets one cell per item, independent of the header's column count.
					row.Append(BuildCell(mainPart, item, settings));
				}
				wordTable.Append(row);
				emitted++;
			}

			if (table.TableRows.Count > MaxTableRows)
			{
				wordTable.Append(new WordTableRow(
					new TableCell(
						new TableCellProperties(new GridSpan { Val = columns }),
						CenteredCellParagraph(
							string.Format("Displaying {0} of {1} rows", MaxTableRows, table.TableRows.Count),
							bold: false, italic: true)
					)
				));
			}

			return wordTable;
		}

		private TableCell BuildCell(MainDocumentPart mainPart, Element item, ToWordDocSettings settings)
		{
			switch (item)
			{
				case Table nested:
					// A table cell must end with a paragraph, so a nested table is followed by an
					// empty one. Nested tables get the same title, header and row limit through
					// BuildTable.
					return new TableCell(BuildTable(mainPart, nested, settings), new Paragraph());
				case Anchor anchor:
					return new TableCell(new Paragraph(BuildAnchorHyperlink(anchor)));
				case Url url:
					return new TableCell(new Paragraph(BuildUrlHyperlink(mainPart, url)));
				case DocStatus status:
					return new TableCell(CellParagraph(status.Status.ToString()));
				case Text text:
					return new TableCell(CellParagraph(TextValue(text, settings)));
				default:
					return new TableCell(CellParagraph(item?.ToString() ?? ""));
			}
		}

		private static Shading ShadeGreen()
		{
			// A fresh Shading is built per call because an Open XML element can belong to only one
			// parent.
			return new Shading
			{
				Val = ShadingPatternValues.Clear,
				Color = "auto",
				Fill = HeaderGreen
			};
		}

		// ------------------------- Logo + image parts -------------------------
		//
		// The logo is read from an embedded resource; each call adds its own
		// image part and returns an inline drawing, or null if the resource
		// is missing or cannot be embedded.

		private Drawing BuildLogo(MainDocumentPart mainPart, double widthInches)
		{
			try
			{
				using (Stream s = typeof(ToWordDoc).GetTypeInfo().Assembly
					.GetManifestResourceStream("Diag.Document.WordDoc.Alvovio600x246Black.png"))
				{
					// A missing resource returns null before any image part is added.
					if (s == null) return null;
					ImagePart imagePart = mainPart.AddImagePart(ImagePartType.Png);
					imagePart.FeedData(s);

					string relId = mainPart.GetIdOfPart(imagePart);
					// There are 914400 EMU per inch, and the height keeps a 600:246 ratio; 3.0 in
					// gives cx 2,743,200 and cy 1,124,712.
					long cx = (long)(widthInches * 914400);
					long cy = (long)(cx * 246D / 600D);
					// The drawing counter is shared with charts, so logo ids and chart ids never
					// coincide.
					uint id = _drawingId++;

					return new Drawing(
						new DW.Inline(
							new DW.Extent { Cx = cx, Cy = cy },
							new DW.EffectExtent { LeftEdge = 0, TopEdge = 0, RightEdge = 0, BottomEdge = 0 },
							new DW.DocProperties { Id = id, Name = "Logo " + id.ToString() },
							new DW.NonVisualGraphicFrameDrawingProperties(
								new A.GraphicFrameLocks { NoChangeAspect = true }
							),
							new A.Graphic(
								new A.GraphicData(
									new PIC.Picture(
										new PIC.NonVisualPictureProperties(
											new PIC.NonVisualDrawingProperties { Id = 0U, Name = "logo.png" },
											new PIC.NonVisualPictureDrawingProperties()),
										new PIC.BlipFill(
											new A.Blip { Embed = relId },
											new A.Stretch(new A.FillRectangle())),
										new PIC.ShapeProperties(
											new A.Transform2D(
												new A.Offset { X = 0, Y = 0 },
												new A.Extents { Cx = cx, Cy = cy }),
											new A.PresetGeometry(new A.AdjustValueList()) { Preset = A.ShapeTypeValues.Rectangle })
									)
								)
								{ Uri = "http://schemas.openxmlformats.org/drawingml/2006/picture" }
							)
						)
						{
							// Zero wrap distances keep the inline logo flush with the surrounding
							// text.
							DistanceFromTop = 0U,
							DistanceFromBottom = 0U,
							DistanceFromLeft = 0U,
							DistanceFromRight = 0U
						}
					);
				}
			}
			catch
			{
				// Any failure while reading or embedding yields null, and callers then skip the
				// logo paragraph.
				return null;
			}
		}

		// ------------------------- Content helpers -------------------------

		private string TextValue(Text text, ToWordDocSettings settings)
		{
			try
			{
				// The value from GetValue is rendered with ToString, and a null result becomes
				// empty. Any exception falls back to the element's own ToString.
				return text.GetValue(settings.SdFile, settings.DbReader)?.ToString() ?? "";
			}
			catch
			{
				return text.ToString() ?? "";
			}
		}

		private static Paragraph BodyParagraph(string text)
		{
			// This is a run with no properties, so it takes the document defaults; Preserve keeps
			// leading and trailing spaces.
			return new Paragraph(
				new Run(new WordText(text ?? "") { Space = SpaceProcessingModeValues.Preserve })
			);
		}

		/// <summary>
		/// Cell paragraph at 10pt so table content stays compact next to
		/// the surrounding body text.
		/// </summary>
		private static Paragraph CellParagraph(string text)
		{
			return new Paragraph(
				new Run(
					new RunProperties(new FontSize { Val = "20" }),  // 10pt
					new WordText(text ?? "") { Space = SpaceProcessingModeValues.Preserve }));
		}

		/// <summary>
		/// Center-aligned 10pt cell paragraph with optional bold/italic. Used for
		/// the title row, header labels and table status rows.
		/// </summary>
		private static Paragraph CenteredCellParagraph(string text, bool bold, bool italic)
		{
			// Bold and italic are appended before the size, following the element order the
			// run-properties schema expects.
			RunProperties runProps = new RunProperties();
			if (bold) runProps.Append(new Bold());
			if (italic) runProps.Append(new Italic());
			runProps.Append(new FontSize { Val = "20" });

			return new Paragraph(
				new ParagraphProperties(new Justification { Val = JustificationValues.Center }),
				new Run(runProps,
					new WordText(text ?? "") { Space = SpaceProcessingModeValues.Preserve }));
		}

		/// <summary>
		/// The text is always bold. sizeHalfPts is in half-points and before is in twips, so "28"
		/// and "1200" give 14pt text with 60pt above.
		/// </summary>
		private static Paragraph CenteredParagraph(string text, string sizeHalfPts, string before)
		{
			return new Paragraph(
				new ParagraphProperties(
					new SpacingBetweenLines { Before = before },
					new Justification { Val = JustificationValues.Center }
				),
				new Run(
					new RunProperties(
						new Bold(),
						new FontSize { Val = sizeHalfPts }
					),
					new WordText(text ?? "") { Space = SpaceProcessingModeValues.Preserve }
				)
			);
		}

		private static Paragraph PageBreakParagraph()
		{
			// The break sits in its own otherwise empty paragraph, so the next paragraph appended
			// starts the new page.
			return new Paragraph(new Run(new Break { Type = BreakValues.Page }));
		}
	}
}
