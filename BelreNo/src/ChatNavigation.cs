/*
 * Builds a chat screen's top bar as a shadowed frame holding one grid row: a back image, a bold
 * name label, and a horizontal pair of call and user icons. The constructor styles the frame, then
 * wraps the row built by SetItemGrid in an outer one-cell grid as its content. Tapping the back
 * image pops the current page from this view's Navigation stack, logging rather than rethrowing
 * any exception.
 */
using System;
using Xamarin.Forms;

namespace BelreNo
{
    public class ChatNavigation : Frame
    {

        public Label labelBar, labelCall, labelNameUser;
        public Frame badgeBar, badgeCall;
        public Image imgCall, imgBar, imgUser;
        public TapGestureRecognizer tapBar;

        /// <summary>
        /// The frame fills the width and is placed at the top with no margin, so the bar spans the
        /// page edge.
        /// </summary>
        public ChatNavigation()
        {

            HasShadow = true;
            OutlineColor = Color.Gray;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.StartAndExpand;
            Margin = 0;

            Grid root = new Grid();
            Grid itemGrid = SetItemGrid();
            root.Children.Add(itemGrid, 0, 0);

            this.Content = root;
        }


        /// <summary>
        /// Creates the views and stores several of them in the public fields, so callers can change
        /// the name text or the icons later. It places them in three columns of a single
        /// auto-height row.
        /// </summary>
        Grid SetItemGrid()
		{

            Grid grid = new Grid()
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                ColumnSpacing = 5
            };

            // The two outer columns size to their content while the star column takes the leftover
            // width, keeping the icons at the edges and giving the name the middle.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = (new GridLength(1, GridUnitType.Auto)) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = (new GridLength(6, GridUnitType.Star)) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = (new GridLength(3, GridUnitType.Auto)) });

            grid.RowDefinitions.Add(new RowDefinition { Height = (new GridLength(1, GridUnitType.Auto)) });

            imgBar = new Image() { Source = "ic_back", Aspect = Aspect.AspectFit };
            tapBar = new TapGestureRecognizer();
            tapBar.Tapped += (s, e)
                =>
            {
                try
                {
                    // The task is not awaited, so the catch sees only exceptions thrown
                    // synchronously by the call.
                    Navigation.PopAsync();
                }
                catch (Exception ex) { DebugHelper.WriteLine("ChatNavigation ChatNavigation() Navigation ===> " + ex.Message + "\n" + ex.StackTrace, true); }

            };

            imgBar.GestureRecognizers.Add(tapBar);

            labelNameUser = new Label() { Text = "", VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.StartAndExpand, TextColor = Constant.COLOR_TEXT_NORMAL, FontSize = 16, FontAttributes = FontAttributes.Bold };

            imgCall = new Image() { Source = "call", Aspect = Aspect.AspectFit, HeightRequest = 25 };
            imgUser = new Image() { Source = "user", Aspect = Aspect.AspectFit, HeightRequest = 28 };

            var gestureUser = new TapGestureRecognizer();
            gestureUser.Tapped += (s, e)
                =>
            {

            };

            imgUser.GestureRecognizers.Add(gestureUser);

            var stackIcon = new StackLayout() { Orientation = StackOrientation.Horizontal, Spacing = 15, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
            stackIcon.Children.Add(imgCall);
            stackIcon.Children.Add(imgUser);

            grid.Children.Add(imgBar, 0, 0);
            grid.Children.Add(labelNameUser, 1, 0);
            grid.Children.Add(stackIcon, 2, 0);


            return grid;
        }



    }
}
