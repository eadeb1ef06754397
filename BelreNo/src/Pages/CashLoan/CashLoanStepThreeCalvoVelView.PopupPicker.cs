/*
 * Builds a drop-down list of strings under an entry field and copies the chosen item into that
 * entry. SetAppendData shows the four company location labels, wraps the items in a ListView, has
 * AppendPopupPicker place it in relativeLayout below the anchor entry, then wires selection to the
 * entry's text.
 */
using FFImageLoading.Forms;
using BelreNo.Controls;
using Syncfusion.SfPicker.XForms;
using BelreNo.Pages.CashLoan.Models;
using Newtonsoft.Json;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Pages.CashLoan
{
    public partial class CashLoanStepThreeCalvoVelView : BaseContentView
    {
        /// <summary>
        /// Each call adds a new collapsible panel to relativeLayout, positioned relative to anchor.
        /// </summary>
        private void AppendPopupPicker(ListView listview, View anchor)
        {
            var resizableStackLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                Children = { new CollapsView(listview)
                {
                    Title = "Lokasi",
                    ArrowColor = Color.FromHex(ColorCode.ObbeTixColor)
                }}
            };

            listview.BackgroundColor = Color.White;

            // The panel sits at anchor.X + 2 and anchor.Y + 40, with a width of 69% of the parent,
            // so a 400-wide parent gives 276; the null height leaves it sized by its content.
            relativeLayout.Children.Add(resizableStackLayout,
                Constraint.RelativeToView(anchor, (parent, sibling) =>
                {
                    return sibling.X + 2;
                }), Constraint.RelativeToView(anchor, (parent, sibling) =>
                {
                    return sibling.Y + 40;
                }),
                Constraint.RelativeToParent((parent) =>
                {
                    return parent.Width * 0.69;
                }), null
            );
        }

        private void SetVisibleOption(View[] views, bool isVisible)
        {
            foreach (var view in views)
                view.IsVisible = isVisible;
        }

        private void SetAppendData(string[] items, Entry entry)
        {
            SetVisibleOption(new[] { labelCompanyProvince, labelCompanyDistrict, labelCompanyUrbanVillage, labelCompanySubdistrict }, true);

            ListView listview = new ListView
            {
                ItemsSource = items,
                RowHeight = 40,
            };

            AppendPopupPicker(listview, entry);

            listview.ItemSelected += (sender, item) => {
                // If the selection is cleared, SelectedItem is null and the entry text becomes
                // null.
                var selectedItem = item.SelectedItem as string;
                entry.Text = selectedItem;
            };
        }
    }
}
