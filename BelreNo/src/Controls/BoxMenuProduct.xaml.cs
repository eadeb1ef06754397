/*
 * A tappable menu tile whose four bindable properties each copy their new value straight into a
 * control built by the markup. Icon goes to the icon image, Color tints both background images,
 * and Heading and Subheading go to the two labels. The constructor builds that markup first, then
 * attaches a touch effect whose command raises Clicked with this tile as sender. No state is kept
 * beyond the bindable values and the named child controls.
 */
using System;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BelreNo.Controls.Bases;

namespace BelreNo.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BoxMenuProduct : BaseFrame
    {
        public static readonly BindableProperty IconProperty = BindableProperty.Create(
            propertyName: "Icon",
            returnType: typeof(string),
            declaringType: typeof(BoxMenuProduct),
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var control = bindable as BoxMenuProduct;
                if (control == null) return;
                // Only a string source is applied; setting Icon to null matches no case, so the
                // icon already shown stays.
                switch (newValue)
                {
                    case string imageSource:
                        control.imageIcon.Source = imageSource;
                        break;
                }
            });

        /// <summary>
        /// The default value is never passed to propertyChanged, so both background images keep the
        /// tint set in the markup until Color is assigned.
        /// </summary>
        public static readonly BindableProperty ColorProperty = BindableProperty.Create(
            propertyName: "Color",
            returnType: typeof(Color),
            declaringType: typeof(BoxMenuProduct),
            defaultValue: default(Color),
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var control = bindable as BoxMenuProduct;
                if (control == null) return;
                switch (newValue)
                {
                    case Color color:
                        control.imageBackgroundTop.IconColor = color;
                        control.imageBackgroundRight.IconColor = color;
                        break;
                }
            });

        public static readonly BindableProperty HeadingProperty = BindableProperty.Create(
            propertyName: "Heading",
            returnType: typeof(string),
            declaringType: typeof(BoxMenuProduct),
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var control = bindable as BoxMenuProduct;
                if (control == null) return;
                // As with Icon, a null Heading leaves the old label text in place.
                switch (newValue)
                {
                    case string text:
                        control.labelHeading.Text = text;
                        break;
                }
            });

        public static readonly BindableProperty SubheadingProperty = BindableProperty.Create(
            propertyName: "Subheading",
            returnType: typeof(string),
            declaringType: typeof(BoxMenuProduct),
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var control = bindable as BoxMenuProduct;
                if (control == null) return;
                switch (newValue)
                {
                    case string text:
                        control.labelSubheading.Text = text;
                        break;
                }
            });

        /// <summary>
        /// Declared with new, so it hides an inherited Clicked; handlers attached through a
        /// base-typed reference are not raised by this tile.
        /// </summary>
        public new event EventHandler<ClickedEventArgs> Clicked;

        public string Icon
        {
            get => (string)GetValue(IconProperty);
            set => SetValue(IconProperty, value);
        }

        public Color Color
        {
            get => (Color)GetValue(ColorProperty);
            set => SetValue(ColorProperty, value);
        }

        public string Heading
        {
            get => (string)GetValue(HeadingProperty);
            set => SetValue(HeadingProperty, value);
        }

        public string Subheading
        {
            get => (string)GetValue(SubheadingProperty);
            set => SetValue(SubheadingProperty, value);
        }

        public BoxMenuProduct() : base()
        {
            // Must run before any property is set, since the change callbacks dereference the
            // named children it creates.
            InitializeComponent();

            Xamarin.CommunityToolkit.Effects.TouchEffect.SetCommand(this, new Command(ClickAction));
            // Scales the tile to 120 percent while it is hovered.
            Xamarin.CommunityToolkit.Effects.TouchEffect.SetHoveredScale(this, 1.2);
            Xamarin.CommunityToolkit.Effects.TouchEffect.SetNativeAnimation(this, true);

        }

        private void ClickAction(object obj)
        {
            // The command argument is ignored; every tap reports the primary button and passes
            // this tile as both sender and event parameter.
            Clicked?.Invoke(this, new ClickedEventArgs(ButtonsMask.Primary, this));
        }
    }
}
