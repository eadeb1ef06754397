/*
 * Small block of the home profile card: an icon (IconUrl), a Title and a Point value. Tapping it
 * raises PointClicked; SetValuePoin shows a new point value.
 */
using System;
using Xamarin.Forms;

namespace BelreNo.Controls
{
    public class HomeProfileSubView : StackLayout
    {
        string iconUrl;
        public string IconUrl
        {
            get => iconUrl;
            set
            {
                iconUrl = value;
                imageIcon.Source = value;
            }
        }

        public string Title
        {
            get => labelTitle.Text;
            set => labelTitle.Text = value;
        }

        public string Point
        {
            get => labelPoint.Text;
            set => labelPoint.Text = value;
        }

        public event EventHandler PointClicked;

        readonly Image imageIcon;
        readonly Label labelTitle;
        readonly Label labelPoint;

        public HomeProfileSubView()
        {
            Spacing = 0;
            imageIcon = new Image { WidthRequest = 20, HeightRequest = 20 };
            labelTitle = new Label { FontSize = 10 };
            labelPoint = new Label { FontAttributes = FontAttributes.Bold };
            Children.Add(new StackLayout { Orientation = StackOrientation.Horizontal, Children = { imageIcon, labelTitle } });
            Children.Add(labelPoint);

            var tapGesture = new TapGestureRecognizer();
            tapGesture.Tapped += (sender, e) => PointClicked?.Invoke(this, EventArgs.Empty);
            GestureRecognizers.Add(tapGesture);
        }

        public void SetValuePoin(string point)
        {
            Point = point;
        }
    }
}
