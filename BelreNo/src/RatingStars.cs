/*
 * Row of five rating stars: after Rating is set, updateStarsDisplay fills the first Rating stars.
 */
using Xamarin.Forms;

namespace BelreNo
{
    public class RatingStars : StackLayout
    {
        public int Rating { get; set; }

        public RatingStars()
        {
            Orientation = StackOrientation.Horizontal;
            Spacing = 2;
            for (int i = 0; i < 5; i++)
            {
                Children.Add(new Image { Aspect = Aspect.AspectFit });
            }
            updateStarsDisplay();
        }

        public void updateStarsDisplay()
        {
            for (int i = 0; i < Children.Count; i++)
            {
                ((Image)Children[i]).Source = i < Rating ? "ic_star.png" : "ic_star_empty.png";
            }
        }
    }
}
