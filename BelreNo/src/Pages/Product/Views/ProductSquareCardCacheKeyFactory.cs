/*
 * Builds FFImageLoading cache keys so the same image source gets a separate cache entry for each
 * product square image. GetKey joins the source's URI, file name or stream hash with a fixed
 * marker for that source kind and the bound view model's ImageSquare value.
 */
using System;
using Xamarin.Forms;
using FFImageLoading.Forms;
using BelreNo.Pages.Product.ViewModels;

namespace BelreNo.Pages.Product.Views
{
	// https://github.com/luberda-molinet/FFImageLoading/wiki/Xamarin.Forms-API-CachedImage#the-cache-data-of-flexlayout-content-control
	// https://www.c-sharpcorner.com/article/different-between-uri-url-file-path-unc-path-in-C-Sharp/
	// https://stackoverflow.com/questions/7554274/determining-uri-types-using-the-system-uri-class
	// Implemented the same behavior as Std.CacheKey, but with additional keys
	internal class ProductSquareCardCacheKeyFactory : ICacheKeyFactory
	{
		public string GetKey(ImageSource imageSource, object bindingContext)
		{
			// A null source yields a null key.
			if (imageSource == null) return null;

			// The suffix stays empty unless the binding context is a ProductInfoViewModel with
			// non-null Metadata.
			string cacheKeyUriSuffix = string.Empty;

			if (bindingContext is ProductInfoViewModel productInfoViewModel && productInfoViewModel.Metadata != null)
				cacheKeyUriSuffix = productInfoViewModel.Metadata?.ImageSquare;

			switch (imageSource)
			{
				case UriImageSource uriImageSource: return $"{uriImageSource.Uri}+productSquareCardUriSuffix+{cacheKeyUriSuffix}";
				case FileImageSource fileImageSource: return $"{fileImageSource.File}+productSquareCardFileSuffix+{cacheKeyUriSuffix}";
				// Streams are keyed by the hash code of the Stream property's value, not by the
				// image bytes.
				case StreamImageSource streamImageSource: return $"{streamImageSource.Stream.GetHashCode()}+productSquareCardStreamSuffix+{cacheKeyUriSuffix}";
				// Any other ImageSource kind throws instead of returning a key.
				default: throw new NotImplementedException($"ImageSource type not supported");
			}
		}
	}
}
