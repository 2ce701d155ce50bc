/*
 * Event data that carries a highlighted item's index and text, both fixed when constructed and
 * read-only afterward.
 */
using System;

namespace AlreNor.Controls
{
    public class ItemHighlightedEventArgs : EventArgs
    {
        public ItemHighlightedEventArgs(int index, string text)
        {
            ItemIndex = index;
            ItemText = text;
        }
        public int ItemIndex { get; }
        public string ItemText { get; }
    }
}
