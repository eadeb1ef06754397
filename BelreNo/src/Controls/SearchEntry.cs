/*
 * Entry of the search bars. With AutoFocus set, it takes the focus as soon as it is on a page.
 */
using Xamarin.Forms;

namespace BelreNo.Controls
{
    public class SearchEntry : Entry
    {
        bool autoFocus;
        public bool AutoFocus
        {
            get => autoFocus;
            set
            {
                autoFocus = value;
                if (value && Parent != null) Focus();
            }
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
            if (AutoFocus && Parent != null) Focus();
        }
    }
}
