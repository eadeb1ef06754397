/*
 * Grid of radio items that copies each RadioButtonItem child's label and selection into a new
 * dictionary, or marks children selected when their label appears in a given array; other children
 * are skipped.
 */
using Xamarin.Forms;
using System.Collections.Generic;
using System.Linq;

namespace BelreNo.Controls
{

    public class RadioButtonGroup : Grid
    {


        public Dictionary<string, bool> RadioValues
        {
            get {
                var dict = new Dictionary<string, bool>();
                foreach (var child in Children) {
                    var radioButtonItem = child as RadioButtonItem;
                    if (radioButtonItem != null) {
                        // Dictionary.Add throws on a repeated or null label, so each item needs a
                        // distinct, non-null text.
                        dict.Add(radioButtonItem.TextRadioButton, radioButtonItem.IsSelectedRadioButton);
                    }
                }
                return dict;
            }
        }

        public void SetSelectedValues(string[] listValue)
        {
            if (listValue == null)
            {
                return;
            }

            foreach (var child in this.Children)
            {
                var radioButtonItem = child as RadioButtonItem;
                if (radioButtonItem != null && listValue.Any(x => x == radioButtonItem.TextRadioButton))
                {
                    // This only ever sets true, so items missing from the array keep their current
                    // state.
                    radioButtonItem.IsSelectedRadioButton = true;
                }
            }
        }
    }
}
