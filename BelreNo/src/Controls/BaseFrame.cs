/*
 * Frame subclass that adds a plain shadow radius, defaulting to 1, and a bindable component name
 * string.
 */
using Xamarin.Forms;

namespace BelreNo.Controls
{
    public class BaseFrame : Frame
    {
        public float ShadowRadius { get; set; } = 1f;

        /// <summary>
        /// Defaults to null. Because it is registered as a bindable property, ComponentName can be
        /// set through bindings and styles, which ShadowRadius, a plain property, cannot.
        /// </summary>
        public static readonly BindableProperty ComponentNameProperty = BindableProperty.Create(nameof(ComponentName), typeof(string), typeof(BaseFrame), null);

        public string ComponentName
        {
            get => (string)GetValue(ComponentNameProperty);
            set => SetValue(ComponentNameProperty, value);
        }
    }
}
