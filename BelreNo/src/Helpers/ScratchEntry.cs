/*
 * Extends Entry with a settable border flag and a backspace event that fires when
 * OnBackspacePressed is called.
 */
using System;
using Xamarin.Forms;

namespace BelreNo.Helpers
{
    public class ScratchEntry : Entry
    {
        public event BackspaceEventHandler OnBackspace;

        public bool HasBorder { get; set; }

        public void OnBackspacePressed()
        {
            // Handlers always receive null sender and null args, so they must not read either.
            if (OnBackspace != null)
                OnBackspace(null, null);
        }

       public delegate void BackspaceEventHandler(object sender, EventArgs e);

    }
}
