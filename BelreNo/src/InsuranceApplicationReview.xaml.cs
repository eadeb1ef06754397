/*
 * Shows a read-only summary of a motor, life or gadget insurance application and builds the
 * request that is passed on to the payment flow. Each constructor that takes data stores the
 * product data and calls one Init method. That method reveals the matching layout and fills the
 * shared header, terms and price. It also wires a "click here" span that goes back and fills
 * insuranceCreate. When the continue button is clicked, the handler checks approval and login,
 * converts the product data into a Product, and hands it with insuranceCreate to
 * PaymentMatrixHelper at step 1.
 */
using System;
using System.Collections.Generic;
using BelreNo.Controls;
using BelreNo.Localization;
using BelreNo.Pages.BasePages;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using BelreNo.EventArguments;

namespace BelreNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InsuranceApplicationReview : NewBasePage
    {
        /// <summary>
        /// Supplied by the data-taking constructors. The Init methods read its product and partner
        /// IDs, and the continue handler reads its payment matrix, payment list and premium.
        /// </summary>
        private InsuranceProductData insuranceProdData;
        /// <summary>
        /// Built by whichever Init method runs and passed as-is to the payment flow. The
        /// parameterless constructor leaves it and insuranceProdData null.
        /// </summary>
        private InsuranceCreateRequest insuranceCreate;
        /// <summary>
        /// Only wires the back action, so no layout is revealed and no request is built.
        /// </summary>
        public InsuranceApplicationReview() : base(ProductCategoryEnum.Home)
        {
            InitializeComponent();
            // The back action just pops this page off the navigation stack.
            BackAction = new Action(async () =>
            {
                await Navigation.PopAsync();
            });
        }

        /// <summary>
        /// insuranceProdData is assigned before InitMotor runs because InitMotor reads its IDs;
        /// swapping these lines would throw a NullReferenceException.
        /// </summary>
        public InsuranceApplicationReview(InsuranceApplicationReviewMotorData data, InsuranceProductData insuranceProdData) : base(ProductCategoryEnum.Home)
        {
            InitializeComponent();
            this.insuranceProdData = insuranceProdData;
            BackAction = new Action(async () =>
            {
                await Navigation.PopAsync();
            });
            
            InitMotor(data);
        }
        
        public InsuranceApplicationReview(InsuranceApplicationReviewLifeData data, InsuranceProductData insuranceProdData) : base(ProductCategoryEnum.Home)
        {
            InitializeComponent();
            this.insuranceProdData = insuranceProdData;
            BackAction = new Action(async () =>
            {
                await Navigation.PopAsync();
            });
            
            InitLife(data);
        }
        
        public InsuranceApplicationReview(InsuranceApplicationReviewGadgetData data, InsuranceProductData insuranceProdData) : base(ProductCategoryEnum.Home)
        {
            InitializeComponent();
            this.insuranceProdData = insuranceProdData;
            BackAction = new Action(async () =>
            {
                await Navigation.PopAsync();
            });
            
            InitGadget(data);
        }
        
        /// <summary>
        /// Dates are written as yyyy-MM-dd for both the label and the request, so a DOB of 5 March
        /// 1990 becomes "1990-03-05" in both places.
        /// </summary>
        private void InitMotor(InsuranceApplicationReviewMotorData data)
        {
            HideAllLayout();
            layoutMotor.IsVisible = true;
            
            imageLogo.Source = data.ImageLogo;
            labelProductName.Text = data.PartnerName;
            labelProductDescription.Text = data.PartnerDescription;
            labelFullNameValue.Text = data.FullName;
            labelDOBValue.Text = data.DOB.ToString("yyyy-MM-dd");
            labelEmailValue.Text = data.Email;
            labelMobileNoValue.Text = data.MobileNo;
            labelCarFrameNumberValue.Text = data.FrameNo;
            labelCarBrandValue.Text = data.Brand;
            labelCarTypeValue.Text = data.BrandType;
            labelYoMValue.Text = data.YearAssembly;
            // Terms lines are joined with single spaces and every backslash is stripped before
            // being shown as HTML. For example, "<p>A</p>" and "<p>B</p>" become "<p>A</p>
            // <p>B</p>".
            webView.Source = new HtmlWebViewSource
            {
                Html = string.Join(" ",data.TnC).Replace("\\", string.Empty)
            };
            labelHarga.Text = data.Harga;
            
            // Tapping the span pops back to the previous page. Init runs once per page instance,
            // so the span gets a single recognizer.
            spanClickHere.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(async () =>
                {
                    await Navigation.PopAsync();
                })
            });
            
            // Product and partner identifiers come from insuranceProdData and applicant details
            // come from the form data. The mobile number fills both PhoneNo and InputMSISDN, and
            // "motor" is written to both InsuranceType and ProductType.
            this.insuranceCreate = new InsuranceCreateRequest();
            insuranceCreate.ProductId = this.insuranceProdData.ProductId;
            insuranceCreate.DOB = data.DOB.ToString("yyyy-MM-dd");
            insuranceCreate.Name = data.FullName;
            insuranceCreate.ProductName = this.insuranceProdData.ProductName;
            insuranceCreate.PartnerId = this.insuranceProdData.PartnerId;
            insuranceCreate.EmailId = data.Email;
            insuranceCreate.PhoneNo = data.MobileNo;
            insuranceCreate.VehicleChasisNo = data.FrameNo;
            insuranceCreate.VehicleType = data.BrandType;
            insuranceCreate.VehicleYear = data.YearAssembly;
            insuranceCreate.VehicleMaker = data.Brand;
            insuranceCreate.InputMSISDN = data.MobileNo;
            insuranceCreate.InsuranceType = "motor";
            insuranceCreate.ProductType = "motor";
        }
        
        /// <summary>
        /// Same flow as InitMotor but for the life layout and its own labels; the ID number is sent
        /// as KTPId and both type fields are "life".
        /// </summary>
        private void InitLife(InsuranceApplicationReviewLifeData data)
        {
            HideAllLayout();
            layoutLife.IsVisible = true;
            
            imageLogo.Source = data.ImageLogo;
            labelProductName.Text = data.PartnerName;
            labelProductDescription.Text = data.PartnerDescription;
            
            labelFullNameLifeValue.Text = data.Fullname;
            labelDOBLifeValue.Text = data.DOB.ToString("yyyy-MM-dd");
            labelEmailLifeValue.Text = data.Email;
            labelMobileNoLifeValue.Text = data.MobileNo;
            labelIDNumberLifeValue.Text = data.IdNumber;
            webView.Source = new HtmlWebViewSource
            {
                Html =  string.Join(" ",data.TnC).Replace("\\", string.Empty)
            };
            labelHarga.Text = data.Harga;

            spanClickHereLife.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(async () =>
                {
                    await Navigation.PopAsync();
                })
            });
            
            // Unlike the motor request, no vehicle fields are set here; only identity, contact and
            // product fields are set.
            this.insuranceCreate = new InsuranceCreateRequest();
            insuranceCreate.PartnerId = this.insuranceProdData.PartnerId;
            insuranceCreate.ProductId = this.insuranceProdData.ProductId;
            insuranceCreate.ProductName = this.insuranceProdData.ProductName;
            insuranceCreate.Name = data.Fullname;
            insuranceCreate.DOB = data.DOB.ToString("yyyy-MM-dd");
            insuranceCreate.EmailId = data.Email;
            insuranceCreate.PhoneNo = data.MobileNo;
            insuranceCreate.InputMSISDN = data.MobileNo;
            insuranceCreate.KTPId = data.IdNumber;
            insuranceCreate.InsuranceType = "life";
            insuranceCreate.ProductType = "life";
        }
        
        /// <summary>
        /// Gadget variant: invoice number, purchase date, brand and model go to the gadget request
        /// fields. ProductName here is taken from data.PartnerName rather than from
        /// insuranceProdData.
        /// </summary>
        private void InitGadget(InsuranceApplicationReviewGadgetData data)
        {
            HideAllLayout();
            layoutGadget.IsVisible = true;
            
            imageLogo.Source = data.ImageLogo;
            labelProductName.Text = data.PartnerName;
            labelProductDescription.Text = data.PartnerDescription;
            
            labelFullNameGadgetValue.Text = data.Fullname;
            labelIDNumberGadgetValue.Text = data.IdNumber;
            labelMobileNoGadgetValue.Text = data.MobileNo;
            labelEmailGadgetValue.Text = data.Email;
            labelInvoiceNoGadgetValue.Text = data.InvoiceNo;
            labelGadgetBrandValue.Text = data.Brand;
            labelGadgetTypeValue.Text = data.BrandType;
            // The purchase date uses the same yyyy-MM-dd format on screen as in
            // GadgetPurchaseInvoiceDate below.
            labelPurchaseDate.Text = data.BuyDate.ToString("yyyy-MM-dd");
            webView.Source = new HtmlWebViewSource
            {
                Html =  string.Join(" ",data.TnC).Replace("\\", string.Empty)
            };
            labelHarga.Text = data.Harga;
            
            spanClickHereGadget.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(async () =>
                {
                    await Navigation.PopAsync();
                })
            });
            
            this.insuranceCreate = new InsuranceCreateRequest();
            insuranceCreate.ProductId = this.insuranceProdData.ProductId;
            insuranceCreate.ProductName = data.PartnerName;
            insuranceCreate.PartnerId = this.insuranceProdData.PartnerId;
            insuranceCreate.Name = data.Fullname;
            insuranceCreate.KTPId = data.IdNumber;
            insuranceCreate.PhoneNo = data.MobileNo;
            insuranceCreate.EmailId = data.Email;
            insuranceCreate.GadgetPurchaseInvoiceNo = data.InvoiceNo;
            insuranceCreate.GadgetPurchaseInvoiceDate = data.BuyDate.ToString("yyyy-MM-dd");
            insuranceCreate.GadgetBrand = data.Brand;
            insuranceCreate.GadgetModel = data.BrandType;
            insuranceCreate.PhoneNo = data.MobileNo;
            insuranceCreate.InputMSISDN = data.MobileNo;
            insuranceCreate.InsuranceType = "gadget";
            insuranceCreate.ProductType = "gadget";
        }

        /// <summary>
        /// Each Init method calls this first, so exactly one of the three layouts is visible
        /// afterward.
        /// </summary>
        private void HideAllLayout()
        {
            layoutMotor.IsVisible = false;
            layoutLife.IsVisible = false;
            layoutGadget.IsVisible = false;
        }

        /// <summary>
        /// async void event handler, so the try/catch below is what keeps an exception from
        /// escaping the UI event.
        /// </summary>
        private async void ButtonLanjut_OnClicked(object sender, EventArgs e)
        {
            try
            {
                // If the approval radio item is not selected, the click does nothing and shows no
                // message.
                if (!chkApproved.IsSelectedRadioButton)
                {
                    return;
                }
                
                // An unauthenticated user is asked to log in, and "Yes" opens the login page.
                // Either answer ends the handler, so the user must tap continue again after
                // logging in.
                if (!App.Identity.IsAuthenticated)
                {
                    if (await App.Root?.RootDetail?.DisplayAlert(TextResources.Sorry, TextResources.PleaseLogin, TextResources.Yes, TextResources.No))
                    {
                        NavigationService.OpenLoginPage();
                    }
                    return;
                }
                
                // The payment matrix arrives as strings and is converted to ints, so ["1","3"]
                // becomes [1, 3]. A non-numeric entry throws a FormatException that the catch
                // below turns into a toast.
                List<int> paymentMatrix = new List<int>();

                foreach (string x in insuranceProdData.PaymentMatrix)
                {
                    paymentMatrix.Add(Convert.ToInt32(x));
                }
                
                Product insuranceProduct = new Product();
                insuranceProduct.ProductName = insuranceProdData.ProductName;
                insuranceProduct.ProductId = insuranceProdData.ProductId;
                insuranceProduct.VendorList = new List<ProductVendor>();
                insuranceProduct.PaymentMatrix = paymentMatrix.ToArray();
                // The loop breaks after its first pass, so exactly one vendor is added when
                // PaymentList is non-empty and none when it is empty. The vendor's ID, name and
                // single price entry all come from insuranceProdData, not from the payment item.
                foreach (var data in insuranceProdData.PaymentList)
                {
                    ProductVendor productVendor = new ProductVendor();
                    productVendor.VendorId = insuranceProdData.PartnerId;
                    productVendor.VendorName = insuranceProdData.PartnerName;
                    productVendor.PriceList = new List<ProductVendorPrice>();
                    productVendor.PriceList.Add(new ProductVendorPrice()
                    {
                        PlanName = insuranceProdData.ProductName,
                        Price = insuranceProdData.PremiumAmount
                    });

                    insuranceProduct.VendorList.Add(productVendor);
                    break;
                }
                insuranceProduct.PaymentList = new List<ProductPayment>();
                // Every payment method is copied across with its code and name, plus a Rest flag
                // converted from a string.
                foreach (var data in insuranceProdData.PaymentList)
                {
                    // Rest is false when null or empty; otherwise it is parsed as an int and any
                    // nonzero value counts as true. For example, "0" gives false while "1" and "2"
                    // give true, and a value like "true" throws and is caught below.
                    bool rest = true;
                    if (String.IsNullOrEmpty(data.Rest))
                    {
                        rest = false;
                    }
                    else
                    {
                        rest = Convert.ToBoolean(Convert.ToInt32(data.Rest));
                    }
                    ProductPayment productPayment = new ProductPayment()
                    {
                        MethodCode = data.MethodCode,
                        MethodName = data.MethodName,
                        Rest = rest
                    };
                    insuranceProduct.PaymentList.Add(productPayment);
                }

                
                // Hands the assembled product and the request built by Init to the payment flow,
                // starting at step 1.
                await PaymentMatrixHelper.NavigateToStep(insuranceProduct, 1, true, insuranceCreate);
            }
            catch (Exception exception)
            {
                // Any failure in the handler, including parse errors and navigation errors, is
                // shown to the user as a toast containing the message and stack trace.
                ToastHelper.SendToast(exception.Message + "\n" + exception.StackTrace);
            }
        }

        private void RadioButtonItem_RadioItemTapped(object sender, RadioItemChangedEventArgs e)
        {
            
        }
    }
}
