/*
 * Builds one row of a product detail list from a key, a value and an optional child dictionary. It
 * chooses between a bullet row and a table row with nested children, and gives every text the same
 * color.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace BelreNo
{
    public partial class DetailListViewModel
    {
        public string TitleDetail { get; set; }
        public string ValueDetail { get; set; }
        public bool HaveChild { get; set; }
        public bool UseTabel { get; set; }
        public bool UseBullets { get; set; }
        public List<ChildViewModel> ChildList{ get; set; }
        public Color TextColor { get; set; }

        public DetailListViewModel(string key, string value, Dictionary<string, string> child,string productDetailsType, Color color)
        {
            TextColor = color;
            // The type must match "BULLET" exactly, case included. Such rows show only the value,
            // so value X becomes "• X", and they ignore the key and children, leaving ValueDetail
            // and ChildList null.
            if (productDetailsType == "BULLET")
            {
                TitleDetail = "• "+value;
                UseBullets = true;
                HaveChild = false;
                UseTabel = false;
            }
            else
            {
                UseTabel = true;
                UseBullets = false;
                TitleDetail = key;
                ValueDetail = value;

                // Children keep the dictionary's enumeration order and all take the row's color;
                // HaveChild is true for any non-null dictionary, even an empty one.
                if (child != null)
                {
                    var childList = new List<ChildViewModel>();
                    foreach (var item in child)
                    {
                        childList.Add(new ChildViewModel()
                        {
                            ChildTitle = item.Key,
                            ChildValue = item.Value,
                            TextColor = color
                        });
                    }

                    ChildList = childList;
                    HaveChild = true;
                }
                else
                {
                    HaveChild = false;
                }
            }
        }
    }

    public partial class ChildViewModel
    {
        public string ChildTitle { get; set; }
        public string ChildValue { get; set; }
        public Color TextColor { get; set; }
    }
}
