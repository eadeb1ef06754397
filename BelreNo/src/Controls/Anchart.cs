/*
 * Renders a chart inside a web view by rebuilding its HTML whenever DataSource changes. The change
 * callback passes SourceString, the new data and the control's current Height to
 * AnChartHelper.JsonToHtml, then wraps the result in an HtmlWebViewSource. SourceString has no
 * callback of its own, so setting it alone never redraws; it must be set before DataSource to be
 * used.
 */
using Xamarin.Forms;
using BelreNo.Helpers;
using Newtonsoft.Json;

namespace BelreNo.Controls
{
    public class Anchart : CustomWebView
    {
        #region BindableProperty
        public static readonly BindableProperty DataSourceProperty = BindableProperty.Create(
                               propertyName: "DataSource",
                               returnType: typeof(object),
                               declaringType: typeof(Anchart), propertyChanged: (bindable, oldValue, newValue) =>
                               {
                                   var control = (Anchart)bindable;

                                   // Height is read at the moment of the change, so data assigned
                                   // before layout is rendered with whatever Height the control
                                   // has then.
                                   control.Source = new HtmlWebViewSource { Html = AnChartHelper.JsonToHtml(control.SourceString,control.DataSource, control.Height) };
                               });

        public static readonly BindableProperty SourceStringProperty = BindableProperty.Create(
                              propertyName: "SourceString",
                              returnType: typeof(string),
                              declaringType: typeof(Anchart));
        #endregion

        #region Property
        public object DataSource
        {
            get { return GetValue(DataSourceProperty); }
            set { SetValue(DataSourceProperty, value); }
        }


        public string SourceString
        {
            get { return (string)GetValue(SourceStringProperty); }
            set { SetValue(SourceStringProperty, value); }
        }
        #endregion

    }
}
