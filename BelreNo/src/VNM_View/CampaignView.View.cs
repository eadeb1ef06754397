/*
 * Builds the campaign page in code: a navigation row, a gray divider, and a scroll area of three
 * horizontal item lists, each given its own template loader.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BelreNo.VNM_View
{
	public partial class CampaignView : ContentPage
    {
		private void InitializeComponent()
		{
            var row1 = new RowDefinition();
            var row2 = new RowDefinition();
            var row3 = new RowDefinition();
            var boxView = new BoxView();
            var navGrid = new Grid();
            var rootGrid = new Grid();
            var mainGrid = new Grid();
            var scrollView = new ScrollView();
            var contentGrid = new Grid();
            var detailsGrid = new Grid();
            var moreDetails = new StackLayout();
            var dataStack = new StackLayout();
            var voiceStack = new StackLayout();
            var comboStack = new StackLayout();

            INameScope nameScope = new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("campaign", this);

            nav = new NavigationRenderer();
            productListView = new ListView();
            DataLabel = new Label();
            DataList = new HVScrollGridView();
            DataLabelone = new BoxView();
            VoiceLabel = new Label();
            VoiceList = new HVScrollGridView();
            VoiceLabeltwo = new BoxView();
            ComboLabel = new Label();
            ComboList = new HVScrollGridView();
            ComboLabelthree = new BoxView();
            isbusy = new ActivityIndicator();

            nameScope.RegisterName("nav", nav);
            nameScope.RegisterName("productListView", productListView);
            nameScope.RegisterName("DataLabel", DataLabel);
            nameScope.RegisterName("DataList", DataList);
            nameScope.RegisterName("DataLabelone", DataLabelone);
            nameScope.RegisterName("VoiceLabel", VoiceLabel);
            nameScope.RegisterName("VoiceList", VoiceList);
            nameScope.RegisterName("VoiceLabeltwo", VoiceLabeltwo);
            nameScope.RegisterName("ComboLabel", ComboLabel);
            nameScope.RegisterName("ComboList", ComboList);
            nameScope.RegisterName("ComboLabelthree", ComboLabelthree);
            nameScope.RegisterName("isbusy", isbusy);

            this.SetValue(VisualElement.BackgroundColorProperty, Color.White);
            rootGrid.BackgroundColor = Color.White;

            mainGrid.SetValue(Grid.RowSpacingProperty, 0d);
            row1.SetValue(RowDefinition.HeightProperty, new GridLengthTypeConverter().ConvertFromInvariantString(".10*"));
            mainGrid.RowDefinitions.Add(row1);
            row2.SetValue(RowDefinition.HeightProperty, new GridLengthTypeConverter().ConvertFromInvariantString("1"));
            mainGrid.RowDefinitions.Add(row2);
            row3.SetValue(RowDefinition.HeightProperty, new GridLengthTypeConverter().ConvertFromInvariantString("*"));
            mainGrid.RowDefinitions.Add(row3);

            boxView.SetValue(Grid.RowProperty, 1);
            boxView.SetValue(VisualElement.BackgroundColorProperty, Color.Gray);
            mainGrid.Children.Add(boxView);

            navGrid.SetValue(Grid.RowProperty, 0);
            navGrid.ColumnSpacing = 0d;
            nav.SetValue(Grid.RowProperty, 0);
            navGrid.Children.Add(nav);
            mainGrid.Children.Add(navGrid);

            scrollView.SetValue(Grid.RowProperty, 2);
            scrollView.Padding = new Thickness(1, 10, 0, 20);
            contentGrid.BackgroundColor = Color.White;

            productListView.IsVisible = false;
            productListView.HasUnevenRows = true;
            productListView.IsPullToRefreshEnabled = true;
            var productTemplate = new DataTemplate();
            var productLoader = new ProductListViewTemplate();
            productLoader.parentValues = new object[] { productTemplate, productListView, contentGrid, scrollView, mainGrid, rootGrid, this };
            productLoader.root = this;
            ((IDataTemplate)productTemplate).LoadTemplate = productLoader.LoadDataTemplate;
            productListView.ItemTemplate = productTemplate;
            contentGrid.Children.Add(productListView);

            detailsGrid.IsVisible = true;
            moreDetails.Orientation = StackOrientation.Vertical;
            moreDetails.Padding = new Thickness(0);

            DataLabel.Margin = new Thickness(10, 10);
            DataLabel.Style = LightGrayLabelStyle();
            DataLabel.FontSize = 16d;
            DataLabel.FontAttributes = FontAttributes.Bold;
            DataLabel.HorizontalOptions = LayoutOptions.Start;
            moreDetails.Children.Add(DataLabel);

            dataStack.BackgroundColor = Color.Transparent;
            dataStack.Orientation = StackOrientation.Horizontal;
            DataList.BackgroundColor = Color.Transparent;
            DataList.ListOrientation = StackOrientation.Horizontal;
            DataList.HorizontalOptions = LayoutOptions.Fill;
            DataList.VerticalOptions = LayoutOptions.Fill;
            var dataTemplate = new DataTemplate();
            var dataLoader = new DataListTemplate();
            dataLoader.parentValues = new object[] { dataTemplate, DataList, dataStack, moreDetails, detailsGrid, contentGrid, scrollView, mainGrid, rootGrid, this };
            dataLoader.root = this;
            ((IDataTemplate)dataTemplate).LoadTemplate = dataLoader.LoadDataTemplate;
            DataList.SetValue(HVScrollGridView.ItemTemplateProperty, dataTemplate);
            dataStack.Children.Add(DataList);
            moreDetails.Children.Add(dataStack);

            DataLabelone.BackgroundColor = Color.Silver;
            DataLabelone.HeightRequest = 1d;
            moreDetails.Children.Add(DataLabelone);

            VoiceLabel.Margin = new Thickness(10, 10);
            VoiceLabel.Style = LightGrayLabelStyle();
            VoiceLabel.FontSize = 16d;
            VoiceLabel.FontAttributes = FontAttributes.Bold;
            VoiceLabel.HorizontalOptions = LayoutOptions.Start;
            moreDetails.Children.Add(VoiceLabel);

            voiceStack.BackgroundColor = Color.Transparent;
            voiceStack.Orientation = StackOrientation.Horizontal;
            voiceStack.SetValue(Grid.RowProperty, 1);
            voiceStack.SetValue(Grid.ColumnProperty, 0);
            voiceStack.SetValue(Grid.ColumnSpanProperty, 3);
            VoiceList.BackgroundColor = Color.Transparent;
            VoiceList.ListOrientation = StackOrientation.Horizontal;
            VoiceList.HorizontalOptions = LayoutOptions.Fill;
            VoiceList.VerticalOptions = LayoutOptions.Fill;
            var voiceTemplate = new DataTemplate();
            var voiceLoader = new VoiceListTemplate();
            voiceLoader.parentValues = new object[] { voiceTemplate, VoiceList, voiceStack, moreDetails, detailsGrid, contentGrid, scrollView, mainGrid, rootGrid, this };
            voiceLoader.root = this;
            ((IDataTemplate)voiceTemplate).LoadTemplate = voiceLoader.LoadDataTemplate;
            VoiceList.SetValue(HVScrollGridView.ItemTemplateProperty, voiceTemplate);
            voiceStack.Children.Add(VoiceList);
            moreDetails.Children.Add(voiceStack);

            VoiceLabeltwo.BackgroundColor = Color.Silver;
            VoiceLabeltwo.HeightRequest = 1d;
            moreDetails.Children.Add(VoiceLabeltwo);

            ComboLabel.Margin = new Thickness(10, 10);
            ComboLabel.Style = LightGrayLabelStyle();
            ComboLabel.FontSize = 16d;
            ComboLabel.FontAttributes = FontAttributes.Bold;
            ComboLabel.HorizontalOptions = LayoutOptions.Start;
            moreDetails.Children.Add(ComboLabel);

            comboStack.Orientation = StackOrientation.Horizontal;
            comboStack.SetValue(Grid.RowProperty, 1);
            comboStack.SetValue(Grid.ColumnProperty, 0);
            comboStack.SetValue(Grid.ColumnSpanProperty, 3);
            ComboList.ListOrientation = StackOrientation.Horizontal;
            ComboList.HorizontalOptions = LayoutOptions.Fill;
            ComboList.VerticalOptions = LayoutOptions.Fill;
            var comboTemplate = new DataTemplate();
            var comboLoader = new ComboListTemplate();
            comboLoader.parentValues = new object[] { comboTemplate, ComboList, comboStack, moreDetails, detailsGrid, contentGrid, scrollView, mainGrid, rootGrid, this };
            comboLoader.root = this;
            ((IDataTemplate)comboTemplate).LoadTemplate = comboLoader.LoadDataTemplate;
            ComboList.SetValue(HVScrollGridView.ItemTemplateProperty, comboTemplate);
            comboStack.Children.Add(ComboList);
            moreDetails.Children.Add(comboStack);

            ComboLabelthree.BackgroundColor = Color.Silver;
            ComboLabelthree.HeightRequest = 1d;
            moreDetails.Children.Add(ComboLabelthree);

            detailsGrid.Children.Add(moreDetails);

            isbusy.HeightRequest = 45d;
            isbusy.WidthRequest = 45d;
            isbusy.Color = Color.Teal;
            isbusy.IsRunning = true;
            isbusy.IsVisible = false;
            isbusy.HorizontalOptions = LayoutOptions.Center;
            isbusy.VerticalOptions = LayoutOptions.Center;
            detailsGrid.Children.Add(isbusy);

            contentGrid.Children.Add(detailsGrid);
            scrollView.Content = contentGrid;
            mainGrid.Children.Add(scrollView);
            rootGrid.Children.Add(mainGrid);

            this.SetValue(ContentPage.ContentProperty, rootGrid);
        }

        private Style LightGrayLabelStyle()
        {
            object style;
            // The page's own resources win; otherwise the application-wide style is used.
            if (Resources != null && Resources.TryGetValue("LightGrayLabel", out style))
            {
                return (Style)style;
            }
            return (Style)Application.Current.Resources["LightGrayLabel"];
        }
	}
}
