/*
 * Label renderer that puts the native text view into single-line mode after the base renderer has
 * created it; a null Control is skipped and exceptions are logged.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using BelreNo.Droid;
using BelreNo.Utils.Helpers;

namespace BelreNo.Droid
{
    public class SingleLineLabelRenderer : LabelRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            try
            {
                base.OnElementChanged(e);
                Control?.SetSingleLine(true);
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("SingleLineLabelRenderer OnElementChanged() ===> " + ex.Message + "\n" + ex.StackTrace, true);
                return;
            }
        }
    }
}
