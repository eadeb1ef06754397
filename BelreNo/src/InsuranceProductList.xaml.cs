/*
 * Shows the insurance products of one category. The constructor turns a code into a product type.
 * Each time the page appears, it fetches that type's products from the server and fills the list
 * view, whose template binds each item's two buttons to its ProductId. The first product's banner
 * URL becomes the header image. The button handlers read the tapped ProductId back, find the
 * matching item in the list's items source and push either the detail page or the application
 * form, while a failed load shows a toast and closes the page.
 */
using BelreNo.Utils.Helpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XamEffects;

namespace BelreNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InsuranceProductList : BaseProductPage
    {
        private ProductContentPageViewModel _listBannerCard;

        /// <summary>
        /// Set once in the constructor and passed unchanged to the server request and to the
        /// application form; with the parameterless constructor or an unmatched code it keeps the
        /// enum's default value.
        /// </summary>
        InsuranceProductType productType;


        public ProductContentPageViewModel ListBannerCard
        {
            get { return _listBannerCard; }
            // Always raises the change notification, even when the same value is assigned again,
            // so bound views refresh.
            set
            {
                _listBannerCard = value;
                OnPropertyChanged(nameof(ListBannerCard));
            }
        }

        /// <summary>
        /// Rebuilt from scratch by every load; the list view's ItemsSource points at the current
        /// instance, which the button handlers read back.
        /// </summary>
        ObservableCollection<InsuranceProductData> ProductDataList;

        public InsuranceProductList()
        {
            InitializeComponent();


        }

        /// <summary>
        /// Maps the category code by exact, case-sensitive match: "H4" gives Motor, "H5" Gadget and
        /// "H6" Life. Any other code leaves the default, and a null code throws on the first Equals
        /// call.
        /// </summary>
        public InsuranceProductList(string insuranceCode)
        {
            InitializeComponent();
            if (insuranceCode.Equals("H4"))
                productType = InsuranceProductType.Motor;
            else if (insuranceCode.Equals("H5"))
                productType = InsuranceProductType.Gadget;
            else if (insuranceCode.Equals("H6"))
                productType = InsuranceProductType.Life;

        }

        public override void OnHomeIconClicked()
        {
            // Returns to the previous page on the navigation stack.
            Navigation.PopAsync();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            GoogleAnalyticService.TrackPage(this);

            // LoadVendorData is async void and not awaited, so the next line finishes the loading
            // indicator right after the request starts rather than when data arrives. Because this
            // runs on every appearance, coming back from the detail or form page fetches and
            // rebuilds the list again.
            LoadVendorData();
            activityLayout.LoadingFinish(1000);
        }

        InsuranceProductResponse GetDummyProductResponse()
        {
            InsuranceProductResponse dummyResponse = new InsuranceProductResponse();
            dummyResponse.Data = new List<InsuranceProductData>();
            dummyResponse.Data.Add(new InsuranceProductData
            {
                BannerUrl = "http://assets.example/images/20201123_heart-banner.png",
                ProductId = "1",
                PartnerName = "Testing partner",
                ProductDesc = "Lorem ipsum dolor sit amet, consectetur adipiscing elit. Morbi ullamcorper leo sit amet est pulvinar ullamcorper. Proin lacus mi, consequat at erat non, efficitur ornare nulla. Quisque volutpat massa ac sapien auctor vulputate. Fusce a volutpat neque, at scelerisque lectus. In ut porta magna, quis ultricies metus.",
                ProductName = "Lorem Ipsum",
                ProductType = "gadget",
                PartnerLogo = "http://assets.example/images/partner-logo.png",
                Details = new List<InsuranceProductDetailData>
                {
                    new InsuranceProductDetailData
                    {
                        Claim = new List<string>
                        {
                            "Lorem ipsum dolor sit amet, consectetur adipiscing elit. Morbi ullamcorper leo sit amet est pulvinar ullamcorper. Proin lacus mi, consequat at erat non, efficitur ornare nulla. Quisque volutpat massa ac sapien auctor vulputate. Fusce a volutpat neque, at scelerisque lectus. In ut porta magna, quis ultricies metus."
                        },
                        Services = new List<string>
                        {
                            "Lorem ipsum dolor sit amet, consectetur adipiscing elit. Morbi ullamcorper leo sit amet est pulvinar ullamcorper. Proin lacus mi, consequat at erat non, efficitur ornare nulla. Quisque volutpat massa ac sapien auctor vulputate. Fusce a volutpat neque, at scelerisque lectus. In ut porta magna, quis ultricies metus."
                        },
                        Tnc = new List<string>
                        {
                            "Lorem ipsum dolor sit amet, consectetur adipiscing elit. Morbi ullamcorper leo sit amet est pulvinar ullamcorper. Proin lacus mi, consequat at erat non, efficitur ornare nulla. Quisque volutpat massa ac sapien auctor vulputate. Fusce a volutpat neque, at scelerisque lectus. In ut porta magna, quis ultricies metus."
                        }
                    }
                }
            });

            dummyResponse.Data.Add(new InsuranceProductData
            {
                BannerUrl = "http://assets.example/images/20201123_heart-banner.png",
                ProductId = "2",
                PartnerName = "Testing partner",
                ProductDesc = "Lorem ipsum dolor sit amet, consectetur adipiscing elit. Morbi ullamcorper leo sit amet est pulvinar ullamcorper. Proin lacus mi, consequat at erat non, efficitur ornare nulla. Quisque volutpat massa ac sapien auctor vulputate. Fusce a volutpat neque, at scelerisque lectus. In ut porta magna, quis ultricies metus.",
                ProductName = "Lorem Ipsum 2",
                ProductType = "gadget",
                PartnerLogo = "http://assets.example/images/partner-logo.png",
                Details = new List<InsuranceProductDetailData>
                {
                    new InsuranceProductDetailData
                    {
                        Claim = new List<string>
                        {
                            "Lorem ipsum dolor sit amet, consectetur adipiscing elit. Morbi ullamcorper leo sit amet est pulvinar ullamcorper. Proin lacus mi, consequat at erat non, efficitur ornare nulla. Quisque volutpat massa ac sapien auctor vulputate. Fusce a volutpat neque, at scelerisque lectus. In ut porta magna, quis ultricies metus."
                        },
                        Services = new List<string>
                        {
                            "Lorem ipsum dolor sit amet, consectetur adipiscing elit. Morbi ullamcorper leo sit amet est pulvinar ullamcorper. Proin lacus mi, consequat at erat non, efficitur ornare nulla. Quisque volutpat massa ac sapien auctor vulputate. Fusce a volutpat neque, at scelerisque lectus. In ut porta magna, quis ultricies metus."
                        },
                        Tnc = new List<string>
                        {
                            "Lorem ipsum dolor sit amet, consectetur adipiscing elit. Morbi ullamcorper leo sit amet est pulvinar ullamcorper. Proin lacus mi, consequat at erat non, efficitur ornare nulla. Quisque volutpat massa ac sapien auctor vulputate. Fusce a volutpat neque, at scelerisque lectus. In ut porta magna, quis ultricies metus."
                        }
                    }
                }
            });

            return dummyResponse;
        }

        async void LoadVendorData()
        {
            // Suspends here without blocking the UI; the rest of the method resumes after the
            // server answers.
            var response = await InsuranceService.GetInsuranceProducts(productType);
            this.ProductDataList = new ObservableCollection<InsuranceProductData>();
            // A missing response and a missing Data list end the same way: a toast, then popping
            // this page, with the list view's items source left unchanged.
            if (response == null)
            {
                ToastHelper.SendToast("Response from server null");
                Navigation.PopAsync();
                return;
            }
            if (response.Data == null)
            {
                ToastHelper.SendToast("Data from server null");
                Navigation.PopAsync();
                return;
            }
            // Copies the items so the list view binds to an observable collection rather than the
            // response's own list.
            foreach (var pintar in response.Data)
            {
                this.ProductDataList.Add(pintar);
            }
            // The banner comes only from the first product; with an empty list it keeps whatever
            // source it already had.
            if (response.Data.Count > 0)
            {
                var product = response.Data[0];
                bannerImage.Source = product.BannerUrl;
            }
            // Assigned after filling, so the view receives the complete collection in one step.
            this.listViewVendor.ItemsSource = ProductDataList;
        }

        /// <summary>
        /// Handles the choose button. Its CommandParameter is bound to the item's ProductId, so
        /// tapping it on the product with id "2" passes "2". That id is matched against the current
        /// items and, if found, opens the application form with this page's product type, the id
        /// and the product.
        /// </summary>
        async void ListViewItemButton_OnTapped(object sender, EventArgs e)
        {
            try
            {
                var button = sender as Button;
                string productid = button.CommandParameter.ToString();
                var dataSource = (ObservableCollection<InsuranceProductData>)listViewVendor.ItemsSource;
                // SingleOrDefault throws if two items share the id; that exception, like a sender
                // that is not a Button, lands in the catch below.
                var product = dataSource.SingleOrDefault(pintar => pintar.ProductId == productid);

                if (product != null)
                    await Navigation.PushAsync(new InsuranceApplicationForm(this.productType, productid, product));
                else ToastHelper.SendToast("Product ID no found on list. Product count " + dataSource?.Count.ToString());
            }
            catch (Exception exception)
            {
                // Failures are only written to the console; the user sees no message.
                MessageHelper.Console(exception);
            }
        }

        /// <summary>
        /// Same lookup as the choose handler, but opens the detail page with just the found
        /// product.
        /// </summary>
        async void ListViewItemDetailButton_OnTapped(object sender, EventArgs e)
        {
            try
            {
                var button = sender as Button;
                string productid = button.CommandParameter.ToString();
                var dataSource = (ObservableCollection<InsuranceProductData>)listViewVendor.ItemsSource;
                // Matches by exact string equality against the ids of the items currently shown,
                // so a list rebuilt by a later load is searched as it is now.
                var product = dataSource.SingleOrDefault(pintar => pintar.ProductId == productid);

                if (product != null)
                    await Navigation.PushAsync(new InsuranceProductDetail(product));
                else ToastHelper.SendToast("Product ID no found on list. Product count " + dataSource?.Count.ToString());
            }
            catch (Exception exception)
            {
                MessageHelper.Console(exception);
            }
        }

        public override Task LoadMore(bool isFromLoad = false)
        {
            return null;
        }
    }
}
