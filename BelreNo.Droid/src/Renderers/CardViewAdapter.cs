/*
 * Feeds a ViewPager with product cards built from the Forms control's ItemsSource, which is read
 * as an ObservableCollection<ProductViewModel> both for the page count and for each item.
 * InstantiateItem inflates the banner_slider layout for a position and colors it from the
 * control's IsRFU, CategoryEnum and IsHome flags. It also wires the card tap, the buy button and
 * the video icon to the item's commands or to the redirect, redeem and purchase flows. The
 * constructor subscribes to collection changes so that any change triggers NotifyDataSetChanged,
 * and Dispose unsubscribes and releases the stored renderers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Support.V7.Widget;
using CarouselView.FormsPlugin.Abstractions;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using BelreNo;
using BelreNo.Droid.Renderers;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using FFImageLoading;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Object = Java.Lang.Object;
using View = Android.Views.View;
using Button = Android.Widget.Button;

namespace BelreNo.Droid.Renderers
{
    public class CardViewAdapter : PagerAdapter
    {
        private CardViewForms _element;
        /// <summary>
        /// Keyed renderer store that Dispose walks, tearing each renderer down through
        /// DisposeRender before clearing it.
        /// </summary>
        private readonly IDictionary<object, IVisualElementRenderer> _dicViews = new Dictionary<object, IVisualElementRenderer>();
        /// <summary>
        /// Holds only the listener created by the most recent InstantiateItem call; each page's
        /// video icon keeps its own listener reference.
        /// </summary>
        ImageButton imageButton;
        /// <summary>
        /// Kept so Dispose can unsubscribe the same handler; null when ItemsSource does not raise
        /// change notifications.
        /// </summary>
        INotifyCollectionChanged _collectionChanged;
        Context context;

        public override int Count
        {
            get
            {
                // The as-cast yields null when ItemsSource is not an
                // ObservableCollection<ProductViewModel>, so reading Count then throws.
                return (_element.ItemsSource as ObservableCollection<ProductViewModel>).Count;
            }
        }

        public CardViewAdapter(Context context, CardViewForms control, ViewPager viewPage)
        {
            _element = control;
            this.context = context;
            _collectionChanged = _element.ItemsSource as INotifyCollectionChanged;
            // The handler is attached only when the source is observable; otherwise Count is
            // re-read only when the pager asks for it.
            if (_collectionChanged != null)
            {
                _collectionChanged.CollectionChanged += _collectionChanged_CollectionChanged;
            }
        }

        public override bool IsViewFromObject(View view, Object @object)
        {
            // InstantiateItem returns the inflated view itself as the page key, so reference
            // equality identifies the page.
            return view == @object;
        }

        public override Object InstantiateItem(ViewGroup container, int position)
        {
            // Inflated with a null root; the view is attached to the container explicitly at the
            // end of this method.
            var view = (context.GetSystemService(Context.LayoutInflaterService) as LayoutInflater).Inflate(Resource.Layout.banner_slider, null);

            var item = (_element.ItemsSource as ObservableCollection<ProductViewModel>).ElementAt(position);

            var card_view_layout = view.FindViewById<CardView>(Resource.Id.card_view_layout);

            // IsRFU takes precedence and gives white; otherwise only a Deposit card outside home
            // gets #404041. For example, IsRFU false, Deposit and IsHome false gives #404041,
            // while IsHome true gives white.
            card_view_layout.SetBackgroundColor((_element.IsRFU == true) ? Android.Graphics.Color.White :
                                        (_element.CategoryEnum == ProductCategoryEnum.Deposit && !_element.IsHome) ? Android.Graphics.Color.ParseColor("#404041") :
                                        Android.Graphics.Color.White
                                        );

            card_view_layout.Click += (sender, e) =>
            {
                // The lambda captures this position's item; DetailCommand runs with a null
                // parameter here, while the video icon passes true.
                item?.DetailCommand?.Execute(null);
            };

            TextView title_Text = view.FindViewById<TextView>(Resource.Id.title_Text);

            title_Text.Text = item.Name;

            // Same precedence as the background: #777777 unless the card is a Deposit card outside
            // home, which gets #c2c2c2.
            title_Text.SetTextColor((_element.IsRFU == true) ? Android.Graphics.Color.ParseColor("#777777") :
                                (_element.CategoryEnum == ProductCategoryEnum.Deposit) ? ( (_element.IsHome) ? Android.Graphics.Color.ParseColor("#777777") : Android.Graphics.Color.ParseColor("#c2c2c2") ) :
                                Android.Graphics.Color.ParseColor("#777777")
                                );

            RatingBar imgRating = view.FindViewById<RatingBar>(Resource.Id.imgRating);
            imgRating.Rating = (float)(item.Product.ProductRating);

            Button btnBuy = view.FindViewById<Button>(Resource.Id.btnBuy);
            btnBuy.Text = item.ButtonDisplay;
            btnBuy.Click += async (sender, e) =>
            {
                // The branches below each end the click: redirect links, an unauthenticated user
                // with an empty ButtonBuy, and otherwise the purchase flow.
                if (item.Product == null) return;

                if (item.Product.IsRedirectToLink)
                {
                    // For category "-99" the redeem task is awaited before the link is opened;
                    // this branch does not return, so the redirect below still runs.
                    if (item.Product.CategoryId == "-99")
                    {
                        await Task.Run(async () =>
                        {
                            var redeemVendor = item.Product.VendorList?.FirstOrDefault();
                            var redeemPayment = item.Product.PaymentList?.FirstOrDefault();

                            // A missing first vendor, first price or first payment ends the task
                            // without tracking or redeeming.
                            if (redeemVendor == null) return;

                            var redeemPrice = redeemVendor.PriceList?.FirstOrDefault();
                            if (redeemPrice == null || redeemPayment == null) return;

                            GoogleAnalyticService.TrackPurchase(item.Product);
                            await ProductService.RedeemRecommended(item.Product, redeemVendor, redeemPrice, redeemPayment);

                            ((Android.App.Activity)Forms.Context).RunOnUiThread(async () =>
                            {
                                // This callback touches Forms pages, so it is posted to the UI
                                // thread; a refresh failure is only logged and does not stop the
                                // pop below.
                                try
                                {
                                    (Application.Current.MainPage as RootPage).homePage?.ProductListView_Refreshing(null, null);
                                }
                                catch (Exception ex)
                                {
                                    DebugHelper.WriteLine("ButtonRenderButtonRender() ===> " + ex?.ToString(), true);
                                }

                                // Pops to the root only when the detail stack is showing a product
                                // detail page or a category page.
                                if (App.Root?.RootDetail?.CurrentPage is ProductDetailPage || App.Root?.RootDetail?.CurrentPage is ProductCategoryPage)
                                {
                                    await App.Root?.RootDetail?.PopToRootAsync();
                                }
                            });
                        });
                    }

                    var url = item.Product?.RedirectLink?.Replace("https:/", "https://").Replace("https:///", "https://").Replace("http:/", "http://").Replace("http:///", "http://");
                    if (url == null)
                    {
                        url = item.Product?.RedirectLink;
                    }

                    DebugHelper.WriteLine(url, true);

                    // A value of 1 pushes a WebViewPage onto the RootPage detail navigation, or
                    // onto the main page when it is not a RootPage, and navigation errors are
                    // swallowed. Any other value hands the URL to an external ACTION_VIEW
                    // activity.
                    if (item.Product.isInappBrowser == 1)
                    {
                        try
                        {
                            if (Application.Current.MainPage is RootPage)
                            {
                                await (Application.Current.MainPage as RootPage).Detail.Navigation.PushAsync(new WebViewPage(url, false));
                            }
                            else
                            {
                                await Application.Current.MainPage.Navigation.PushAsync(new WebViewPage(url, false));
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else
                    {
                        // A ButtonBuy of "download" in any letter case first records a "CPI"
                        // performance event before the external launch.
                        if (item.Product.ButtonBuy.ToLower().Equals("download"))
                        {
                            await Task.Run(async () => await ProductService.ProductPerformance(item.Product.ProductId, "CPI"));
                        }

                        var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));
                        ((Android.App.Activity)Forms.Context).StartActivity(intent);
                    }

                    // Tracked for both in-app and external opens, after the navigation is awaited.
                    GoogleAnalyticService.TrackEvent(this, AnalyticTag.Product.ToString(), "URL Clicked", url);
                    return;
                }

                // Unauthenticated users whose product has an empty ButtonBuy are asked to log in;
                // YES replaces the whole main page with LoginRevamp, and NO just ends the click.
                if (App.Identity.IsAuthenticated == false && StringHelpers.IsEmpty(item.Product.ButtonBuy))
                {
                    var choice = await App.Root?.RootDetail?.DisplayAlert((App.Identity.Language == UserLanguage.English ? "Sorry" : "Maaf")
                        , (App.Identity.Language == UserLanguage.English ? "Please login using Zeta number" : "Silahkan login menggunakan nomor Zeta untuk melanjutkan")
                        , "YES", "NO");
                    if (choice)
                    {
                        App.Current.MainPage = new LoginRevamp();
                    }

                    return;
                }
                else
                {
                    // Category "-99" opens a purchase confirmation popup with the first vendor,
                    // that vendor's first price and the first payment, and a missing one ends the
                    // click. Other categories go to PaymentMatrixHelper.NavigateToStep.
                    if (item.Product?.CategoryId == "-99")
                    {
                        var mp = Application.Current.MainPage;
                        var rp = mp as RootPage;

                        var vendor = item.Product.VendorList?.FirstOrDefault();
                        var payment = item.Product.PaymentList?.FirstOrDefault();

                        if (vendor == null) return;

                        var priceVendor = vendor.PriceList?.FirstOrDefault();
                        if (priceVendor == null || payment == null) return;

                        await rp.Detail.Navigation.PushPopupAsync(new PurchaseConfirmationPopUp(item.Product
                            , vendor
                            , priceVendor
                            , payment));

                        return;
                    }
                    else
                    {
                        await PaymentMatrixHelper.NavigateToStep(item.Product);

                        return;
                    }
                }
            };

            var imgCard = view.FindViewById<FFImageLoading.Views.ImageViewAsync>(Resource.Id.imgCard);
            // The placeholder shows until IMG_BANNER finishes loading into the view.
            imgCard.SetImageResource(Resource.Drawable.placeholder);
            FFImageLoading.ImageService.Instance.LoadUrl(item.IMG_BANNER).Into(imgCard);
            imgCard.SetAdjustViewBounds(true);

            TextView desc_Text = view.FindViewById<TextView>(Resource.Id.desc_Text);
            desc_Text.Text = item.Product.ProductDescription;

            desc_Text.SetTextColor((_element.IsRFU == true) ? Android.Graphics.Color.ParseColor("#777777") :
                    (_element.CategoryEnum == ProductCategoryEnum.Deposit) ? ((_element.IsHome) ? Android.Graphics.Color.ParseColor("#777777") : Android.Graphics.Color.ParseColor("#c2c2c2")) :
                    Android.Graphics.Color.ParseColor("#777777")
                    );

            ImageView imgPlayVideo = view.FindViewById<ImageView>(Resource.Id.imgPlayVideo);
            // Gone rather than Invisible, so the icon takes no layout space when there is no
            // video.
            imgPlayVideo.Visibility = (item.HasVideo) ? ViewStates.Visible : ViewStates.Gone;
            // A new listener per page binds this item, so each video icon runs its own item's
            // DetailCommand.
            imageButton = new ImageButton();
            imageButton.SetClick(item);
            imgPlayVideo.SetOnClickListener(imageButton);

            // A PagerAdapter must add the page to the container itself; DestroyItem removes this
            // same view.
            container.AddView(view);

            return view;
        }

        public override void DestroyItem(ViewGroup container, int position, Object @object)
        {
            // The object is the view returned by InstantiateItem, so removing it detaches the
            // page.
            container.RemoveView(@object as View);
        }

        protected override void Dispose(bool disposing)
        {
            // Unsubscribes first so the collection no longer references this adapter, then drops
            // the element and releases the stored renderers.
            if (disposing)
            {
                if (_collectionChanged != null)
                {
                    _collectionChanged.CollectionChanged -= _collectionChanged_CollectionChanged;
                    _collectionChanged = null;
                }

                if (_element != null)
                {
                    _element = null;
                }

                foreach (var item in _dicViews.Values)
                {
                    DisposeRender(item, true);
                }
                _dicViews.Clear();
            }
            base.Dispose(disposing);
        }

        void DisposeRender(IVisualElementRenderer render, bool dispose = false)
        {
            // Element and ViewGroup are captured up front, so the view is detached and the element
            // unlinked even when the renderer is disposed in between.
            var element = render.Element;
            var group = render.ViewGroup;

            if (group != null)
            {
                group.RemoveFromParent();
            }

            if (dispose) render.Dispose();

            if (element != null)
            {
                // Clears the element's renderer link and its parent so the element no longer
                // points at this renderer or its old parent.
                Platform.SetRenderer(element, null);
                element.Parent = null;
            }
        }

        void _collectionChanged_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // No action gets its own handling; each one ends in a full NotifyDataSetChanged, which
            // makes the pager re-read Count.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    break;
                case NotifyCollectionChangedAction.Remove:
                    break;
                case NotifyCollectionChangedAction.Replace:
                    break;
                case NotifyCollectionChangedAction.Move:
                    break;
                case NotifyCollectionChangedAction.Reset:
                    break;
            }

            NotifyDataSetChanged();
        }
    }


    /// <summary>
    /// Click listener for the video icon; it passes true to DetailCommand, whereas the card tap
    /// passes null.
    /// </summary>
    public class ImageButton : Java.Lang.Object, Android.Views.View.IOnClickListener
    {
        ProductViewModel item;

        public void OnClick(View v)
        {
            // Does nothing until SetClick has stored an item.
            item?.DetailCommand?.Execute(true);
        }

        internal void SetClick(ProductViewModel item)
        {
            this.item = item;
        }

    }

}
