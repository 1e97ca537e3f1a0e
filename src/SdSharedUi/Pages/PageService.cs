/*
 * Holds the shared page list and keeps one page selected. A move clears IsSelected on the current
 * page, sets it on the target and remembers the page that was left.
 */
using System.Linq;
using DynamicData;

namespace Diag.Ui.Pages
{
    public class PageService
    {
        public static PageService Current { get; } = new PageService();

        public SourceList<PageViewModel> Pages { get; } = new SourceList<PageViewModel>();

        private PageViewModel _currentPageViewModel;
        private PageViewModel _previousPageViewModel;

        public PageService()
        {
        }

        /// <summary>
        /// Does nothing for null, when no page is selected yet, or when the target's Id equals the
        /// selected page's Id.
        /// </summary>
        public void MoveTo(PageViewModel pageViewModel)
        {
            if (pageViewModel == null) return;

            var currentSelectedPage = Current.Pages.Items.FirstOrDefault(p => p.IsSelected);
            if (currentSelectedPage == null || pageViewModel.Id == currentSelectedPage.Id)
            {
                return;
            }

            _previousPageViewModel = currentSelectedPage;
            _currentPageViewModel = pageViewModel;
            currentSelectedPage.IsSelected = false;
            pageViewModel.IsSelected = true;
        }

        /// <summary>
        /// After a move from A to B, this returns to A and records B, so repeated calls alternate
        /// between the two.
        /// </summary>
        public void MoveToPrevious()
        {
            if (_previousPageViewModel == null) return;
            MoveTo(_previousPageViewModel);
        }

        public void SetVisibleForSdFileType(SdFileType sdFileType)
        {
            // This is used to show/hide pages, based upon the type of data file
            foreach (var page in Current.Pages.Items)
            {
                // A page is visible only when every flag of its type is present; a page typed zero
                // is always visible.
                page.IsVisible = sdFileType.HasFlag(page.ForSdFileType);
            }

            // Then select the first page that is visible
            foreach (var page in Current.Pages.Items)
            {
                if (page.IsVisible)
                {
                    MoveTo(page);
                    return;
                }
            }
        }

        public T FindPageViewModel<T>(string id) where T : PageViewModel
        {
            // Returns null when no Id matches or the match is not a T; with duplicate Ids the
            // first one is returned.
            return Pages.Items.FirstOrDefault(p => p.Id == id) as T;
        }
    }
}
