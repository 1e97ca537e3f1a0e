/*
 * WPF binding subclasses that preset a value converter, so XAML can bind visibility without naming
 * a converter. BindToParentVM points its source at the nearest enclosing ItemsControl and prefixes
 * every path with "DataContext.", so an item template can bind to its list's view model.
 * BindVisibilityToParentVM combines that redirection with the visibility converter.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Diag.Ui.Lib
{
    #region Visibility

    public class BindVisibility : Binding
    {
        public BindVisibility() : base() { Converter = _Converter; }
        public BindVisibility(string path) : base(path) { Converter = _Converter; }
        /// <summary>
        /// Static, so every BindVisibility shares one converter instance.
        /// </summary>
        static VisibilityConverter _Converter = new VisibilityConverter();
    }
    public class BindReverseVisibility : Binding
    {
        public BindReverseVisibility() : base() { Converter = _Converter; }
        public BindReverseVisibility(string path) : base(path) { Converter = _Converter; }
        static ReverseVisibilityConverter _Converter = new ReverseVisibilityConverter();
    }

    public class BindToParentVM : Binding
    {
        private PropertyPath _Path;
        public BindToParentVM()
        {
            // Ancestor level 1 selects the nearest ItemsControl; Host can change the ancestor type
            // after construction.
            RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(ItemsControl), 1);
        }
        public BindToParentVM(string path) : base("DataContext." + path)
        {
            RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(ItemsControl), 1);
        }

        public new PropertyPath Path
        {
            get
            {
                return _Path;
            }
            set
            {
                _Path = value;
                // Hides the base Path so XAML can write "Name" and bind to "DataContext.Name" on
                // the ancestor; the getter returns the unprefixed path.
                base.Path = new PropertyPath("DataContext." + value.Path);
            }
        }

        public new System.Type Host { get => RelativeSource.AncestorType; set => RelativeSource.AncestorType = value; }

        static VisibilityConverter _Converter = new VisibilityConverter();
    }

    public class BindVisibilityToParentVM : BindToParentVM
    {
        public BindVisibilityToParentVM() : base() { Converter = _Converter; }
        public BindVisibilityToParentVM(string path) : base(path) { Converter = _Converter; }
        static VisibilityConverter _Converter = new VisibilityConverter();
    }


    #endregion Visibility

}
