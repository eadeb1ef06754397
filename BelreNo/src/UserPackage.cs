/*
 * Describes a package with its flags and a list of detail entries, and derives a display Value
 * from the first entry.
 */
using System.Collections.Generic;
using System.Linq;

namespace BelreNo
{
    public class UserPackage
    {
        public UserPackage()
        {
            // Starting Detail as an empty list lets Value call FirstOrDefault without first
            // checking for null.
            Detail = new List<UserPackageDetail>();
        }

        public string ProductId { get; set; }
        public string GroupId { get; set; }
        public bool IsShareQuota { get; set; }
        public bool IsRenewable { get; set; }
        public bool IsProductBuy { get; set; }
        public string Name { get; set; }
        public bool IsMore { get; set; }
        public string LinkProductBuyType { get; set; }
        public string Category { get; set; }
        public List<UserPackageDetail> Detail { get; set; }
        public string LinkProductBuyValue { get; set; }
        public string Value
        {
            // Only the first detail counts: if there are no entries, or the first entry's Value is
            // null, the result is "-".
            get { return Detail.FirstOrDefault()?.Value ?? "-"; }
        }
    }

    public class UserPackageDetail
    {
        public string expOn { get; set; }
        public string Value { get; set; }
        public string consumedAmount { get; set; }
        public string remainingAmount { get; set; }
    }
}
