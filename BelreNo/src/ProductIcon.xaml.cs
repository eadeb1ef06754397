/*
 * Sizes a product tile from the native screen width and the number of tiles per row, then shows
 * the product's name and binds the product as context. The constructors, the ProductModel setter
 * and ReinitProductIcon all call InitProductViewModelData, which stores the product and count
 * before sizing.
 */
using BelreNo.Controls;
using BelreNo.Interfaces;
using BelreNo.Services;
using BelreNo.Utils.Helpers;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductIcon : ExtendedFrame
    {
        private ProductViewModel product;
        /// <summary>
        /// Tiles per row; the ProductModel setter reuses the last stored value.
        /// </summary>
        private int itemCount = 8;

        public ProductIcon()
        {
            InitializeComponent();
            // Sizes for eight tiles per row with no product, so NameLabel gets null.
            InitProductViewModelData(null, itemCount);
        }

        public ProductIcon(ProductViewModel product, int itemCount)
        {
            InitializeComponent();
            InitProductViewModelData(product, itemCount);
        }

        private void InitProductViewModelData(ProductViewModel product, int itemCount)
        {
            this.product = product;
            this.itemCount = itemCount;

            try
            {
                // A single tile spans the screen less 20; a width of 360 gives WidthRequest 340
                // and an image height of 360*0.3*1.5 = 162.
                if(itemCount == 1)
                {
                    double width = DependencyService.Get<INativeHelper>().GetDisplayScreenWidth * 0.3;
                    this.WidthRequest = DependencyService.Get<INativeHelper>().GetDisplayScreenWidth - 20;
                    ProductImage.HeightRequest = width * 1.5;
                } else
                {
                    // Allows five units of gap per tile; a width of 360 with 3 tiles gives square
                    // images of (360-5-15)/3 ≈ 113.3.
                    var widthSpacing = 5 * itemCount;
                    var width = (DependencyService.Get<INativeHelper>().GetDisplayScreenWidth - 5 - widthSpacing) / itemCount;

                    ProductImage.HeightRequest = width;
                    ProductImage.WidthRequest = width;
                }

                NameLabel.Text = product?.Name;
                BindingContext = product;
            }
            catch (Exception ex)
            {
                // Any failure is logged and not rethrown, so the icon keeps whatever was set
                // before it.
                MessageHelper.ShowConsole(ex, false);
            }
        }

        public ProductViewModel ProductModel
        {
            get
            {
                return product;
            }
            set
            {
                product = value;
                InitProductViewModelData(value, itemCount);
            }
        }

        public void ReinitProductIcon(ProductViewModel data, int itemCount)
        {
            InitProductViewModelData(data, itemCount);
        }
    }
}
