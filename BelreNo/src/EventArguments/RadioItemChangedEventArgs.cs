/*
 * Event data that pairs an item's text with whether that item is selected.
 */
using System;
namespace BelreNo.EventArguments
{
    public class RadioItemChangedEventArgs : EventArgs
    {
        public string TextItem;
        public bool IsSelected;
    }
}
