/*
 * Holds one product's data as it arrives from the server and as a list view shows it. The setters
 * for names, descriptions and how-to labels HTML-decode each value and strip escape text before
 * storing it, then raise PropertyChanged so bound views refresh. Selecting the product swaps its
 * radio-button image through the SelectedImage setter, so both properties notify. Clone makes an
 * independent copy by serializing the whole object to JSON and reading it back.
 */
using System;
using System.Net;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.ComponentModel;

namespace BelreNo
{
    public class Product : APIResponse, INotifyPropertyChanged
    {
        /// <summary>
        /// Starts as the unselected image, which matches IsSelected being false before any
        /// selection.
        /// </summary>
        public string selectedImage { get; set; } = "circumference.png";
        public string UTMSource, LinkShortener;
        /// <summary>
        /// True when there is no metadata at all; otherwise it takes Metadata.IsAllEmpty, so a
        /// product counts as light when its metadata is either missing or empty.
        /// </summary>
        public bool isLightVersion { 
            get { 
                if (Metadata == null) 
                    return true;
                return Metadata.IsAllEmpty;
            }
        }
        public string ToTransferNumber { get; set; }   

        /// <summary>
        /// The lists and the video item start non-null so callers can add to them without checks;
        /// JSON that carries these members replaces them.
        /// </summary>
        public Product()
        {
            VendorList = new List<ProductVendor>();
    		PaymentList = new List<ProductPayment>();
            Youtube = new YoutubeItem();
        }

        // SELECTED PRODUCT FOR BUY
        public bool _isSelected { get; set; }
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                // Only a real change goes further, so setting the same value twice neither swaps
                // the image nor raises events.
                if (_isSelected != value)
                {
                    _isSelected = value;
                    // This goes through the SelectedImage setter, so listeners are told about
                    // SelectedImage first and IsSelected second.
                    SelectedImage = _isSelected ? "radio_on_button.png" : "circumference.png";
                    OnPropertyChanged("IsSelected");
                }
            }
        }

        public string SelectedImage
        {
            get { return selectedImage; }
            set
            {
                // Raises the change every time, even when the image name is unchanged.
                selectedImage = value;
                OnPropertyChanged("SelectedImage");
            }
        }
		public string _productName { get; set; }
        public string ProductName
        {
            get { return _productName; }
            set
            {
                // Here "\\n" and "\\r" are a backslash followed by a letter, so this removes
                // escape text left in the server string, not real line breaks. A null value stays
                // null because ?. skips both Replace calls. For example, "Tom &amp; Jerry\n" with
                // a literal backslash becomes "Tom & Jerry".
                _productName = WebUtility.HtmlDecode(value)?.Replace("\\n", "").Replace("\\r", "");
                OnPropertyChanged("ProductName");
            }
        }

		public string _productPrice { get; set; }
        public string ProductPrice
        {
            get { return _productPrice; }
            set
            {
                _productPrice = value;
                OnPropertyChanged("ProductPrice");
            }
        }

        public string ProductId { get; set; }
        public double ProductRating { get; set; }
		private string _ProductDescription;
        public string ProductDescription
        {
            get { return _ProductDescription; }
            set
            {
                _ProductDescription = WebUtility.HtmlDecode(value)?.Replace("\\n", "").Replace("\\r", "");
                OnPropertyChanged("ProductDescription");
            }
        }

        public string ProductPricing { get; set; }
        public string CategoryId { get; set; }
        public string CategoryName { get; set; }
        
		private string _SubCategoryName;
        public string SubCategoryName
        {
            get { return _SubCategoryName; }
            set
            {
                _SubCategoryName = WebUtility.HtmlDecode(value)?.Replace("\\n", "").Replace("\\r", "");
                OnPropertyChanged("SubCategoryName");
            }
        }

        /// <summary>
        /// DETAIL PRODUCT
        /// </summary>

		private string _LabelDescription;
        public string LabelDescription
        {
            get { return _LabelDescription; }
            set
            {
                _LabelDescription = WebUtility.HtmlDecode(value)?.Replace("\\n", "").Replace("\\r", "");
                OnPropertyChanged("LabelDescription");
            }
        }

		private string _LabelHowTo;
        public string LabelHowTo
        {
            get { return _LabelHowTo; }
            set
            {
                _LabelHowTo = WebUtility.HtmlDecode(value)?.Replace("\\n", "").Replace("\\r", "");
                OnPropertyChanged("LabelHowTo");
            }
        }
        
        public string LabelPricing { get; set; }
        public string ButtonBuy { get; set; }

        public string RedirectLink { get; set; }
        public bool IsRedirectToLink { get; set; }

        public string DownloadLink { get; set; }
        public bool IsDownloadLink { get; set; }

        // YOUTUBE
        public bool HasVideo { get; set; }
        public YoutubeItem Youtube { get; set; }
		private string _ProductHowTo;
        public string ProductHowTo
        {
            get { return _ProductHowTo; }
            set
            {
                _ProductHowTo = WebUtility.HtmlDecode(value)?.Replace("\\n", "").Replace("\\r", "");
                OnPropertyChanged("ProductHowTo");
            }
        }

        public ProductMeta Metadata { get; set; }
        public List<ProductVendor> VendorList { get; set; }
        public List<ProductPayment> PaymentList { get; set; }

        public int[] PaymentMatrix { get; set; }
        public int? isInappBrowser { get; set; }
        public string Deeplink { get; set; }

        public bool CheckedUpSell { get; set; }
        public List<Product> UpSell { get; set; }
        public int isTransferable { get; set; }
        public int? campaign { get; set; }
        public bool IsPullNotifProduct { get; set; }
        public bool IsArticle { get; set; }
        public UtmModel Utm { get; set; }

        // ARTICLE: a product shown as an article page with its own banner and subcategories
        public string ArticleTitle { get; set; }
        public string ArticleBody { get; set; }
        public double ProductRatingTotalUser { get; set; }
        public int? SubMenuCategoryId { get; set; }
        public int LayoutSubcategoryArticle { get; set; }
        public bool IsSquarebanner { get; set; }
        public int? FlagType { get; set; }
        public string FlagUrl { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Listeners run on whichever thread ran the setter; with no listeners nothing happens.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Events are not serialized, so the copy starts with no PropertyChanged listeners. Public
        /// fields and settable properties, including the nested lists and UpSell items, are rebuilt
        /// as new objects. Text properties pass through their setters again, so decoding and
        /// stripping run once more on the copy. isLightVersion is not stored in the copy but is
        /// worked out again from the copied Metadata.
        /// </summary>
        public Product Clone()
        {
            return JsonConvert.DeserializeObject<Product>(JsonConvert.SerializeObject(this));
        }
    }
}
