/*
 * Entries for the WPP logging type choice, each with an id, display text and a reactive IsVisible
 * flag. Create builds the Circular and New Files entries in that order, and the static helpers
 * toggle the New Files entry's visibility.
 */
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System.Collections.Generic;
using Splat;

namespace Diag.Collect.Win.Ui.Controls.Etw
{
    public class WppLoggingType : ReactiveObject
    {
        public int Id { get; set; }
        public string Text { get; set; }

        [Reactive] public bool IsVisible { get; set; }

        /// <summary>
        /// Leaves IsVisible false, unlike the two-argument constructor.
        /// </summary>
        public WppLoggingType()
        { }

        public WppLoggingType(int id, string text)
        {
            Id = id;
            Text = text;
            IsVisible = true;
        }

        public static List<WppLoggingType> Create()
        {
            return new List<WppLoggingType>() { new WppLoggingType(0, "Circular"), new WppLoggingType(1, "New Files") };
        }

        /// <summary>
        /// Assumes the list came from Create, where position 1 is New Files; a shorter list throws.
        /// </summary>
        public static void NewFilesVisible(List<WppLoggingType> items)
        {
            items[1].IsVisible = true;
        }

        public static void NewFilesInvisible(List<WppLoggingType> items)
        {
            items[1].IsVisible = false;
        }
    }
}
