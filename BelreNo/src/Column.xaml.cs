/*
 * Builds a content view showing one title label with a caller-chosen font size; the text color
 * defaults to the dark theme color.
 */
using BelreNo;
using Xamarin.Forms;

namespace BelreNo
{
    public partial class Column : ContentView
    {
        public Column(string title, Color? textColor = null, int fontSize = 12)
        {
            InitializeComponent();

            TitleLabel.Text = title;
            TitleLabel.FontSize = fontSize;

            TitleLabel.TextColor = textColor ?? Constant.COLOR_TEXT_DARK;
        }
    }
}
