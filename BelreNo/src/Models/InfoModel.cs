/*
 * Describes one info row for a Xamarin.Forms view: icon, title, value, an optional button and
 * arrow, and commands for tapping the row or its button.
 */
using Xamarin.Forms;

namespace BelreNo.Models
{
    public class InfoModel : BaseModel
    {
        /// <summary>
        /// Starts as true, so a row shows unless code sets it false; these auto-properties raise no
        /// change notice.
        /// </summary>
        public new bool IsVisible { get; set; } = true;
        public ImageSource Icon { get; set; }
        public string Title { get; set; }
        public string Value { get; set; }
        public string TextButton { get; set; }
        public bool UseButton { get; set; }
        public bool UseArrow { get; set; }
        public bool IsExpandedView { get; set; }
        public Command InfoCommand { get; set; }
        public Command ButtonCommand { get; set; }
    }
}
