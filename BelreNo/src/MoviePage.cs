/*
 * Product page for the Movie category, giving the base page its category and setting the menu icon
 * and title.
 */
using Xamarin.Forms;

namespace BelreNo
{
    public class MoviePage : ProductContentPage
    {
        public MoviePage() : base(ProductCategoryEnum.Movie)
        {
            Icon = "ic_menu_movie.png";
            Title = "Movie";
        }


        /// <summary>
        /// Returning true reports the press as handled, so Xamarin.Forms keeps this page shown.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true; // Back Button disabled
        }
    }
}
