/*
 * Product page for the Music category, giving the base page its category and setting the menu icon
 * and title.
 */
using Xamarin.Forms;

namespace BelreNo
{
    public class MusicPage : ProductContentPage
    {
        public MusicPage() : base(ProductCategoryEnum.Music)
        {
            Icon = "ic_menu_music.png";
            Title = "Music";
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
