/*
 * Grid-based control that draws a rounded counter badge over the view given as its content. A XAML
 * child lands in Content, and that property's change handler adds the view to the grid beneath the
 * badge frame, in the same cell. Text, color and font properties route through UpdateFont, which
 * copies them to the label and hides the badge when Text is "0". BackgroundColor routes through
 * UpdateLayout to the frame.
 */
using BelreNo.Controls.Bases;
using Xamarin.CommunityToolkit.Markup;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace BelreNo.Controls
{
    [ContentProperty(nameof(Content))]
    public partial class BadgeView : Grid
    {

        public static readonly BindableProperty ContentProperty =
    BindableProperty.Create(nameof(Content), typeof(View), typeof(BadgeView), null, propertyChanged: (bindable, oldValue, newValue) =>
    {
        if (bindable is Grid parent)
        {
            if (oldValue is View oldChild)
                parent.Children.Remove(oldChild);
            if (newValue is View child)
            {
                // The new view joins the frame's row and column, and LowerChild moves it first in
                // draw order so the frame stays drawn above it.
                parent.Children.Add(child);
                parent.LowerChild(child);
            }
        }
    });

        public View Content
        {
            get { return (View)GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        /// <summary>
        /// This hides the inherited Grid BackgroundColor, so setting it through BadgeView colors
        /// only the badge frame and not the control's own area.
        /// </summary>
        public static BindableProperty BackgroundColorProperty = BindableProperty.Create(nameof(BackgroundColor), typeof(Color), typeof(BadgeView), Color.Default, propertyChanged: OnLayoutPropertyChanged);

        public Color BackgroundColor
        {
            get { return (Color)GetValue(BackgroundColorProperty); }
            set { SetValue(BackgroundColorProperty, value); }
        }

        public static BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(BadgeView), Color.Default, propertyChanged: OnFontChanged);

        public Color TextColor
        {
            get { return (Color)GetValue(TextColorProperty); }
            set { SetValue(TextColorProperty, value); }
        }

        /// <summary>
        /// Handlers run only on change, so the default "0" never triggers UpdateFont. Until a text
        /// or font property is set, the label shows the XAML's "1" and the badge stays visible.
        /// </summary>
        public static BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(BadgeView), "0", propertyChanged: OnFontChanged);

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public static BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(BadgeView), 10d, propertyChanged: OnFontChanged);

        /// <summary>
        /// The converter lets XAML give a named size such as Small as well as a number.
        /// </summary>
        [TypeConverter(typeof(FontSizeConverter))]
        public double FontSize
        {
            get { return (double)GetValue(FontSizeProperty); }
            set { SetValue(FontSizeProperty, value); }
        }

        public static BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(BadgeView), string.Empty, propertyChanged: OnFontChanged);

        public string FontFamily
        {
            get { return (string)GetValue(FontFamilyProperty); }
            set { SetValue(FontFamilyProperty, value); }
        }

        public static BindableProperty FontAttributesProperty = BindableProperty.Create(nameof(FontAttributes), typeof(FontAttributes), typeof(BadgeView), FontAttributes.None, propertyChanged: OnFontChanged);

        public FontAttributes FontAttributes
        {
            get { return (FontAttributes)GetValue(FontAttributesProperty); }
            set { SetValue(FontAttributesProperty, value); }
        }
        private static void OnLayoutPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as BadgeView)?.UpdateLayout();
        }

        private static void OnFontChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as BadgeView)?.UpdateFont();
        }

        public BadgeView()
        {
            // Creates layoutBadge and labelBadge, which UpdateLayout and UpdateFont dereference.
            InitializeComponent();
        }

        private void UpdateLayout()
        {
            layoutBadge.BackgroundColor = BackgroundColor;
        }

        private void UpdateFont()
        {
            labelBadge.Text = Text;
            labelBadge.TextColor = TextColor;
            labelBadge.FontAttributes = FontAttributes;
            labelBadge.FontFamily = FontFamily;
            labelBadge.FontSize = FontSize;
            // Only the exact string "0" hides the badge, so null, an empty string or "00" all
            // leave it shown, and the label text still updates while the badge is hidden.
            layoutBadge.IsVisible = Text != "0";
        }
    }
}
