/*
 * Applies a ContentLabel's line spacing and line limit to the native TextView, and reports the
 * label's rendered line count to the detail page as the label moves. Spacing and maximum lines are
 * set when an element is attached. Later MaxLine changes call SetMaxLines, which caps the number of
 * lines in the same way. Errors are logged through DebugHelper rather than
 * thrown.
 */
using System;
using System.ComponentModel;
using Android.Content;
using Android.Graphics;
using Android.Widget;
using Xamarin.Forms.Platform.Android;

namespace BelreNo
{
    public class ContentLabelRenderer : LabelRenderer
    {
        private int _lineCount;

        public ContentLabelRenderer(Context context) : base(context)
        {

        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Label> e)
        {
            try
            {
                base.OnElementChanged(e);

                // The cast assumes every element given to this renderer is a ContentLabel. Any
                // other Label makes it throw, and the catch logs the error.
                var textView = (ContentLabel)Element;
                Control?.SetLineSpacing(textView.LineSpacingAdd, textView.LineSpacingMultiplier);
                Control?.SetMaxLines(textView.MaxLine);
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("ContentLabelRendererOnElementChanged() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                base.OnElementPropertyChanged(sender, e);
                var view = (ContentLabel)sender;

                if (e.PropertyName.Equals("MaxLine"))
                {
                    Control?.SetMaxLines(view.MaxLine);
                }

                // use for get line count of content detail about page
                if (e.PropertyName == "Y" && App.DetailPage != null)
                {
                    App.DetailPage.AboutLineCount = Control.LineCount;
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("ContentLabelRendererOnElementPropertyChanged() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }

        private class TextHolder
        {
            public int LineCount { get; set; }
            public TextView Control { get; set; }
        }
    }
}
