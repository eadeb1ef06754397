/*
 * Builds a content view with a single title label whose text color falls back to the dark theme
 * color.
 */
using BelreNo;
using Xamarin.Forms;

namespace BelreNo
{
    public partial class ColumnHeader : ContentView
    {
        public ColumnHeader(string title, Color? textColor = null)
        {
            InitializeComponent();

            TitleLabel.Text = title;
            TitleLabel.TextColor = textColor ?? Constant.COLOR_TEXT_DARK;
        }
    }
}
