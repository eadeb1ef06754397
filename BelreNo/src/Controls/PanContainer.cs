/*
 * Grid that reports the drags on it through PanUpdated, so a page can move a sheet with a handle.
 */
using System;
using Xamarin.Forms;

namespace BelreNo.Controls
{
    public class PanContainer : Grid
    {
        public event EventHandler<PanUpdatedEventArgs> PanUpdated;

        public PanContainer()
        {
            var panGesture = new PanGestureRecognizer();
            panGesture.PanUpdated += (sender, e) => PanUpdated?.Invoke(this, e);
            GestureRecognizers.Add(panGesture);
        }
    }
}
