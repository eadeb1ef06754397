/*
 * Builds the self-package page entirely in code: a three-column period selector, a quota grid of
 * five two-row groups, a totals panel and an action button, stacked in a scroll view below a
 * navigation bar. InitializeComponent creates each control, keeps it in a field, and hands each
 * quota group to AddQuotaRows, which styles the group and places it in the grid. The fields let
 * the rest of the partial class reach every control once the constructor has run.
 */
using Xamarin.Forms;

namespace BelreNo.MenuPage
{
    public partial class SelfPackageView : ContentPage
    {
        static readonly Color AccentColor = Color.FromHex("#FF6E00");
        static readonly Color PanelColor = Color.FromHex("#EBEBEB");
        static readonly Color CaptionColor = Color.FromHex("#424242");

        /// <summary>
        /// Each of these fields is assigned only in InitializeComponent, so they stay null until
        /// the constructor has called it.
        /// </summary>
        Label DailyButtonLabel, WeeklyButtonLabel, MonthlyButtonLabel;
        Frame DailyButton, WeeklyButton, MonthlyButton;
        Label VoiceOnNetLabel, VoiceOnNetTotalValue, VoiceOnNetTotalPrice, VoiceOffNetLabel, VoiceOffNetTotalValue, VoiceOffNetTotalPrice;
        Label SMSOnNetLabel, SMSOnNetTotalValue, SMSOnNetTotalPrice, SMSOffNetLabel, SMSOffNetTotalValue, SMSOffNetTotalPrice;
        Label DataLabel, DataTotalValue, DataTotalPrice;
        Slider VoiceOnNetSlider, VoiceOffNetSlider, SMSOnNetSlider, SMSOffNetSlider, DataSlider;
        Image VoiceOnNetMinusButton, VoiceOnNetPlusButton, VoiceOffNetMinusButton, VoiceOffNetPlusButton;
        Image SMSOnNetMinusButton, SMSOnNetPlusButton, SMSOffNetMinusButton, SMSOffNetPlusButton, DataMinusButton, DataPlusButton;
        Label TotalPriceLabel, TotalPriceValue, TotalPriceNoPackageLabel, TotalPriceNoPackageValue, ActionButtonLabel;
        StackLayout TotalPriceNoPackageLayout, ActionButton;
        /// <summary>
        /// Placed in row 0 of the root grid, the Auto-height row above the scrolling content.
        /// </summary>
        NavigationRenderer nav;

        #region INIT
        public SelfPackageView()
        {
            InitializeComponent();
        }
        #endregion

        #region LAYOUT
        /// <summary>
        /// The quota groups start at rows 0, 2, 4, 6 and 8, so the five groups fill exactly the ten
        /// Auto rows defined for the quota grid. Daily starts in AccentColor and the others in
        /// PanelColor, so the first period shows as selected. In the root grid, contentGrid is
        /// added before nav but sits in the Star row 1 because of its attached row.
        /// </summary>
        private void InitializeComponent()
        {
            // period selector
            var periodGrid = new Grid { Padding = new Thickness(25), ColumnSpacing = 10 };
            periodGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            periodGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            periodGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            DailyButtonLabel = CreatePeriodLabel("1");
            DailyButton = CreatePeriodButton(DailyButtonLabel, AccentColor, 0);
            periodGrid.Children.Add(DailyButton);

            WeeklyButtonLabel = CreatePeriodLabel("2");
            WeeklyButton = CreatePeriodButton(WeeklyButtonLabel, PanelColor, 1);
            periodGrid.Children.Add(WeeklyButton);

            MonthlyButtonLabel = CreatePeriodLabel("3");
            MonthlyButton = CreatePeriodButton(MonthlyButtonLabel, PanelColor, 2);
            periodGrid.Children.Add(MonthlyButton);

            // quota rows
            var quotaGrid = new Grid { Padding = new Thickness(25), RowSpacing = 5 };
            quotaGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            quotaGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            quotaGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            quotaGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            for (int i = 0; i < 10; i++)
            {
                quotaGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }

            VoiceOnNetLabel = new Label();
            VoiceOnNetTotalValue = new Label();
            VoiceOnNetTotalPrice = new Label();
            VoiceOnNetSlider = new Slider();
            VoiceOnNetMinusButton = new Image();
            VoiceOnNetPlusButton = new Image();
            AddQuotaRows(quotaGrid, 0, VoiceOnNetLabel, VoiceOnNetTotalValue, VoiceOnNetTotalPrice, VoiceOnNetSlider, VoiceOnNetMinusButton, VoiceOnNetPlusButton, true);

            VoiceOffNetLabel = new Label();
            VoiceOffNetTotalValue = new Label();
            VoiceOffNetTotalPrice = new Label();
            VoiceOffNetSlider = new Slider();
            VoiceOffNetMinusButton = new Image();
            VoiceOffNetPlusButton = new Image();
            AddQuotaRows(quotaGrid, 2, VoiceOffNetLabel, VoiceOffNetTotalValue, VoiceOffNetTotalPrice, VoiceOffNetSlider, VoiceOffNetMinusButton, VoiceOffNetPlusButton, true);

            SMSOnNetLabel = new Label();
            SMSOnNetTotalValue = new Label();
            SMSOnNetTotalPrice = new Label();
            SMSOnNetSlider = new Slider();
            SMSOnNetMinusButton = new Image();
            SMSOnNetPlusButton = new Image();
            AddQuotaRows(quotaGrid, 4, SMSOnNetLabel, SMSOnNetTotalValue, SMSOnNetTotalPrice, SMSOnNetSlider, SMSOnNetMinusButton, SMSOnNetPlusButton, true);

            SMSOffNetLabel = new Label();
            SMSOffNetTotalValue = new Label();
            SMSOffNetTotalPrice = new Label();
            SMSOffNetSlider = new Slider();
            SMSOffNetMinusButton = new Image();
            SMSOffNetPlusButton = new Image();
            AddQuotaRows(quotaGrid, 6, SMSOffNetLabel, SMSOffNetTotalValue, SMSOffNetTotalPrice, SMSOffNetSlider, SMSOffNetMinusButton, SMSOffNetPlusButton, true);

            DataLabel = new Label();
            DataTotalValue = new Label();
            DataTotalPrice = new Label();
            DataSlider = new Slider();
            DataMinusButton = new Image();
            DataPlusButton = new Image();
            AddQuotaRows(quotaGrid, 8, DataLabel, DataTotalValue, DataTotalPrice, DataSlider, DataMinusButton, DataPlusButton, false);

            // totals
            TotalPriceLabel = new Label { TextColor = CaptionColor, FontSize = 12, VerticalOptions = LayoutOptions.Center };
            TotalPriceValue = new Label { TextColor = AccentColor, FontSize = 20, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.EndAndExpand };
            var totalPriceLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = { TotalPriceLabel, TotalPriceValue }
            };

            TotalPriceNoPackageLabel = new Label { TextColor = CaptionColor, FontSize = 12, VerticalOptions = LayoutOptions.Center };
            TotalPriceNoPackageValue = new Label { TextColor = AccentColor, FontSize = 20, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.EndAndExpand };
            TotalPriceNoPackageLayout = new StackLayout
            {
                IsVisible = true,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = { TotalPriceNoPackageLabel, TotalPriceNoPackageValue }
            };

            var totalPanel = new StackLayout
            {
                Padding = new Thickness(25, 0, 25, 0),
                Spacing = 0,
                BackgroundColor = PanelColor,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Children = { totalPriceLayout, TotalPriceNoPackageLayout }
            };

            // action button
            ActionButtonLabel = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                FontSize = 18,
                TextColor = Color.White
            };
            ActionButton = new StackLayout
            {
                Padding = new Thickness(15),
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = AccentColor,
                Children = { ActionButtonLabel }
            };

            var body = new StackLayout
            {
                Spacing = 0,
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children = { periodGrid, quotaGrid, totalPanel, ActionButton }
            };

            var scroll = new ScrollView { BackgroundColor = Color.White, Content = body };

            var contentGrid = new Grid();
            Grid.SetRow(contentGrid, 1);
            contentGrid.Children.Add(scroll);

            nav = new NavigationRenderer();
            Grid.SetRow(nav, 0);

            var root = new Grid { RowSpacing = 0 };
            root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            root.Children.Add(contentGrid);
            root.Children.Add(nav);

            Content = root;
        }

        private Label CreatePeriodLabel(string text)
        {
            return new Label
            {
                Text = text,
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                Style = (Style)Application.Current.Resources["LABEL_BOLD"]
            };
        }

        /// <summary>
        /// The column is set as an attached property before the caller adds the frame, so column 0,
        /// 1 or 2 decides its cell in the three-star grid.
        /// </summary>
        private Frame CreatePeriodButton(Label label, Color background, int column)
        {
            var frame = new Frame
            {
                CornerRadius = 10,
                Padding = new Thickness(10),
                BackgroundColor = background,
                HasShadow = false,
                Content = label
            };
            Grid.SetColumn(frame, column);
            return frame;
        }

        /// <summary>
        /// One group takes two rows. On the first row the caption goes in column 0 and the value
        /// and price go across columns 1 to 3. On the second row the slider goes across columns 0
        /// to 2 and the buttons go in column 3. For example, row 8 fills rows 8 and 9.
        /// </summary>
        private void AddQuotaRows(Grid grid, int row, Label caption, Label totalValue, Label totalPrice, Slider slider, Image minusButton, Image plusButton, bool isActive)
        {
            caption.TextColor = CaptionColor;
            caption.FontSize = 11;
            caption.VerticalOptions = LayoutOptions.Center;
            caption.IsVisible = isActive;
            Grid.SetRow(caption, row);
            Grid.SetColumn(caption, 0);
            grid.Children.Add(caption);

            totalValue.TextColor = AccentColor;
            totalValue.FontSize = 11;
            totalValue.VerticalOptions = LayoutOptions.Center;
            totalPrice.TextColor = AccentColor;
            totalPrice.FontSize = 11;
            totalPrice.VerticalOptions = LayoutOptions.Center;
            var totals = new StackLayout
            {
                Spacing = 15,
                Orientation = StackOrientation.Horizontal,
                IsVisible = isActive,
                Children = { totalValue, totalPrice }
            };
            Grid.SetRow(totals, row);
            Grid.SetColumn(totals, 1);
            Grid.SetColumnSpan(totals, 3);
            grid.Children.Add(totals);

            // Only active groups get the 10-unit bottom gap, so an inactive group such as Data
            // adds no spacing.
            slider.Margin = isActive ? new Thickness(0, 0, 0, 10) : new Thickness(0);
            slider.Minimum = 0;
            // An inactive slider is disabled as well as hidden, so it cannot take input even if it
            // is shown later.
            slider.IsEnabled = isActive;
            slider.IsVisible = isActive;
            slider.HorizontalOptions = LayoutOptions.FillAndExpand;
            slider.VerticalOptions = LayoutOptions.Center;
            Grid.SetRow(slider, row + 1);
            Grid.SetColumn(slider, 0);
            Grid.SetColumnSpan(slider, 3);
            grid.Children.Add(slider);

            minusButton.Source = ImageSource.FromFile("selfpackage_minus");
            minusButton.WidthRequest = 20;
            minusButton.Aspect = Aspect.AspectFit;
            plusButton.Source = ImageSource.FromFile("selfpackage_plus");
            plusButton.WidthRequest = 20;
            plusButton.Aspect = Aspect.AspectFit;
            // The buttons carry the same conditional bottom margin as the slider, which keeps both
            // vertically aligned on the shared row.
            var buttons = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = isActive ? new Thickness(0, 0, 0, 10) : new Thickness(0),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                IsVisible = isActive,
                Children = { minusButton, plusButton }
            };
            Grid.SetRow(buttons, row + 1);
            Grid.SetColumn(buttons, 3);
            grid.Children.Add(buttons);
        }
        #endregion

    }
}
