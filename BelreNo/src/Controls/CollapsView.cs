/*
 * Section with a Title header over a list: tapping the header folds the list away or opens it
 * again, and the header's arrow (in ArrowColor) turns with it.
 */
using BelreNo.Controls.Bases;
using Xamarin.Forms;

namespace BelreNo.Controls
{
    public class CollapsView : StackLayout
    {
        public string Title
        {
            get => labelTitle.Text;
            set => labelTitle.Text = value;
        }

        public Color ArrowColor
        {
            get => imageArrow.IconColor;
            set => imageArrow.IconColor = value;
        }

        readonly Label labelTitle;
        readonly BaseImage imageArrow;

        public CollapsView(View content)
        {
            Spacing = 0;
            labelTitle = new Label { FontAttributes = FontAttributes.Bold, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalTextAlignment = TextAlignment.Center };
            imageArrow = new BaseImage { Source = "ic_arrow_down", WidthRequest = 15, HeightRequest = 15, Rotation = 180, InputTransparent = true };
            var layoutHeader = new StackLayout { Orientation = StackOrientation.Horizontal, Padding = new Thickness(15, 10), Children = { labelTitle, imageArrow } };
            var tapGesture = new TapGestureRecognizer();
            tapGesture.Tapped += (sender, e) =>
            {
                content.IsVisible = !content.IsVisible;
                imageArrow.Rotation = content.IsVisible ? 180 : 0;
            };
            layoutHeader.GestureRecognizers.Add(tapGesture);
            Children.Add(layoutHeader);
            Children.Add(content);
        }
    }
}
