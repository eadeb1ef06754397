/*
 * Builds a white search bar frame that starts hidden: a TransparentEntryNoPadding with a "Search"
 * placeholder takes 8 of 10 width parts, and a "Cancel" label takes the rest. Both are public
 * fields, so other code can react to typing and taps and can toggle IsVisible. Init returns the
 * bar to its empty, hidden state.
 */
using System;
using Xamarin.Forms;

namespace BelreNo
{
    public class SearchNavigation : Frame
    {
        public TransparentEntryNoPadding search;
        public Label imgClose;

        public SearchNavigation()
        {
            try
            {
                VerticalOptions = LayoutOptions.CenterAndExpand;
                HorizontalOptions = LayoutOptions.CenterAndExpand;
                // On Android the bar is offset 60 units from the left; on other platforms it is
                // offset 10 from the top.
                Margin = Device.RuntimePlatform == Device.Android ? new Thickness(60, 0, 0, 0) : new Thickness(0, 10, 0, 0);
                Padding = new Thickness(0, 0, 0, 0);
                // The shadow is off only on Android when NativeHelper.OSVersion is below 20.
                HasShadow = Device.RuntimePlatform == Device.Android && App.NativeHelper.OSVersion < 20 ? false : true;
                OutlineColor = Color.White;
                BackgroundColor = Color.White;
                IsVisible = false;

                Grid grid = new Grid();
                grid.ColumnSpacing = 0;

                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = (new GridLength(8, GridUnitType.Star)) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = (new GridLength(2, GridUnitType.Star)) });

                search = new TransparentEntryNoPadding()
                {
                    Placeholder = "Search",
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    FontSize = 13
                };

                imgClose = new Label()
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    LineBreakMode = LineBreakMode.CharacterWrap,
                    Text = "Cancel"
                };

                grid.Children.Add(search, 0, 0);
                grid.Children.Add(imgClose, 1, 0);
                Content = grid;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Clears the typed query and hides the bar; relies on search having been created in the
        /// constructor.
        /// </summary>
        public void Init()
        {
            search.Text = ""; IsVisible = false;
        }
    }
}
