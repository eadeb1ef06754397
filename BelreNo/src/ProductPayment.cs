/*
 * Payment method option whose selection state drives which radio image name Source holds.
 */
using System.Runtime.CompilerServices;

namespace BelreNo
{
    public class ProductPayment : BaseModel
    {
        public string MethodCode { get; set; }
        public string MethodName { get; set; }
        public bool Rest { get; set; }

        public bool IsSelected
        {
            get { return isSelected; }
            // Selecting sets Source to "radio_on_button", deselecting sets "circumference".
            // Source's own setter also raises a change, so one assignment raises two
            // notifications.
            set { isSelected = value; Source = value ? "radio_on_button" : "circumference"; OnPropertyChanged(); }
        }

        public string Source {
            get
            {
                return _imgSource;
            }
            set
            {
                _imgSource = value;OnPropertyChanged();
            }
        }

        string _imgSource { get; set; }="circumference";

        bool isSelected { get; set; }

    }

}
