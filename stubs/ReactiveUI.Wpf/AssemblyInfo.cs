// Stand-in for the ReactiveUI.Wpf package (not served here): maps the "http://reactiveui.net"
// XAML namespace the views use onto the ReactiveUI namespace of this assembly.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://reactiveui.net", "ReactiveUI")]
[assembly: XmlnsPrefix("http://reactiveui.net", "rxui")]
