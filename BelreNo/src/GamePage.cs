/*
 * Product page for the Game category, giving the base page its category and setting the menu icon
 * and title.
 */
using Xamarin.Forms;

namespace BelreNo
{
    public class GamePage : ProductContentPage
    {
        public GamePage() : base(ProductCategoryEnum.Game)
        {
            Icon = "ic_menu_game.png";
            Title = "Apps & Games";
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
