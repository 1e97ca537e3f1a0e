/*
 * Declares the hook interfaces that document elements implement, run before serializing or
 * display, for listing columns, for executing, for getting a value and for adding themselves to a
 * load, together with the layout, font, output and status enums that a document uses. Each hook is
 * handed the ISdFile being processed; GetValue is also given an IDbReader to read data through.
 */
using System;
using System.Collections.Generic;

using Diag.Database.Models.DalreLin;

namespace Diag.Document
{
    public interface IBeforeSerialize
    {
        void BeforeSerialize(ISdFile sdFile);
    }
    
    public interface IBeforeDisplay
    {
        void BeforeDisplay(ISdFile sdFile);
    }

    public interface IDataSourceColumns
    {
        List<Column> Columns { get; }
    }

    public interface IExecute
    {
        /// <summary>
        /// CmdResult is named fully because no using directive brings in Diag.Script.
        /// </summary>
        Diag.Script.CmdResult Execute(ISdFile sdFile);
    }

    public interface IGetValue
    {
        object GetValue(ISdFile sdFile, Diag.Database.IDbReader dbReader);
    }

    public interface ILoad
    {
        /// <summary>
        /// The global:: prefix resolves Load from the root namespace, so a member or type named
        /// Load nearer in scope cannot shadow it.
        /// </summary>
        void AddTo(global::Diag.Document.Load load);
    }

    /// <summary>
    /// Alignment is a bit set: Centers joins the two center bits, 2 | 16 = 18.
    /// </summary>
    [Flags]
    public enum Alignment
    {
        None = 0,

        Top = 1 << 0,
        CenterVertical = 1 << 1,
        Bottom = 1 << 2,
        Left = 1 << 3,
        CenterHorizontal = 1 << 4,
        Right = 1 << 5,

        Centers = (CenterVertical | CenterHorizontal),
    }
    
    /// <summary>
    /// Display is a bit set of where content appears; a template's value is tested against a
    /// document's status bits.
    /// </summary>
    [Flags]
    public enum Display
    {
        // Template status
        All = ~0,
        NotDisplayed = 0,

        // Document status: NotDisplayed, ConfigurationReview, ProtectionOverview, BreakFix
        ConfigurationReview = 1 << 0,   // 1
        ProtectionOverview = 1 << 1,    // 2
        ConfigReviewAndProtectionOverview = ConfigurationReview | ProtectionOverview, // 3
        BreakFix = 1 << 2,  // 4

        Document = 1 << 3, // 8

        /// <summary>
        /// A product's info tab document (DbWriteCmd InfoTab).
        /// </summary>
        ProductInfoTab = 1 << 4, // 16

        /// <summary>
        /// Display options of the on-screen viewer: status values in tables shown as their
        /// break/fix text, and the condensed form of the info tabs. DisplayMax shows everything.
        /// </summary>
        StatusSymbols = 1 << 5, // 32
        Condensed = 1 << 6, // 64
        DisplayMax = All,
    }

    /// <summary>
    /// RightToLeft takes the value 1 through implicit numbering.
    /// </summary>
    public enum FlowDirection
    {
        LeftToRight = 0,
        RightToLeft,
    }

    public enum FontStretch
    {
        /// <summary>
        /// The numbering starts at 1, so default(FontStretch), which is 0, has no name.
        /// </summary>
        UltraCondensed = 1,
        ExtraCondensed,
        Condensed,
        SemiCondensed,
        Medium,
        SemiExpanded,
        Expanded,
        ExtraExpanded,
        UltraExpanded
    }
    
    [Flags]
    public enum FontStyle
    {
        /// <summary>
        /// Regular means no style bits; Bold | Italic is 3.
        /// </summary>
        Regular = 0,

        Bold = (1 << 0),
        Italic = (1 << 1),
        Underline = (1 << 2),
        Strikeout = (1 << 3),
    }
    
    public enum FontWeight
    {
        /// <summary>
        /// Weights lie on a scale from 100 to 950 where synonyms share a number, so ToString on 200
        /// may give either ExtraLight or UltraLight.
        /// </summary>
        Thin = 100,
        ExtraLight = 200,
        UltraLight = 200,
        Light = 300,
        Normal = 400,
        Regular = 400,
        Medium = 500,
        DemiBold = 600,
        SemiBold = 600,
        Bold = 700,
        ExtraBold = 800,
        UltraBold = 800,
        Black = 900,
        Heavy = 900,
        ExtraBlack = 950,
        UltraBlack = 950
    }

    public enum LineStackingStrategy
    {
        BlockLineHeight = 0,
        MaxHeight,
    }

    [Flags]
    public enum Output
    {
        /// <summary>
        /// All is 0xFFFF, the low sixteen bits, unlike Display.All, which is ~0.
        /// </summary>
        All = 0xFFFF,

        WordDocument = (1 << 0),
        FlowDocument = (1 << 1),
        /// <summary>
        /// The viewer's screen output, which is the FlowDocument.
        /// </summary>
        Screen = FlowDocument,
    }

    [Flags]
    public enum PageBreak
    {
        /// <summary>
        /// The combination is declared before its parts, but C# still resolves it to 1 | 2 = 3. No
        /// member is 0, so default(PageBreak) has no name.
        /// </summary>
        BeforeAndAfterSelf = (BeforeSelf | AfterSelf),
        BeforeSelf = (1 << 0),
        AfterSelf = (1 << 1),
    }

    /// <summary>
    /// Within the errors, the numbers rise with severity, from ErrorLow at 7 to ErrorHigh at 9, and
    /// the exception states follow at 10 and 11.
    /// </summary>
    public enum Status
    {
        HasNotRun = 0,
        Canceled = 1,
        Skipped = 2,
        NotApplicable = 3,
        Information = 4,
        Ok = 5,
        ErrorNoData = 6,
        ErrorLow = 7,
        ErrorMedium = 8,
        ErrorHigh = 9,
        ErrorExceptionNotReported = 10,
        ErrorExceptionReported = 11,
        /// <summary>
        /// Left out by a filter; the viewer shows nothing for it.
        /// </summary>
        Filtered = 12,
    }

    public enum Stretch
    {
        None = 0,
        Fill,
        Uniform,
        UniformToFill,
    }

    public enum TextAlignment
    {
        Left = 0,
        Right = 1,
        Center = 2,
        Justify = 3,
    }

    public enum WrapDirection
    {
        None = 0,
        Left,
        Right,
        Both,
    }
}
