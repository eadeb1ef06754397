/*
 * Menu header of the revamp pages: tapping its additional image raises SubMenuClicked, and
 * SetIconAdditionalVisibility shows or hides that image.
 */
using System;

namespace BelreNo.Controls
{
    public class NewMenuHeader : MenuHeader
    {
        public event EventHandler SubMenuClicked;

        public NewMenuHeader()
        {
            imageAdditional.Clicked += (sender, e) => SubMenuClicked?.Invoke(this, EventArgs.Empty);
        }

        public void SetIconAdditionalVisibility(bool isVisible)
        {
            imageAdditional.IsVisible = isVisible;
        }
    }
}
