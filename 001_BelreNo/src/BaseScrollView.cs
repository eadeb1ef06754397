/*
 * A ScrollView whose indicator flags default to true and whose bounce flag defaults to false.
 */
using Xamarin.Forms;

namespace BelreNo
{
    public class BaseScrollView : ScrollView
    {
        public bool ShowVerticalScrollIndicator { get; set; } = true;
        public bool ShowHorizontalScrollIndicator { get; set; } = true;

        public bool UseBounces { get; set; }

    }
}
