/*
 * Adds platform-specific label behaviour to the shared label control. When a label is attached, an
 * underline decoration is applied to the native text view through its paint flags. After each
 * layout pass, the native line count is pushed back to the shared control through SetLineCount.
 * Both steps assume the element is a BaseLabel, and any exception is logged rather than rethrown.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Text;
using BelreNo.Controls;
using BelreNo.Controls.Bases;
using BelreNo.Utils.Helpers;
using Java.Interop;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AppColor = Android.Graphics.Color;
using AppPaint = Android.Graphics.Paint;
using AppTypeface = Android.Graphics.Typeface;

namespace BelreNo.Droid.Controls
{
	public class LabelSettings : LabelRenderer
	{
		public LabelSettings(Context context) : base(context)
		{
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);

            try
			{
				// Only a newly attached element is styled; detaching (NewElement null) leaves the
				// native view untouched.
				if (e.NewElement != null)
				{
					var lbl = this.Element as BaseLabel;

					if (lbl.TextDecorations == TextDecorations.Underline)
					{
						AppPaint paint = new AppPaint();
						paint.Color = Constant.COLOR_ORANGE_THEME.ToAndroid();
						paint.Flags = Android.Graphics.PaintFlags.UnderlineText;
						// OR-ing keeps any paint flags already set on the native view; the local
						// paint only carries the underline flag to add.
						this.Control.PaintFlags |= paint.Flags;
					}
				}
			}
			catch (Exception ex)
			{
				MessageHelper.Console(ex);
			}
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
		{
			try
			{
                // Base layout must run first so the native view has wrapped its text and LineCount
                // reflects the current width.
                base.OnLayout(changed, l, t, r, b);
				var baseLbl = Element as BaseLabel;
				// LineCount is 0 before text is laid out, so zero is never reported back; a
				// non-BaseLabel element is skipped.
				if (baseLbl != null && Control.LineCount > 0)
				{
					baseLbl.SetLineCount(Control.LineCount);
				}
			}
			catch (Exception ex)
			{
				MessageHelper.Console(ex);
			}
        }
    }
}
