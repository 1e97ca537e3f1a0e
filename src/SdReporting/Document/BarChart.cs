/*
 * Bar chart element that adds a title and a vertical or horizontal orientation.
 */
namespace Diag.Document
{
    public class BarChart : Chart
    {
        public enum OrientationType
        {
            Vertical,
            Horizontal,
        }

        public Text Title { get; set; }
        public OrientationType Orientation { get; set; }
    }
}
