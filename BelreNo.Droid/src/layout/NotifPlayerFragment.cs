/*
 * Fragment that only defers to the base Fragment for creation and view inflation. Base
 * OnCreateView returns null, so this fragment supplies no view.
 */
using Android.OS;
using Android.Views;
using Android.App;
using Android.Content.Res;
using Android.Views.InputMethods;

namespace BelreNo.Droid.layout
{
    public class NotifPlayerFragment : Android.App.Fragment
    {
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return base.OnCreateView(inflater, container, savedInstanceState);
        }
    }
}
