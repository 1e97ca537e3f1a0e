// Stand-in for the AvalonEdit package (not served here): maps the AvalonEdit XAML namespace
// the views use onto the ICSharpCode.AvalonEdit namespace of this assembly.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://icsharpcode.net/sharpdevelop/avalonedit", "ICSharpCode.AvalonEdit")]
[assembly: XmlnsPrefix("http://icsharpcode.net/sharpdevelop/avalonedit", "avalonedit")]
