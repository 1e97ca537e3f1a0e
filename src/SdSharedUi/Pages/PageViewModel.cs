/*
 * Base for each page: it carries the page's Id, title, visibility, selection state, layout side
 * and user data, and routes clicks to the page service.
 */
using System.Windows;
using System.Windows.Controls;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Diag.Ui.Pages
{
    public abstract class PageViewModel : RoutableViewModel
    {
        protected PageViewModel(UserData userData)
        {
            UserData = userData;
            IsVisible = true;
        }

        public abstract SdFileType ForSdFileType { get; }

        public string Id { get; set; }
        public string Title { get; set; }
        [Reactive] public bool IsSelected { get; set; }
        [Reactive] public bool IsVisible { get; set; }
        public bool IsRightAligned { get; set; }
        /// <summary>
        /// DockSide and Alignment are computed on each read from IsRightAligned, which raises no
        /// change notification, so bindings see its value at the time they read it.
        /// </summary>
        public Dock DockSide => IsRightAligned ? Dock.Right : Dock.Left;
        public HorizontalAlignment Alignment => IsRightAligned ? HorizontalAlignment.Right : HorizontalAlignment.Left;
        [Reactive] public UserData UserData { get; set; }

        public void Clicked()
        {
            PageService.Current.MoveTo(this);
        }
    }
}
