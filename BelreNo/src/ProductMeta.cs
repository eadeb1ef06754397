/*
 * Plain data holder of string media fields plus a list of extra metadata entries; it has no
 * behaviour except the IsAllEmpty flag.
 */
using System.Collections.Generic;

namespace BelreNo
{
    public class ProductMeta
    {
        public string IMG_PRODUCT_SQUARE { get; set; }
        public string VID_BANNER { get; set; }
        public string IMG_PRODUCT_PORTRAIT { get; set; }
        public string IMG_BANNER { get; set; }
        public string IMG_BREAKER { get; set; }
        public string IMG_RFU { get; set; }
        public string Top12 { get; set; }
        public string Rfu6 { get; set; }
        public string Rfu12 { get; set; }
        public string Potrait12 { get; set; }
        public string Breaker12 { get; set; }
        public string TOP_BANNER { get; set; }
        public List<MetadataMoreModel> More { get; set; }


        /// <summary>
        /// Returns false whatever the fields hold, so callers checking this flag never treat the
        /// metadata as empty.
        /// </summary>
        public bool IsAllEmpty
        {
            get
            {
                return false;
            }
        }
    }
}
