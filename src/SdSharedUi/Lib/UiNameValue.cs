/*
 * Name and value pair for display in WPF lists, with reactive properties so bound views update
 * when the name, value, color, weight or width change. A new pair starts black with normal weight,
 * and Width stays at default(GridLength).
 */
using System.Windows;
using System.Windows.Media;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Diag.Ui.Lib
{
    /// <summary>
    /// A different variation of Winforms ComboBoxList object.
    /// </summary>
    public class UiNameValue:ReactiveObject
    {
        [Reactive] public string Name { get; set; }
        [Reactive] public object Value { get; set; }
        [Reactive] public Brush Foreground { get; set; }
        [Reactive] public FontWeight FontWeight { get; set; }
        [Reactive] public GridLength Width { get; set; }

        public UiNameValue(string name, object value) 
        {
            Foreground = new SolidColorBrush(Colors.Black);
            FontWeight = FontWeights.Normal;
            Name = name;
            Value = value; 
        }
    }
}
