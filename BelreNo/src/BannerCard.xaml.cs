/*
 * Holds an event-args type pairing an item with an expand flag, and a banner card built from a
 * ProductViewModel. Assigning BannerData, including in the second constructor, runs the change
 * callback that sizes the image, copies name, price text and tap command, and applies movie
 * colours; onlyBanner then hides the name and button.
 */
using System;
using BelreNo.Controls;
using BelreNo.Interfaces;
using BelreNo.Utils.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo
{
	public class MoreExpandedEvent : EventArgs
	{
		public object Item { get; set; }
		public bool IsExpand { get; set; }

		public MoreExpandedEvent (object item, bool isExpand)
		{
			Item = item;
			IsExpand = isExpand;
		}
	}

	public partial class BannerCard : ExtendedFrame
	{
		public static readonly BindableProperty BannerDataProperty = BindableProperty.Create(
			"BannerData",
			typeof (ProductViewModel),
			typeof (BannerCard),
			null,
      BindingMode.OneWay,
			propertyChanged: ItemsSourcePropertyChangedDelegate
		);

		public ProductViewModel BannerData
		{
			get { return (ProductViewModel) GetValue(BannerDataProperty); }
			set { SetValue(BannerDataProperty, value); }
		}

		private static void ItemsSourcePropertyChangedDelegate(BindableObject bindable, object oldValue, object newValue)
		{
			try
			{
				// A null value leaves the card's current content, tap handler and colours
				// unchanged.
				if (newValue is null)
					return;

				var element = (BannerCard)bindable;
				var item = (ProductViewModel)newValue;
				// The image height is 46% of the screen width reported by the native helper, so a
				// width of 400 gives a height of 184.
				var horizontalSpace = DependencyService.Get<INativeHelper>().GetDisplayScreenWidth * 0.46d;

				element.ProductImage.HeightRequest = horizontalSpace;
				element.ProductImage.Source = item.ImageBanner;
        element.NameLabel.Text = item.Name;
        element.PriceButton.Text = item.ProductButton;

				// Recognizers accumulate: each non-null value adds one more, and earlier ones stay
				// attached.
				element.GestureRecognizers.Add(new TapGestureRecognizer { Command = item.DetailCommand });

        var isMovie = item.Category == ProductCategoryEnum.Movie;
        if (isMovie)
        {
          // Colours are set only for movies; other products keep the card's existing colours.
          element.NameLabel.TextColor = element.PriceButton.TextColor = Constant.COLOR_ORANGE_THEME;
          element.PriceButton.BackgroundColor = Constant.COLOR_BUTTON_MOVIE;
          element.BackgroundColor = isMovie ? Constant.COLOR_BACKGROUND_MOVIE : Color.White;
				}
			}
			catch (Exception ex)
			{
				MessageHelper.ShowConsole(ex, false);
			}
		}

		public BannerCard ()
		{
			InitializeComponent ();
		}

		public BannerCard (ProductViewModel product, bool onlyBanner = false)
		{
			InitializeComponent ();

			try
			{
				BannerData = product;

				if (onlyBanner)
				{
					PriceButton.IsVisible = false;
					NameLabel.IsVisible = false;
				}
			}
			catch (Exception ex)
			{
				MessageHelper.ShowConsole(ex, false);
			}
		}

	}
}
