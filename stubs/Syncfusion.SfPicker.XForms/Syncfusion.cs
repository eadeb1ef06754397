// Stands in for the Syncfusion namespaces the app names: SfPicker, SfNumericUpDown (the control and its ValueEventArgs),
// and Syncfusion.XForms.Buttons / Syncfusion.XForms.Picker, which are imported with nothing named from them.
using System;
using System.Collections;
using Xamarin.Forms;

namespace Syncfusion.SfPicker.XForms
{
    public class SfPicker : View
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfPicker));
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(SfPicker), -1, BindingMode.TwoWay);

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }
    }
}

namespace Syncfusion.SfNumericUpDown.XForms
{
    // Named only by the Android project's renderer for it.
    public class SfNumericUpDown : View
    {
    }

    public class ValueEventArgs : EventArgs
    {
        public object Value { get; set; }
    }
}

namespace Syncfusion.XForms.Buttons
{
    static class NamespaceKeeper { }
}

namespace Syncfusion.XForms.Picker
{
    static class NamespaceKeeper { }
}
