/*
 * Builds one catalogue section: a tappable header (title, optional tag, "more" label), a hosted
 * main view, a hidden expand grid and an optional survey prompt placed above them. The host sets
 * MainView and then calls InitSubcategory once with a ProductContentPageViewModel, which fills the
 * header and may insert the survey view at index 0 of MainLayout. UpdateSurvey takes the prompt
 * from that index when an answer is sent, and fades out and removes it after the service accepts
 * the answer. A header tap
 * either runs the model's CategoryCommand or, in Normal app mode for expandable sections, fetches
 * products once into MoreExpandItems and toggles between BaseContent and a grid built by
 * GenerateExpandLayout.
 */
using BelreNo.Controls;
using BelreNo.Localization;
using BelreNo.Utils.Enums;
using BelreNo.Utils.Helpers;
using FFImageLoading.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BelreNo.Enums;
using BelreNo.Interfaces;

namespace BelreNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseSubcategoryView : ContentView
    {
        /// <summary>
        /// Copies the assigned view into BaseContent. A null new value is ignored, so the
        /// previously shown content stays in place.
        /// </summary>
        public static readonly BindableProperty MainViewProperty = BindableProperty.Create(propertyName: "MainView", returnType: typeof(View), declaringType: typeof(BaseSubcategoryView), defaultValue: null, defaultBindingMode: BindingMode.OneWay, propertyChanged:
            (bindable, oldValue, newValue) =>
            {
                try {
                    var view = (BaseSubcategoryView)bindable;
                    if (view != null && newValue != null) {
                        view.BaseContent.Content = newValue as View;
                    }
                } catch (Exception e) {
                }
            });
        
        public event EventHandler<MoreExpandedEvent> MoreTappedHandler;
        public View MainView
        {
            get { return (View)GetValue(MainViewProperty); }
            set { SetValue(MainViewProperty, value); }
        }

        /// <summary>
        /// Defaults to true. Each change shows or hides the whole header grid, which also removes
        /// the tap target that expands the section.
        /// </summary>
        public static readonly BindableProperty UseHeaderProperty = BindableProperty.Create(propertyName: "UseHeader", returnType: typeof(bool), declaringType: typeof(BaseSubcategoryView), defaultValue: true, defaultBindingMode: BindingMode.OneWay, propertyChanged:
            (bindable, oldValue, newValue) =>
            {
                try {
                    var view = (BaseSubcategoryView)bindable;

                    if (view != null && newValue is bool) {
                        bool useHeader = (bool)newValue;
                        view.HeaderLayout.IsVisible = useHeader;
                    }
                } catch (Exception e) {
                }
            });

        public bool UseHeader
        {
            get { return (bool)GetValue(UseHeaderProperty); }
            set { SetValue(UseHeaderProperty, value); }
        }

        #region Properties

        /// <summary>
        /// Set only by InitSubcategory. MoreTapped and GenerateExpandLayout read it without a null
        /// check, so they assume initialisation has already run.
        /// </summary>
        ProductContentPageViewModel _subcategoryData;
        protected bool CanLoadMore = true;
        /// <summary>
        /// Makes InitSubcategory run at most once per instance. Later calls are ignored, even when
        /// they pass different data.
        /// </summary>
        bool AlreadyInit;
        protected INativeHelper nativeHelper;
        /// <summary>
        /// Set while a tap is being handled, including across the two awaited service calls, so
        /// repeated taps during loading are dropped instead of starting a second fetch.
        /// </summary>
        bool _onProgres = false;
        #endregion

        public BaseSubcategoryView() {
            InitializeComponent();
            nativeHelper = DependencyService.Get<INativeHelper>();
        }

        /// <summary>
        /// Fills the header from the model and decides which of the optional pieces exist. With
        /// baseContentAlwaysVisible false, BaseContent is shown only in Normal app mode. Any
        /// exception is logged, and the view is left partly set up.
        /// </summary>
        internal void InitSubcategory(ProductContentPageViewModel subcategoryData, bool baseContentAlwaysVisible = false) {
            if (AlreadyInit) return;
            try {
                AlreadyInit = true;
                _subcategoryData = subcategoryData;
                TitleSubcategoryLabel.Text = subcategoryData.CategoryName;
                if (baseContentAlwaysVisible) {
                    BaseContent.IsVisible = true;
                } else {
                    BaseContent.IsVisible = (App.Identity.AppMode == Models.User.UserAppMode.Normal);
                }
                // A SubcategoryPageLayout of NONE hides the "more" label. The header itself stays
                // tappable.
                MoreLabel.IsVisible = !(subcategoryData.SubcategoryPageLayout == SubcategoryPageLayout.NONE);
                if (subcategoryData.CategoryEnum == ProductCategoryEnum.Movie) {
                    MoreLabel.TextColor = TitleSubcategoryLabel.TextColor = Constant.COLOR_ORANGE_THEME;
                }

                // The survey prompt is added only when both SurveyName and SurveyText are
                // non-empty by StringHelpers.IsEmpty.
                if (subcategoryData.Survey != null &&
                    !StringHelpers.IsEmpty(subcategoryData.Survey?.SurveyName) &&
                    subcategoryData.Survey != null &&
                    !StringHelpers.IsEmpty(subcategoryData.Survey?.SurveyText)) {
                    var surveyView = new SurveySubcategoryView() { SurveyData = subcategoryData.Survey };
                    // The survey view reports an answer through a change of its Value property.
                    // Each change sends one update to the service.
                    surveyView.PropertyChanged += (sender, e) => {                            
                        try {
                            if (e.PropertyName.Equals(nameof(SurveySubcategoryView.Value))) {
                                UpdateSurvey(surveyView.Value);
                            }
                        } catch (Exception xe) {
                            MessageHelper.ShowConsole(xe);
                        }
                    };
                    // Index 0 puts the prompt above the header, where UpdateSurvey finds it.
                    MainLayout.Children.Insert(0, surveyView);
                }

                if (subcategoryData.Tag != null) {
                    try {
                        // The tag goes into column 0, the Auto-width column left of the title. A
                        // null tag name passes a null title.
                        HeaderLayout.Children.Add(CreateTagView(subcategoryData.Tag.Name?.ToUpper(),
                            subcategoryData.Tag.TextColor, subcategoryData.Tag.BgColor), 0, 0);
                    } catch (Exception e) {
                        MessageHelper.ShowConsole(e);
                    }
                } 
            } catch (Exception e) {
                MessageHelper.ShowConsole(e);
            }
        }

        /// <summary>
        /// Sends the answer together with the survey's SubMenuCategoryId, SurveyType and SurveyId.
        /// No waiting indicator is shown. An accepted answer fades out the survey prompt, the first
        /// MainLayout child when the answer was sent, over 500 ms and then removes it on the main thread. A refused one shows the server's
        /// message (TaskHelper.OnSuccess), and failures are only logged.
        /// </summary>
        private void UpdateSurvey(string value) {
            var survey = _subcategoryData?.Survey;
            if (survey == null) return;
            var surveyView = MainLayout.Children[0];
            TaskHelper.OnError(TaskHelper.OnSuccess(ProductService.UpdateSurvey(survey.SubMenuCategoryId,
                survey.SurveyType, survey.SurveyId, value),async (obj) => {
                        try {
                            if (obj != null) {
                                // The fade is awaited first, so the removal runs only after the
                                // animation finishes.
                                await surveyView.FadeTo(0, 500, Easing.SpringOut);
                        Device.BeginInvokeOnMainThread(() => {
                            try {
                                MainLayout.Children.Remove(surveyView);
                            } catch (Exception e) {
                                MessageHelper.Console(e);
                            }
                        });
                            } else {
                                MessageHelper.SendToast(TextResources.MessageServiceProblemTryAgain);
                            }
                        } catch (Exception e) {
                            MessageHelper.ShowConsole(e);
                        }
                }), (e) => {
                    MessageHelper.Console(e);
                });
        }
        #region Public Vars
        /// <summary>
        /// Acts as a cache for the expanded items. If a caller assigns a non-empty list before the
        /// first tap, no fetch happens and the header only toggles.
        /// </summary>
        public List<ProductViewModel> MoreExpandItems { get; set; }

        #endregion

        #region Public Method
        /// <summary>
        /// The first tap with no cached items awaits two ProductsPerSubCategory calls. Both use the
        /// parsed CategoryID and the Home flag and differ only in the second argument, 1 then 2.
        /// Their results are concatenated in that order. If nothing comes back, the tap falls
        /// through to CategoryCommand instead.
        /// </summary>
        private async void MoreTapped(object sender, EventArgs e) {
            try {
                if (App.Identity.AppMode == Models.User.UserAppMode.Normal && _subcategoryData.IsExpand) {
                    if (!_onProgres) {
                        _onProgres = true;
                        if (MoreExpandItems == null || !MoreExpandItems.Any()) {
                            var expandItems = new List<ProductViewModel>();
                            var products = await ProductService.ProductsPerSubCategory(
                                int.Parse(_subcategoryData.CategoryID),
                                1,
                                _subcategoryData._categoryEnum == ProductCategoryEnum.Home);
                            var recommendProducts = await ProductService.ProductsPerSubCategory(
                                int.Parse(_subcategoryData.CategoryID),
                                2,
                                _subcategoryData._categoryEnum == ProductCategoryEnum.Home);

                            if (products != null && products.Any()) {
                                foreach (var p in products) {
                                    expandItems.Add(new ProductViewModel(p, _subcategoryData._categoryEnum));
                                }
                            }

                            if (recommendProducts != null && recommendProducts.Any()) {
                                foreach (var p in recommendProducts) {
                                    expandItems.Add(new ProductViewModel(p, _subcategoryData._categoryEnum));
                                }
                            }
                            if (expandItems != null && expandItems.Any()) {
                                this.MoreExpandItems = expandItems;
                                // ExpandLayout starts hidden, so on the first successful load this
                                // shows it, hides BaseContent and switches the label to "Less".
                                ExpandLayout.IsVisible = !ExpandLayout.IsVisible;
                                BaseContent.IsVisible = !ExpandLayout.IsVisible;
                                MoreLabel.Text = ExpandLayout.IsVisible ? TextResources.Less : TextResources.More;
                                GenerateExpandLayout();
                            } else {
                                _subcategoryData.CategoryCommand?.Execute(_subcategoryData);
                            }
                            _onProgres = false;
                        } else {
                            // Items are cached, so each tap just flips between the expanded grid
                            // and BaseContent. The grid is rebuilt only when it is becoming
                            // visible, and only if it has no children yet.
                            ExpandLayout.IsVisible = !ExpandLayout.IsVisible;
                            BaseContent.IsVisible = !ExpandLayout.IsVisible;
                            MoreLabel.Text = ExpandLayout.IsVisible ? TextResources.Less : TextResources.More;
                            if (ExpandLayout.IsVisible) {
                                GenerateExpandLayout();
                            }
                            _onProgres = false;
                        }
                    }
                } else {
                    // Outside Normal mode, or when the model is not expandable, the header opens
                    // the category through the model's command.
                    _subcategoryData.CategoryCommand?.Execute(_subcategoryData);
                }
            } catch (Exception ex) {
                _onProgres = false;
                MessageHelper.ShowConsole(ex);
            }
        }

        #endregion

        /// <summary>
        /// Generate box products item
        /// </summary>
        void GenerateExpandLayout() {
            try {
                int vStackIndex = 0, hStackIndex = 0;
                // Children are built only once. Later calls just make the existing grid visible
                // again.
                if (ExpandLayout?.Children?.Any() == true) {
                    ExpandLayout.IsVisible = true;
                } else {
                    switch ((SubcategoryLayout)_subcategoryData.LayoutId) {
                        case SubcategoryLayout.RfuTwoBoxBanner:
                        case SubcategoryLayout.RfuTwoBoxDetail:
                            foreach (var item in MoreExpandItems) {
                                // Two columns. For five items, the positions (column, row) are
                                // (0,0), (1,0), (0,1), (1,1), (0,2). The second constructor
                                // argument is true only when LayoutId is 2.
                                var listItem = new ProductCardRFU(item, _subcategoryData.LayoutId == 2, false, false);
                                ExpandLayout.Children.Add(listItem, vStackIndex, hStackIndex);
                                ExpandLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                                vStackIndex++;
                                if (vStackIndex > 1) {
                                    hStackIndex++;
                                    vStackIndex = 0;
                                }
                            }
                            break;
                        case SubcategoryLayout.Default:
                        case SubcategoryLayout.SquareThreeBoxBanner:
                        case SubcategoryLayout.SquareThreeBoxDetail:
                        case SubcategoryLayout.SquareFourBoxBanner:
                        case SubcategoryLayout.SquareFourBoxDetail:
                            // LayoutId 0, 3 or 4 gives three columns, and any other id in these
                            // cases gives four.
                            var size = (_subcategoryData.LayoutId == 3 || _subcategoryData.LayoutId == 4 || _subcategoryData.LayoutId == 0) ? 3 : 4;
                            foreach (var item in MoreExpandItems) {
                                View listItem;
                                // LayoutId 0 uses ProductCardDefault. Every other id uses
                                // ProductCardSquare, with the column count passed in and its flag
                                // set for LayoutId 6 or 4.
                                if(_subcategoryData.LayoutId == 0) {
                                    listItem = new ProductCardDefault(item, false);
                                } else {
                                    listItem = new ProductCardSquare(item, size, (_subcategoryData.LayoutId == 6 || _subcategoryData.LayoutId == 4),
                                       true, false);
                                }
                                ExpandLayout.Children.Add(listItem, vStackIndex, hStackIndex);
                                ExpandLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                                vStackIndex++;
                                // Wraps to a new row after the last column. With size 3, the
                                // fourth item lands at column 0, row 1.
                                if (vStackIndex > (size - 1)) {
                                    hStackIndex++;
                                    vStackIndex = 0;
                                }
                            }
                            break;
                        case SubcategoryLayout.SliderLayout:
                        case SubcategoryLayout.TextOnlyLayout:
                        case SubcategoryLayout.CardView:
                            // These cases stack items in a single column, one row per item.
                            // LayoutId 8 also gets 20 units of horizontal padding.
                            if(_subcategoryData.LayoutId == 8) {
                                ExpandLayout.Padding = new Thickness(20, 0);
                            }
                                foreach (var item in MoreExpandItems) {
                                View view;
                                // LayoutId 8 uses ProductCardView. LayoutId 9 builds a carousel
                                // card with false passed to its constructor. Any other id here
                                // uses the parameterless carousel card.
                                if(_subcategoryData.LayoutId == 8) {
                                    view = new ProductCardView(item, false);
                                } else if(_subcategoryData.LayoutId == 9) {
                                    view = new ProductCardCarousel(false) { Item = item };
                                } else {
                                    view = new ProductCardCarousel { Item = item };
                                }
                                ExpandLayout.Children.Add(view, vStackIndex, hStackIndex);
                                hStackIndex++;
                            }
                            break;
                    }

                    ExpandLayout.IsVisible = true;
                }
            } catch(Exception e) {
                MessageHelper.ShowConsole(e);
            }
        }


        #region Create Tags
        /// <summary>
        /// Builds a fixed 70 by 25 tag cell. The text colour defaults to black when none is given.
        /// The background is read as a hex colour when the string contains '#', otherwise as a
        /// numeric id passed to Constant.GetTagColor, otherwise white. If anything throws, an empty
        /// Grid is returned.
        /// </summary>
        Grid CreateTagView(string title, string textColor, string bgColor) {
            try {
                var txtColor = Color.Black;
                if (textColor != null) {
                    txtColor = Color.FromHex(textColor);
                }
                var borderTagGrid = new Grid() {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Margin = new Thickness(0, 0, 5, 0),
                    ColumnDefinitions = new ColumnDefinitionCollection() { new ColumnDefinition() { Width = 70 }},
                    RowDefinitions = new RowDefinitionCollection() { new RowDefinition() { Height = 25 }},
                };
                var borderTagLabel = new Label() {
                    Text = title,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Style = (Style)Application.Current.Resources["DefaultLabel"],
                    TextColor = txtColor,
                    FontFamily = (OnPlatform<string>)Application.Current.Resources["FontFamilyBold"],
                    FontSize = 12,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    MaxLines = 1,
                    Margin = Device.RuntimePlatform == Device.Android ? new Thickness(3, 0, 3, 0) : new Thickness(3, 3, 3, 0),
                };
                if(bgColor != null && bgColor.Contains('#')) {
                    // The background GradientView is added before the label. Both share the single
                    // cell, so the label is drawn above the background.
                    borderTagGrid.Children.Add(new GradientView(new List<Color> { Color.FromHex(bgColor)}));
                } else {
                    if (int.TryParse(bgColor, out int idBgColor)) {
                        borderTagGrid.Children.Add(new GradientView(Constant.GetTagColor(idBgColor)));
                    } else {
                        borderTagGrid.Children.Add(new GradientView(new List<Color> { Color.White }));
                    }
                }
                borderTagGrid.Children.Add(borderTagLabel);
                return borderTagGrid;
            } catch(Exception e) {
                MessageHelper.ShowConsole(e);
                return new Grid();
            }        
        }
        #endregion

        /// <summary>
        /// Setter only. True shows the label and false hides it, and the value can be overridden by
        /// InitSubcategory depending on call order.
        /// </summary>
        public bool HideMore {
            set {
                MoreLabel.IsVisible = value;
            }
        }

        /// <summary>
        /// Setter only. The value is applied directly as the title label's IsVisible, so true shows
        /// the title.
        /// </summary>
        public bool HideTitleSubCategory {
            set {
                TitleSubcategoryLabel.IsVisible = value;
            }
        }
	}
}
