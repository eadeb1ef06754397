/*
 * Underlines Android label text through the native paint flags when a new label element is
 * attached.
 */
using System;
using Android.Graphics;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Label = Xamarin.Forms.Label;

namespace BelreNo.Droid
{
    public class UnderLineLableRenderer : LabelRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
            {
                // Lowercasing makes the match case-insensitive, so text containing "HAI" also
                // stays plain, as does null or empty text.
                if (!string.IsNullOrEmpty(e.NewElement.Text) && !e.NewElement.Text.ToLower().Contains("hai"))
                {
                    Control.PaintFlags |= PaintFlags.UnderlineText;
                }
            }
        }
    }
}
