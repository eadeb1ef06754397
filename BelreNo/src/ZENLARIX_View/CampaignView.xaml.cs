/*
 * Loads a single campaign response through AccountService.Get092 and shows its data, combo and
 * voice items in three grid lists, each with its own labels, plus one flat product list. The
 * constructor hides every section and then starts the load without waiting for it, so the page can
 * appear before any data arrives. The load maps each campaign item to a Product for the flat list,
 * adjusts price and size fields on the campaign items, and shows a section only if it has items. A
 * tap in any of the three grids looks up the product by id and pushes a detail page when the
 * lookup succeeds.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BelreNo.Helpers;
using BelreNo.Localization;
using BelreNo.Models;
using BelreNo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.ZENLARIX_View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CampaignView : ContentPage
    {
        /// <summary>
        /// Holds the mapped Product objects from all three sections in the order data, combo,
        /// voice, and is bound to productListView at the end of Get092Campaign.
        /// </summary>
        ObservableRangeCollection<object> _productList = new ObservableRangeCollection<object>();
		public bool CanLoadMore { get; set; }
        public bool IsLoadingMore { get; set; }
        /// <summary>
        /// View model created in the constructor and used as the BindingContext, and it holds the
        /// three section collections that back the grids.
        /// </summary>
        private CampaignViewModel _CampaignViewModel;
        public int CurrentLoadPage { get; set; }
        private ProductCategoryEnum _productCategory;
        private int _subCategoryID;
        private string _nameSubCategory;
        private bool _isFromHome;
        private bool _isFromMovie;
        /// <summary>
        /// Chooses the divisor in _itemWidth: two columns when true, three when false.
        /// </summary>
        private bool IsRfu = false;
        /// <summary>
        /// The category, sub-category, origin and name arguments are accepted but not read here, so
        /// the page's content comes only from the campaign response.
        /// </summary>
        public CampaignView(ProductCategoryEnum productCategory, int subCategoryID, bool isFromHome = false,
                            string nameSubCategory = "", bool isFromMovie = false)
        {
            // Must run before any named XAML element below is touched, because those fields are
            // set during InitializeComponent.
            InitializeComponent();

            _CampaignViewModel = new CampaignViewModel(Navigation);
            BindingContext = _CampaignViewModel;

            NavigationPage.SetHasNavigationBar(this, false);
            DataLabel.Text = "Data";
            ComboLabel.Text = "Combo";
            VoiceLabel.Text = "Voice";
            // All three grids and their labels start hidden, and Get092Campaign shows only the
            // sections that have at least one item.
            VoiceList.IsVisible = false;
            ComboList.IsVisible = false;
            DataList.IsVisible = false;
            DataLabel.IsVisible = false;
            ComboLabel.IsVisible = false;
            VoiceLabel.IsVisible = false;
            DataLabelone.IsVisible = false;
            ComboLabelthree.IsVisible = false;
            VoiceLabeltwo.IsVisible = false;
            NavigationPage.SetHasNavigationBar(this, false);
            nav.SetBackIcon();
            // Each grid has its own handler because each one casts the selected item to a
            // different campaign item type.
            DataList.SelectedItemChanged += mainStack_SelectedItemChanged;
            VoiceList.SelectedItemChanged += VoiceStack_SelectedItemChanged;
            ComboList.SelectedItemChanged += ComboStack_SelectedItemChanged;
            // Starts an async void load and does not wait for it, so the constructor returns while
            // the request is still running and any error must be handled inside that method.
            Get092Campaign();
        }



        /// <summary>
        /// Hides the shared loading overlay whenever the page appears, so an overlay still showing
        /// from earlier work does not stay over this page.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await LoadingHelper.HideLoading();
        }
        /// <summary>
        /// Turns a tap in the voice grid into a product lookup by productId, then pushes
        /// ProductDetailPage onto App.Root.Detail's navigation stack if the response Status is
        /// true, and shows a not-found toast if it is false.
        /// </summary>
        private async void VoiceStack_SelectedItemChanged(object sender, EventArgs e)
        {
            var content = sender as HVScrollGridView;
            // Returns quietly if the sender is not an HVScrollGridView or if the selection is not
            // a voice item, for example when the selection is cleared.
            if (content != null)
            {
                CampaignModel.VoiceList tappedItemData = content.SelectedItem as CampaignModel.VoiceList;
                if (tappedItemData != null)
                {
                    try
                    {

                        await LoadingHelper.ShowLoading();
                        ProductIDResponse result = await ProductService.GetProductById(tappedItemData.productId);
                        // A null response shows neither a page nor a toast, and only the overlay
                        // is hidden.
                        if (result != null)
                        {
                            if (result.Status)
                            {
                               await App.Root.Detail.Navigation.PushAsync(new ProductDetailPage(new ProductViewModel(result.Product), false));
                            }
                            else
                            {
                                ToastHelper.SendToast(TextResources.ProductNotFound);
                            }
                        }

                        await LoadingHelper.HideLoading();
                    }
                    catch (Exception ex)
                    {
                        await LoadingHelper.HideLoading();
                        DebugHelper.WriteLine("VoiceStack_SelectedItemChanged() ===> " + ex.Message + "\n" + ex.StackTrace, true);
                        ToastHelper.SendToast(TextResources.ProductNotFound);
                    }


                }
            }

        }
        /// <summary>
        /// Works like the voice handler, but for items in the combo grid.
        /// </summary>
        private async void ComboStack_SelectedItemChanged(object sender, EventArgs e)
        {
            var content = sender as HVScrollGridView;
            if (content != null)
            {
                CampaignModel.ComboList tappedItemData = content.SelectedItem as CampaignModel.ComboList;
                if (tappedItemData != null)
                {
                    try
                    {

                        await LoadingHelper.ShowLoading();
                        ProductIDResponse result = await ProductService.GetProductById(tappedItemData.productId);
                        if (result != null)
                        {
                            if (result.Status)
                            {
                               await App.Root.Detail.Navigation.PushAsync(new ProductDetailPage(new ProductViewModel(result.Product), false));
                            }
                            else
                            {
                                ToastHelper.SendToast(TextResources.ProductNotFound);
                            }
                        }

                        await LoadingHelper.HideLoading();
                    }
                    catch (Exception ex)
                    {
                        await LoadingHelper.HideLoading();
                        DebugHelper.WriteLine("ComboStack_SelectedItemChanged() ===> " + ex.Message + "\n" + ex.StackTrace, true);
                        ToastHelper.SendToast(TextResources.ProductNotFound);
                    }

                }
            }
        }
        /// <summary>
        /// Works like the voice handler, but for items in the data grid.
        /// </summary>
        private async void mainStack_SelectedItemChanged(object sender, EventArgs e)
        {
            var content = sender as HVScrollGridView;
            if (content != null)
            {
                CampaignModel.DataList tappedItemData = content.SelectedItem as CampaignModel.DataList;
                if (tappedItemData != null)
                {
                    try
                    {
                        await LoadingHelper.ShowLoading();
                        ProductIDResponse result = await ProductService.GetProductById(tappedItemData.productId);
                        if (result != null)
                        {
                            if (result.Status)
                            {
                               await App.Root.Detail.Navigation.PushAsync(new ProductDetailPage(new ProductViewModel(result.Product), false));
                            }
                            else
                            {
                                ToastHelper.SendToast(TextResources.ProductNotFound);
                            }
                        }
                        await LoadingHelper.HideLoading();
                    }
                    catch (Exception ex)
                    {
                        await LoadingHelper.HideLoading();
                        DebugHelper.WriteLine("mainStack_SelectedItemChanged() ===> " + ex.Message + "\n" + ex.StackTrace, true);
                        ToastHelper.SendToast(TextResources.ProductNotFound);
                    }

                }

            }
        }

        /// <summary>
        /// Copies a data-list campaign item into a Product for the flat list, and a null item gives
        /// back an empty Product instead of null.
        /// </summary>
        public Product GetProductDataList(CampaignModel.DataList productZeroNineTwo)
        {
            Product serviceProduct = new Product();
            if (productZeroNineTwo != null)
            {
                serviceProduct.ProductName = productZeroNineTwo.productName;
                serviceProduct.ProductId = productZeroNineTwo.productId;
                serviceProduct.ProductRating = productZeroNineTwo.productRating;
                serviceProduct.ProductDescription = productZeroNineTwo.productDescription;
                serviceProduct.ProductPricing = productZeroNineTwo.productPrice;
                // Turns the numeric category id into a string, so for example 7 becomes "7".
                serviceProduct.CategoryId = productZeroNineTwo != null ? productZeroNineTwo.categoryId.ToString() : "";
                serviceProduct.LabelDescription = productZeroNineTwo.labelDescription;
                serviceProduct.LabelHowTo = productZeroNineTwo.labelHowTo;
                // getMetadata reads metadata fields directly, so the item's metadata must not be
                // null.
                serviceProduct.Metadata = getMetadata(productZeroNineTwo.metadata);
                serviceProduct.VendorList = getvendorList(productZeroNineTwo.vendorList);
                serviceProduct.LabelPricing = productZeroNineTwo.labelPricing;
                serviceProduct.ButtonBuy = productZeroNineTwo.buttonBuy;
                serviceProduct.RedirectLink = productZeroNineTwo.redirectLink;
                serviceProduct.IsRedirectToLink = productZeroNineTwo.isRedirectToLink;
                // DownloadLink receives the buttonBuy text, not a separate link field.
                serviceProduct.DownloadLink = productZeroNineTwo.buttonBuy;
                serviceProduct.isTransferable = productZeroNineTwo.isDownloadLink ? 1 : 0;
                serviceProduct.PaymentList = getProductPayment(productZeroNineTwo.paymentList);
                serviceProduct.ProductHowTo = productZeroNineTwo.productHowTo;
                // The payment matrix is copied into a fixed four-slot array starting at index 0,
                // so a source with two entries such as [1, 3] gives [1, 3, 0, 0].
                int[] paymentMatrix = new int[4];
                int i = 0;
                foreach (int matrix in productZeroNineTwo.paymentMatrix)
                {
                    paymentMatrix[i++] = matrix;
                }
                serviceProduct.PaymentMatrix = paymentMatrix;
                serviceProduct.isInappBrowser = productZeroNineTwo.isInappBrowser;
                serviceProduct.Deeplink = productZeroNineTwo.deeplink;
                serviceProduct.isTransferable = productZeroNineTwo.isTransferable;
                serviceProduct.campaign = productZeroNineTwo.campaign;
                // HasVideo is cleared only when there is no banner video, and otherwise it keeps
                // whatever default Product gives it.
                if(productZeroNineTwo.metadata.VID_BANNER==null)
                {
                    serviceProduct.HasVideo = false;
                }
            }
            return serviceProduct;
        }
        /// <summary>
        /// Does the same mapping as GetProductDataList for combo items, but without the HasVideo
        /// check.
        /// </summary>
        public Product GetProductComboList(CampaignModel.ComboList productZeroNineTwo)
        {
            Product serviceProduct = new Product();
            if (productZeroNineTwo != null)
            {
                serviceProduct.ProductName = productZeroNineTwo.productName;
                serviceProduct.ProductId = productZeroNineTwo.productId;
                serviceProduct.ProductRating = productZeroNineTwo.productRating;
                serviceProduct.ProductDescription = productZeroNineTwo.productDescription;
                serviceProduct.VendorList = getvendorList(productZeroNineTwo.vendorList);
                serviceProduct.ProductPricing = productZeroNineTwo.productPrice;
                serviceProduct.CategoryId = productZeroNineTwo != null ? productZeroNineTwo.categoryId.ToString() : "";
                serviceProduct.LabelDescription = productZeroNineTwo.labelDescription;
                serviceProduct.LabelHowTo = productZeroNineTwo.labelHowTo;
                serviceProduct.LabelPricing = productZeroNineTwo.labelPricing;
                serviceProduct.ButtonBuy = productZeroNineTwo.buttonBuy;
                serviceProduct.PaymentList = getProductPayment(productZeroNineTwo.paymentList);
                serviceProduct.RedirectLink = productZeroNineTwo.redirectLink;
                serviceProduct.IsRedirectToLink = productZeroNineTwo.isRedirectToLink;
                serviceProduct.Metadata = getMetadata(productZeroNineTwo.metadata);
                serviceProduct.DownloadLink = productZeroNineTwo.buttonBuy;
                serviceProduct.isTransferable = productZeroNineTwo.isDownloadLink ? 1 : 0;
                serviceProduct.ProductHowTo = productZeroNineTwo.productHowTo;
                int[] paymentMatrix = new int[4];
                int i = 0;
                foreach (int matrix in productZeroNineTwo.paymentMatrix)
                {
                    paymentMatrix[i++] = matrix;
                }
                serviceProduct.PaymentMatrix = paymentMatrix;
                serviceProduct.isInappBrowser = productZeroNineTwo.isInappBrowser;
                serviceProduct.Deeplink = productZeroNineTwo.deeplink;
                serviceProduct.isTransferable = productZeroNineTwo.isTransferable;
                serviceProduct.campaign = productZeroNineTwo.campaign;
            }
            return serviceProduct;
        }
        /// <summary>
        /// Builds the same ProductMeta as getMetadata, field for field, from campaign metadata.
        /// </summary>
        private ProductMeta getMetadata1(CampaignModel.Metadata metadata)
        {
            ProductMeta meta = new ProductMeta();

            meta.IMG_BANNER = metadata.IMG_BANNER;
            meta.IMG_PRODUCT_SQUARE = metadata.IMG_PRODUCT_SQUARE;
            meta.VID_BANNER = metadata.VID_BANNER;
            meta.IMG_PRODUCT_PORTRAIT = metadata.IMG_PRODUCT_PORTRAIT;
            // IMG_BREAKER is filled from the square product image, because the campaign metadata
            // has no breaker image of its own.
            meta.IMG_BREAKER = metadata.IMG_PRODUCT_SQUARE;
            meta.IMG_RFU = metadata.IMG_RFU;
            meta.VID_BANNER = metadata.VID_BANNER;

            return meta;
        }

        /// <summary>
        /// Maps payment methods one to one, keeping only the code and the name, and gives back an
        /// empty list, not null, when the input is null or empty.
        /// </summary>
        private List<ProductPayment> getProductPayment(List<CampaignModel.PaymentList> paymentList)
        {
            List<ProductPayment> productPaymentsList = new List<ProductPayment>();

            if (paymentList != null && paymentList.Count > 0)
            {
                foreach (CampaignModel.PaymentList payment in paymentList)
                {
                    ProductPayment productPayment = new ProductPayment();
                    productPayment.MethodCode = payment.methodCode;
                    productPayment.MethodName = payment.methodName;

                    productPaymentsList.Add(productPayment);
                }
            }

            return productPaymentsList;
        }
        /// <summary>
        /// Maps each vendor with its price plans, and a null or empty input gives an empty list.
        /// </summary>
        private List<ProductVendor> getvendorList(List<CampaignModel.VendorList> vendorList)
        {
            List<ProductVendor> productVendors = new List<ProductVendor>();

            if (vendorList != null && vendorList.Count > 0)
            {
                foreach (CampaignModel.VendorList vendor in vendorList)
                {
                    ProductVendor productVendor = new ProductVendor();
                    // Convert.ToString changes the vendor id into the string form that
                    // ProductVendor uses.
                    productVendor.VendorId = Convert.ToString(vendor.vendorId);
                    productVendor.VendorName = vendor.vendorName;
                    List<ProductVendorPrice> vendorPrices = new List<ProductVendorPrice>();
                    // Each vendor's priceList is iterated without a null check, so every vendor
                    // needs a price list, even if it is empty.
                    foreach (CampaignModel.PriceList pricelist in vendor.priceList)
                    {
                        ProductVendorPrice vendorPrice = new ProductVendorPrice();
                        vendorPrice.PlanName = pricelist.planName;
                        vendorPrice.Price = pricelist.price;
                        vendorPrices.Add(vendorPrice);
                    }
                    productVendor.PriceList = vendorPrices;


                    productVendors.Add(productVendor);

                }
            }

            return productVendors;
        }

        /// <summary>
        /// Copies the image and video fields of campaign metadata into a ProductMeta, and all three
        /// Product mappers call it.
        /// </summary>
        private ProductMeta getMetadata(CampaignModel.Metadata metadata)
        {
            ProductMeta meta = new ProductMeta();

            meta.IMG_BANNER = metadata.IMG_BANNER;
            meta.IMG_PRODUCT_SQUARE = metadata.IMG_PRODUCT_SQUARE;
            meta.VID_BANNER = metadata.VID_BANNER;
            meta.IMG_PRODUCT_PORTRAIT = metadata.IMG_PRODUCT_PORTRAIT;
            meta.IMG_BREAKER = metadata.IMG_PRODUCT_SQUARE;
            meta.IMG_RFU = metadata.IMG_RFU;
            meta.VID_BANNER = metadata.VID_BANNER;

            return meta;
        }
        /// <summary>
        /// Does the same mapping as GetProductDataList for voice items, but without the HasVideo
        /// check, and it builds VendorList twice from the same source.
        /// </summary>
        public Product GetProductVoiceList(CampaignModel.VoiceList productZeroNineTwo)
        {
            Product serviceProduct = new Product();
            if (productZeroNineTwo != null)
            {
                serviceProduct.ProductName = productZeroNineTwo.productName;
                serviceProduct.ProductId = productZeroNineTwo.productId;
                serviceProduct.ProductRating = productZeroNineTwo.productRating;
                serviceProduct.ProductDescription = productZeroNineTwo.productDescription;
                serviceProduct.ProductPricing = productZeroNineTwo.productPrice;
                serviceProduct.CategoryId = productZeroNineTwo != null ? productZeroNineTwo.categoryId.ToString() : "";
                serviceProduct.LabelDescription = productZeroNineTwo.labelDescription;
                serviceProduct.LabelHowTo = productZeroNineTwo.labelHowTo;
                serviceProduct.LabelPricing = productZeroNineTwo.labelPricing;
                serviceProduct.Metadata = getMetadata(productZeroNineTwo.metadata);
                serviceProduct.ButtonBuy = productZeroNineTwo.buttonBuy;
                serviceProduct.RedirectLink = productZeroNineTwo.redirectLink;
                serviceProduct.IsRedirectToLink = productZeroNineTwo.isRedirectToLink;
                serviceProduct.PaymentList = getProductPayment(productZeroNineTwo.paymentList);
                serviceProduct.VendorList = getvendorList(productZeroNineTwo.vendorList);
                serviceProduct.DownloadLink = productZeroNineTwo.buttonBuy;
                serviceProduct.isTransferable = productZeroNineTwo.isDownloadLink ? 1 : 0;
                serviceProduct.ProductHowTo = productZeroNineTwo.productHowTo;
                int[] paymentMatrix = new int[4];
                int i = 0;
                foreach (int matrix in productZeroNineTwo.paymentMatrix)
                {
                    paymentMatrix[i++] = matrix;
                }
                serviceProduct.PaymentMatrix = paymentMatrix;
                serviceProduct.isInappBrowser = productZeroNineTwo.isInappBrowser;
                serviceProduct.Deeplink = productZeroNineTwo.deeplink;
                serviceProduct.VendorList = getvendorList(productZeroNineTwo.vendorList);
                serviceProduct.isTransferable = productZeroNineTwo.isTransferable;
                serviceProduct.campaign = productZeroNineTwo.campaign;
            }
            return serviceProduct;
        }

        /// <summary>
        /// Fetches the campaign, fills the flat product list and the three section collections,
        /// adjusts the display fields of each item, sets the ItemsSource of every list, and then
        /// sets which sections are visible.
        /// </summary>
        public async void Get092Campaign()
        {
            try
            {
                // The busy indicator stays on until one of the three exits below turns it off: the
                // empty-response alert, the normal end, or the catch.
                isbusy.IsVisible = true;
                CampaignModel.CampaignRootMopdel result = await AccountService.Get092();
                List<CampaignModel.DataList> dataItems = result.dataList;
                List<CampaignModel.VoiceList> voiceItems = result.voiceList;
                List<CampaignModel.ComboList> comboItems = result.comboList;
                // Each of the three lists must be non-null for this check to work, and if all
                // three are empty the page shows a no-data alert and stops before any list is
                // bound.
                if (dataItems.Count == 0 && voiceItems.Count == 0 && comboItems.Count == 0)
                {
                    await DisplayAlert(string.Empty, TextResources.SorryNoData, TextResources.OK);
                    isbusy.IsVisible = false;
                    return;
                }

                // Product objects for the flat list are added in a fixed order: all data items
                // first, then combo, then voice.
                foreach (CampaignModel.DataList dataItem in new ObservableCollection<CampaignModel.DataList>(result.dataList))
                {
                    _productList.Add(GetProductDataList(dataItem));
                }
                foreach (CampaignModel.ComboList comboItem in new ObservableCollection<CampaignModel.ComboList>(result.comboList))
                {
                    _productList.Add(GetProductComboList(comboItem));
                }
                foreach (CampaignModel.VoiceList voiceItem in new ObservableCollection<CampaignModel.VoiceList>(result.voiceList))
                {
                    _productList.Add(GetProductVoiceList(voiceItem));
                }

                // Each grid gets a new ObservableCollection built from the response list, and the
                // loops below change the items in these collections before they are bound.
                _CampaignViewModel.DataListCollection = new ObservableCollection<CampaignModel.DataList>(result.dataList);
                _CampaignViewModel.ComboListCollection = new ObservableCollection<CampaignModel.ComboList>(result.comboList);
                _CampaignViewModel.VoiceListCollection = new ObservableCollection<CampaignModel.VoiceList>(result.voiceList);

                foreach (CampaignModel.DataList dataItem in _CampaignViewModel.DataListCollection)
                {
                    // A buttonBuy of "0" is replaced with the item's price so the button shows the
                    // price. For example, buttonBuy "0" with productPrice "10" becomes "10", while
                    // any other value is left as it is.
                    if (!string.IsNullOrEmpty(dataItem.buttonBuy) && dataItem.buttonBuy == "0")
                    {
                        dataItem.buttonBuy = dataItem.productPrice;
                    }
                    // The portrait image is used as the grid thumbnail, so every item's metadata
                    // must be present here as well.
                    dataItem.image = dataItem.metadata.IMG_PRODUCT_PORTRAIT;
                    // The tile height is the computed tile width times the portrait
                    // width-to-height ratio, so both are read from the page size at the moment the
                    // load finishes.
                    dataItem.Hieght = _itemWidth * Constant.IMG_POTRAIT_WIDTH_TO_HEIGHT_RATIO;
                    dataItem.Witdh = _itemWidth;
                }
                // ItemsSource is set only after the loop, so the grid receives items whose price
                // and size fields are already adjusted.
                DataList.ItemsSource = _CampaignViewModel.DataListCollection;

                foreach (CampaignModel.ComboList comboItem in _CampaignViewModel.ComboListCollection)
                {
                    if (!string.IsNullOrEmpty(comboItem.buttonBuy) && comboItem.buttonBuy == "0")
                    {
                        comboItem.buttonBuy = comboItem.productPrice;
                    }
                    comboItem.image = comboItem.metadata.IMG_PRODUCT_PORTRAIT;
                    comboItem.Hieght = _itemWidth * Constant.IMG_POTRAIT_WIDTH_TO_HEIGHT_RATIO;
                    comboItem.Witdh = _itemWidth;
                }
                ComboList.ItemsSource = _CampaignViewModel.ComboListCollection;

                foreach (CampaignModel.VoiceList voiceItem in _CampaignViewModel.VoiceListCollection)
                {
                    if (!string.IsNullOrEmpty(voiceItem.buttonBuy) && voiceItem.buttonBuy == "0")
                    {
                        voiceItem.buttonBuy = voiceItem.productPrice;
                    }
                    voiceItem.image = voiceItem.metadata.IMG_PRODUCT_PORTRAIT;
                    voiceItem.Hieght = _itemWidth * Constant.IMG_POTRAIT_WIDTH_TO_HEIGHT_RATIO;
                    voiceItem.Witdh = _itemWidth;
                }
                VoiceList.ItemsSource = _CampaignViewModel.VoiceListCollection;

                productListView.ItemsSource = _productList;

                // hasData becomes true if any one section is shown, and each section's label, grid
                // and extra label are turned on together.
                bool hasData = false;
                if (_CampaignViewModel.DataListCollection != null && _CampaignViewModel.DataListCollection.Count > 0)
                {
                    DataLabel.IsVisible = true;
                    DataList.IsVisible = true;
                    DataLabelone.IsVisible = true;
                    hasData = true;
                }
                if (_CampaignViewModel.ComboListCollection != null && _CampaignViewModel.ComboListCollection.Count > 0)
                {
                    ComboLabel.IsVisible = true;
                    ComboList.IsVisible = true;
                    ComboLabelthree.IsVisible = true;
                    hasData = true;
                }
                if (_CampaignViewModel.VoiceListCollection != null && _CampaignViewModel.VoiceListCollection.Count > 0)
                {
                    VoiceLabel.IsVisible = true;
                    VoiceList.IsVisible = true;
                    VoiceLabeltwo.IsVisible = true;
                    hasData = true;
                }
                // If no section was shown, the page falls back to a plain toast in place of the
                // alert used earlier.
                if (!hasData)
                {
                    App.Toast.SendToast("No data found");
                }
                isbusy.IsVisible = false;
            }
            catch (Exception ex)
            {
                await DisplayAlert(string.Empty, TextResources.SorryNoData, TextResources.OK);
                isbusy.IsVisible = false;
            }
        }

        /// <summary>
        /// Works out the tile width from the shorter side of the main page, minus 10, divided into
        /// two or three columns, minus 10 more. For example, on a 400 by 800 page the three-column
        /// value is (400-10)/3-10 = 120 and the two-column value is (400-10)/2-10 = 185.
        /// </summary>
        private double _itemWidth
        {
            get
            {
                {
                    var value = 0.0;
                    if (IsRfu)
                    {
                        value = Application.Current.MainPage.Width < Application.Current.MainPage.Height
                            ? (Application.Current.MainPage.Width - 10) /2 - 10
                            : (Application.Current.MainPage.Height - 10) /2 - 10;
                    }
                    else
                    {
                        value = Application.Current.MainPage.Width < Application.Current.MainPage.Height
                            ? (Application.Current.MainPage.Width - 10) / 3 - 10
                            : (Application.Current.MainPage.Height - 10) / 3 - 10;
                    }

                    return value;
                }
            }
        }

        /// <summary>
        /// Closes the flyout menu and goes back to the main page, and any error is only logged.
        /// </summary>
        private void Logo_Tapped(object sender, EventArgs e)
        {
            try
            {
                App.Root.IsPresented = false;
                App.Root.BackToMainPage();
            }
            catch (Exception ex)
            {
                DebugHelper.WriteLine("NavigationRendererLogo_Tapped() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }


        }

        /// <summary>
        /// Does the same as Logo_Tapped, so going back from this page always returns to the main
        /// page and not to the previous page on the stack.
        /// </summary>
        private void back_tapped(object sender, EventArgs e)
        {
            try
            {
                App.Root.IsPresented = false;
                App.Root.BackToMainPage();
            }

            catch (Exception ex)
            {
                DebugHelper.WriteLine("NavigationRendererLogo_Tapped() ===> " + ex.Message + "\n" + ex.StackTrace, true);
            }
        }
        /// <summary>
        /// Does nothing when it is raised.
        /// </summary>
        private void button_tapped(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Makes a short row taller once. If the grid's HeightRequest is below 250, it is set to
        /// the current height plus 100 and the parent ViewCell is told to measure itself again. For
        /// example, an unset request with a height of 180 becomes 280, and later calls leave it
        /// unchanged.
        /// </summary>
        private void Handle_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            try
            {
                var _grid = sender as Grid;
                // The ViewCell is expected to be two levels above the grid, and if the sender is
                // not a Grid or the parents are not arranged that way, the exception is caught and
                // ignored.
                var viewCell = _grid.Parent.Parent as ViewCell;

                if (_grid.HeightRequest < 250)
                {
                    _grid.HeightRequest = _grid.Height + 100;
                    viewCell.ForceUpdateSize();
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Does nothing when a child element is added.
        /// </summary>
        private void Handle_ChildAdded(object sender, ElementEventArgs e)
        {

        }
    }
}
