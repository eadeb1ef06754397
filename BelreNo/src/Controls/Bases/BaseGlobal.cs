/*
 * Names of the themed components an entry view builds its frame and its entry from, set on the
 * view in XAML (BaseGlobal.BaseFrameComponentName, BaseGlobal.BaseEntryComponentName).
 */
using Xamarin.Forms;

namespace BelreNo.Controls.Bases
{
    public static class BaseGlobal
    {
        public static readonly BindableProperty BaseFrameComponentNameProperty =
            BindableProperty.CreateAttached("BaseFrameComponentName", typeof(string), typeof(BaseGlobal), null);

        public static readonly BindableProperty BaseEntryComponentNameProperty =
            BindableProperty.CreateAttached("BaseEntryComponentName", typeof(string), typeof(BaseGlobal), null);

        public static string GetBaseFrameComponentName(BindableObject view) => (string)view.GetValue(BaseFrameComponentNameProperty);
        public static void SetBaseFrameComponentName(BindableObject view, string value) => view.SetValue(BaseFrameComponentNameProperty, value);
        public static string GetBaseEntryComponentName(BindableObject view) => (string)view.GetValue(BaseEntryComponentNameProperty);
        public static void SetBaseEntryComponentName(BindableObject view, string value) => view.SetValue(BaseEntryComponentNameProperty, value);
    }
}
