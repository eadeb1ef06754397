/*
 * Holds one loan offer as a list row: the constructor picks the label, colour and type from
 * whether a data value is given, and joins the three ids with '#' so the static getters can split
 * a row's Id back. No id may contain '#', or the parts shift.
 */
using System;

namespace BelreNo.Pages.LoanPages
{
    public partial class PulsaListViewItemData
    {
        public PulsaListViewItemData(int price, int fee, string description,
            string offerChoiceId, string offerChoiceKey, string offerId,
            string offerType, bool isLock, string dataValue, string totalAmount)
        {
            // With no data value the offer is airtime, so the label is the formatted price; e.g.
            // 15000 gives "Rp 15,000,-" under an en-US culture.
            if (string.IsNullOrEmpty(dataValue))
            {
                LabelPrice = string.Format("Rp {0:n0},-", price);
            }
            else
            {
                LabelPrice = dataValue;
            }
            DataValue = dataValue;
            LabelDescription = description;
            Id = offerId + "#" + offerChoiceId + "#" + offerChoiceKey;
            IsLock = isLock;
            IsLockForButton = !isLock;
            Price = price;
            Fee = fee;

            // The type is taken from dataValue by the same test as the label, so the two always
            // agree.
            OfferType = string.IsNullOrEmpty(dataValue) ? "pulsa" : "data";
            LabelPriceColor = Constant.COLOR_ORANGE_THEME;
            if (isLock)
            {
                LabelPriceColor = Xamarin.Forms.Color.DimGray;
            }
            TotalAmount = totalAmount;
        }

        public string TotalAmount { get; }
        public int Price { get; }
        public int Fee { get; }
        public bool IsLockForButton { get; }
        public bool IsLock { get; }
        public string LabelPrice { get; }
        public Xamarin.Forms.Color LabelPriceColor { get; }
        public string LabelDescription { get; }
        public string Id { get; }
        public string OfferType { get; }
        public string DataValue { get; }

        public static string GetOfferId(string listViewItemId)
        {
            // Indexes 0, 1 and 2 follow the order the constructor joins them in.
            return listViewItemId.Split('#')[0];
        }

        public static string GetOfferChoiceId(string listViewItemId)
        {
            return listViewItemId.Split('#')[1];
        }

        public static string GetOfferChoiceKey(string listViewItemId)
        {
            return listViewItemId.Split('#')[2];
        }
    }
}
