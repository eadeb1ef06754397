/*
 * Connects the activity's toolbar to product search. Init looks up the title, home icon and search
 * view in the current activity and subscribes to query submission, so it must run before the other
 * members, which use the fields it fills. SetMainCallPage switches between showing a title and
 * showing the home icon, on the UI thread. A submitted query either opens a new search page or
 * reruns the search on the search page already shown.
 */
using System;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Plugin.CurrentActivity;
using Xamarin.Forms;
using SearchView = Android.Support.V7.Widget.SearchView;

[assembly: Dependency(typeof(BelreNo.Droid.ToolbarHelper))]
namespace BelreNo.Droid
{
    public class ToolbarHelper : IProductSearchHelper
    {
        SearchView searchView;
        TextView titleView;
        AppCompatImageView homeIcon;
        public Action CancelAction { get; set; }

        public void Init()
        {
            // The current activity is set from the Forms context first, since every lookup below
            // goes through it.
            CrossCurrentActivity.Current.Activity = (Android.App.Activity)Forms.Context;

            titleView = CrossCurrentActivity.Current?.Activity?.FindViewById<TextView>(Resource.Id.textViewTitle);
            homeIcon = CrossCurrentActivity.Current?.Activity?.FindViewById<AppCompatImageView>(Resource.Id.img_left_toolbar);

            // The search view is set up only when the layout contains one. Otherwise searchView
            // stays null, ShowSearchButton returns early and GetSearchText returns null.
            if (CrossCurrentActivity.Current?.Activity?.FindViewById<SearchView>(Resource.Id.searchView) is SearchView)
            {
                searchView = CrossCurrentActivity.Current?.Activity?.FindViewById<SearchView>(Resource.Id.searchView);

                searchView.QueryTextSubmit += SearchView_QueryTextSubmit;
                searchView.SetPadding(0, 25, 0, 25);
                // Int32.MaxValue lifts the width cap so the view can span the toolbar.
                searchView.MaxWidth = Int32.MaxValue;
                searchView.SubmitButtonEnabled = false;
            }
        }

        public void ShowSearchButton(bool show)
        {
            if (searchView == null)
            {
                return;
            }

            if (show)
            {
                searchView.Visibility = ViewStates.Visible;
            }
            else
            {
                searchView.Visibility = ViewStates.Gone;
            }
        }

        public void SetMainCallPage(bool mode, string title = "")
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (mode)
                {
                    titleView.Text = title;
                    titleView.Visibility = ViewStates.Visible;
                    homeIcon.Visibility = ViewStates.Gone;
                }
                else
                {
                    titleView.Visibility = ViewStates.Gone;
                    homeIcon.Visibility = ViewStates.Visible;
                }
            });
        }

        public string GetSearchText()
        {
            return searchView?.Query;
        }

        private async void SearchView_QueryTextSubmit(object sender, SearchView.QueryTextSubmitEventArgs e)
        {
            // A query that is only whitespace or shorter than two characters, such as "a", is
            // ignored.
            if (string.IsNullOrWhiteSpace(searchView.Query) || searchView.Query.Length < 2)
            {
                return;
            }

            var root = App.Root.RootDetail;

            // From the main, banner or category page, a new search page is pushed. On a search
            // page the query runs in place, and on any other page nothing happens.
            if (root.CurrentPage is MainPage || root.CurrentPage is ProductBannerPage || root.CurrentPage is ProductCategoryPage)
            {
                await root.Navigation.PushAsync(new ProductSearchPage(GetSearchText()));
            }
            else if (root.CurrentPage is ProductSearchPage)
            {
                await (root.CurrentPage as ProductSearchPage).Search(e.Query);
            }

            e.Handled = true;

            (sender as SearchView).ClearFocus();
        }

        public void Init(object page, string seachtext = "")
        {
        }
    }
}
