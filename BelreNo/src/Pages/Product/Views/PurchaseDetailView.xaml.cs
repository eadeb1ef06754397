/*
 * A bottom sheet whose lower row shows a name, total price and a buy button, and whose upper panel
 * slides up to reveal product and add-on details. Pan and tap handlers move viewDetail by
 * contentDetail.Height and then set IsExpand and Progress, which are two-way so bound pages see
 * the sheet's state. The bindable property callbacks set the button caption, the summary label and
 * whether the button takes input. OnPurchaseClicked picks one of three flows: the IsKikida flow,
 * confirming with SelectedPayment when IsPay is set, or opening payment selection.
 */
using System;
using System.ComponentModel;
using System.Linq;
using BelreNo.Pages.Product.ViewModels;
using BelreNo.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.Product.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PurchaseDetailView : Grid
    {
        /// <summary>
        /// IsKikida is checked second, so its fixed caption wins over TextButton when both apply.
        /// </summary>
        public static readonly BindableProperty ProductProperty = BindableProperty.Create(nameof(Product), typeof(ProductInfoViewModel), typeof(PurchaseDetailView), defaultBindingMode: BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            if (bindable is PurchaseDetailView detailView && newValue is ProductInfoViewModel product)
            {
                if (!product.HasPrice) detailView.buttonPurchase.Text = product.TextButton;
                if (product.IsKikida) detailView.buttonPurchase.Text = "Kirim";
            }
        });
        public static readonly BindableProperty IsExpandProperty = BindableProperty.Create(nameof(IsExpand), typeof(bool), typeof(PurchaseDetailView), defaultValue: false, defaultBindingMode: BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            if (bindable is PurchaseDetailView purchase && newValue is bool isExpand)
            {
                if (purchase.Product == null) return;
                // Expanded, the label reads "Total"; collapsed, it goes back to the product's
                // summary name. With no product yet, the label keeps its bound text.
                purchase.labelName.Text = isExpand ? "Total" : purchase.Product.DisplayPurchaseDetailName;
            }
        });
        public static readonly BindableProperty ProgressProperty = BindableProperty.Create(nameof(Progress), typeof(double), typeof(PurchaseDetailView), defaultValue: 0d, defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty TextButtonProperty = BindableProperty.Create(nameof(TextButton), typeof(string), typeof(PurchaseDetailView), defaultBindingMode: BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            if (bindable is PurchaseDetailView detailView)
            {
                // Each non-null value replaces the caption, even one set by the Product callback.
                if (newValue is string val) detailView.buttonPurchase.Text = val;
            }
        });
        public static readonly BindableProperty SelectedPaymentProperty = BindableProperty.Create(nameof(SelectedPayment), typeof(PaymentInfoViewModel), typeof(PurchaseDetailView), defaultBindingMode: BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            if (bindable is PurchaseDetailView detailView)
            {
                if (newValue is PaymentInfoViewModel val) detailView.buttonPurchase.InputTransparent = val == null;
            }
        });
        public static readonly BindableProperty IsPayProperty = BindableProperty.Create(nameof(IsPay), typeof(bool), typeof(PurchaseDetailView), defaultBindingMode: BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            if (bindable is PurchaseDetailView detailView && newValue is bool isAvailable)
            {
                detailView.buttonPurchase.InputTransparent = isAvailable;
            }
        });

        public ProductInfoViewModel Product
        {
            get => (ProductInfoViewModel)GetValue(ProductProperty);
            set => SetValue(ProductProperty, value);
        }
        public bool IsExpand
        {
            get => (bool)GetValue(IsExpandProperty);
            set => SetValue(IsExpandProperty, value);
        }
        public double Progress
        {
            get => (double)GetValue(ProgressProperty);
            set => SetValue(ProgressProperty, value);
        }
        public string TextButton
        {
            get => (string)GetValue(TextButtonProperty);
            set => SetValue(TextButtonProperty, value);
        }
        public PaymentInfoViewModel SelectedPayment
        {
            get => (PaymentInfoViewModel)GetValue(SelectedPaymentProperty);
            set => SetValue(SelectedPaymentProperty, value);
        }
        public bool IsPay
        {
            get => (bool)GetValue(IsPayProperty);
            set => SetValue(IsPayProperty, value);
        }

        public PurchaseDetailView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// While the content is visible, TranslationY runs from 0 (fully open) to
        /// contentDetail.Height (content pushed below the visible area).
        /// </summary>
        private async void OnPanUpdated(object sender, PanUpdatedEventArgs e)
        {
            switch (e.StatusType)
            {
                case GestureStatus.Started:
                    contentDetail.IsVisible = true;
                    // Makes the content visible and starts it at the offset that matches the
                    // current state, so the drag begins from where the sheet appears to be.
                    viewDetail.TranslationY = IsExpand ? 0 : contentDetail.Height;
                    break;
                case GestureStatus.Running:
                    // Only drags toward the opposite state move the panel, and only within the
                    // content height; other drags leave TranslationY unchanged.
                    if (IsExpand && e.TotalY > 0 && e.TotalY < contentDetail.Height)
                    {
                        viewDetail.TranslationY = e.TotalY;
                    }
                    else if (!IsExpand && e.TotalY < 0 && Math.Abs(e.TotalY) < contentDetail.Height)
                    {
                        // Example: a height of 300 and TotalY of -120 give an offset of 180.
                        viewDetail.TranslationY = contentDetail.Height + e.TotalY;
                    }
                    // With a height of 400, dragging an open sheet down by 100 gives 1 - 0.25 =
                    // 0.75, and dragging a closed sheet up by 100 gives 0.25.
                    Progress = IsExpand ? 1 - (e.TotalY / viewDetail.Height) : Math.Abs((e.TotalY / viewDetail.Height));
                    break;
                case GestureStatus.Completed:
                    // The sheet snaps to whichever state is nearer. Example: with a height of 400,
                    // an offset of 250 exceeds 200, so it collapses.
                    if (viewDetail.TranslationY > viewDetail.Height * .5)
                    {
                        await viewDetail.TranslateTo(0, contentDetail.Height);
                        // After the slide-down, the offset is reset and the content is hidden, so
                        // the collapsed layout has no gap.
                        viewDetail.TranslationY = 0;
                        contentDetail.IsVisible = IsExpand = false;
                    }
                    else
                    {
                        await viewDetail.TranslateTo(0, 0);
                        contentDetail.IsVisible = IsExpand = true;
                    }
                    Progress = IsExpand ? 1: 0;
                    break;
            }
        }

        /// <summary>
        /// Tapping toggles the same states the pan gesture reaches, without the halfway test.
        /// </summary>
        private async void OnPurchaseDetailTapped(object sender, EventArgs e)
        {
            if (IsExpand)
            {
                await viewDetail.TranslateTo(0, contentDetail.Height);
                viewDetail.TranslationY = 0;
                contentDetail.IsVisible = IsExpand = false;
            }
            else
            {
                contentDetail.IsVisible = IsExpand = true;
                // The content starts one content height below before sliding up, so it enters from
                // the bottom rather than appearing at once.
                viewDetail.TranslationY = contentDetail.Height;
                await viewDetail.TranslateTo(0, 0);
            }
            Progress = IsExpand ? 1 : 0;
        }
        
        private void OnPurchaseClicked(object sender, EventArgs e)
        {
            if (Product == null) return;

            if (Product.IsKikida)
            {
                // The product is stored in shared state for a later page to read. The detail and
                // package-selection pages are then removed, which returns the user to the page
                // below them.
                InteractionData.Current.SelectedKikida = Product;
                Utils.NavigationService.Remove(Utils.NavigationService
                    .GetNavigation()
                    ?.NavigationStack
                    ?.Where(x => x is ProductDetailPage || x is KikidaSelectPackageToSend)
                    .ToArray());
                return;
            }

            if (IsPay)
            {
                // The payment is copied onto the product before the command runs, so the
                // confirmation uses the chosen payment.
                Product.SelectedPayment = SelectedPayment;
                Product.PurchaseConfirmationCommand?.Execute(null);
                return;
            }
            Product.GoToPaymentSelectionCommand?.Execute(null);
        }
        private void OnContentDetailPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Once the content has a real height, the panel is parked one content height down, so
            // the first pan or tap starts from the collapsed position.
            if (e.PropertyName == nameof(contentDetail.Height) && contentDetail.Height > 0)
            {
                viewDetail.TranslationY = contentDetail.Height;
            }
        }
    }
}
