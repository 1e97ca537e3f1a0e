/*
 * Plain data holder pairing a bookmark id with its display text.
 */
namespace Diag.Document
{
    public class Bookmark
    {
        public string Id { get; set; }
        public string Text { get; set; }

        public Bookmark()
        {
        }

        public Bookmark(string id, string text)
        {
            Id = id;
            Text = text;
        }
    }
}
