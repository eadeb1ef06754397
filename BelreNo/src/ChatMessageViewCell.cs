/*
 * Draws one chat message as a list cell: a grid with the display date above a coloured bubble
 * holding the text. The constructor builds the empty grid. Each time the binding context changes
 * to a MessageViewModel, a column, two rows and both children are added. The layout is
 * right-aligned with a dark bubble when IsMe is true and left-aligned with a light bubble
 * otherwise. Any other binding context, including null, leaves the grid untouched, and exceptions
 * in every step are caught and ignored.
 */
using System;
using BelreNo.Localization;
using Xamarin.Forms;

namespace BelreNo
{
    public class ChatMessageViewCell : ViewCell
    {
        /// <summary>
        /// Layout root assigned to View; both Add methods append rows, a column and children to it
        /// rather than replacing them.
        /// </summary>
        Grid grid;
        /// <summary>
        /// Message currently bound, set in OnBindingContextChanged and read by both Add methods,
        /// which assume it is non-null.
        /// </summary>
        MessageViewModel messageViewModel;

        public ChatMessageViewCell()
        {
            try
            {
                grid = new Grid();
                grid.Padding = 10;
                grid.RowDefinitions = new RowDefinitionCollection();
                grid.ColumnDefinitions = new ColumnDefinitionCollection();

                View = grid;
            }
            catch (Exception)
            {

            }
        }

        protected override void OnBindingContextChanged()
        {
            try
            {
                base.OnBindingContextChanged();

                // The as-cast yields null for any type other than MessageViewModel, so such
                // contexts draw nothing.
                messageViewModel = BindingContext as MessageViewModel;

                if (messageViewModel != null)
                {
                    if (messageViewModel.IsMe)
                    {
                        AddMyChat();
                    }
                    else
                    {
                        AddOtherChat();
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// เก็บค่าของ Chat ตนเอง
        /// </summary>
        private void AddMyChat()
        {
            try
            {
                // Pushes the whole grid to the right edge, matching the bubble's End alignment for
                // the user's own messages.
                grid.HorizontalOptions = LayoutOptions.End;
                grid.ColumnDefinitions.Add(new ColumnDefinition());
                // Row 0 sizes to the date label; row 1 is star-sized and takes the remaining
                // height for the bubble.
                grid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Star });

                var myChatContainer = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.End, BackgroundColor = Color.FromHex("#333333"), Padding = 10 };
                myChatContainer.Children.Add(new Label
                {
                    Text = messageViewModel.Text,
                    LineBreakMode = LineBreakMode.WordWrap,
                    TextColor = Constant.COLOR_TEXT_LIGHT,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    HorizontalTextAlignment = TextAlignment.End
                });

                // This method is called only when IsMe is true, so both column expressions below
                // evaluate to 0.
                grid.Children.Add(new Label
                {
                    Text = messageViewModel.DisplayDate,
                    HorizontalOptions = LayoutOptions.End,
                    TextColor = Constant.COLOR_TEXT_LIGHT_DARK,
                    HorizontalTextAlignment = TextAlignment.End

                }, messageViewModel.IsMe ? 0 : 1, 0);
                grid.Children.Add(myChatContainer, messageViewModel.IsMe ? 0 : 1, 1);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// เก็บค่าของ Chat ข้อความจากเจ้าหน้าที่
        /// </summary>
        private void AddOtherChat()
        {
            try
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition());
                grid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Star });

                var myChatContainer = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Start, BackgroundColor = Color.FromHex("#CCCCCC"), Padding = 10 };
                myChatContainer.Children.Add(new Label
                {
                    Text = messageViewModel.Text,
                    TextColor = messageViewModel.IsMe ? Constant.COLOR_TEXT_LIGHT : Constant.COLOR_TEXT_DARK,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start
                });
                // This method is reached only when IsMe is false, so the date label and bubble are
                // placed with column index 1, and the text colour above resolves to
                // COLOR_TEXT_DARK.
                grid.Children.Add(new Label
                {
                    Text = messageViewModel.DisplayDate,
                    LineBreakMode = LineBreakMode.WordWrap,
                    TextColor = Constant.COLOR_TEXT_LIGHT_DARK,
                    HorizontalTextAlignment = TextAlignment.Start
                }, messageViewModel.IsMe ? 0 : 1, 0);
                grid.Children.Add(myChatContainer, messageViewModel.IsMe ? 0 : 1, 1);
            }
            catch (Exception)
            {

            }
        }

    }
}
