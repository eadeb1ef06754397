/*
 * Overlays a pick list under a given view and copies the chosen text into a hidden entry. Each
 * call adds a hidden entry in its own stack, then a ListView placed relative to the view. The
 * listView field holds the most recently shown list, which the selection handler removes.
 */
using BelreNo.Controls;
using BelreNo.Resources;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace BelreNo.Pages.CashLoan
{
    public partial class CashLoanStepOneView : BaseContentView
    {
        View listView;

        protected void DisplayList(View view, IEnumerable<object> items)
        {
            var entry = new Entry { WidthRequest = 5, IsVisible = false };
            var stack = new StackLayout();
            stack.Children.Add(entry);
            relativeLayout.Children.Add(stack, (Constraint)null);

            // KeyValue lists get a wider request, e.g. a view 100 wide gives 215; string lists
            // match the view's width.
            var table = new ListView { WidthRequest = items is IEnumerable<KeyValue> ? 2.15 * view.Width : view.Width, BackgroundColor = Colors.MidAqua, RowHeight = 60 };
            table.ItemTemplate = new DataTemplate(() =>
            {
                var label = new Label { BackgroundColor = Colors.MidAqua, TextColor = Colors.White, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };
                label.SetBinding(Label.TextProperty, ".");
                return new ViewCell { View = label };
            });
            // Strings are shown as-is and KeyValue items by their Key; any other item type becomes
            // a null row.
            table.ItemsSource = items.Select(item => item is string s ? s : (item as KeyValue)?.Key).ToList();

            // The list's left edge sits 2 units right of the view and its top 40 units below it,
            // with a width of 69% of the parent.
            relativeLayout.Children.Add(table,
                Constraint.RelativeToView(view, (parent, sibling) => sibling.X + 2),
                Constraint.RelativeToView(view, (parent, sibling) => sibling.Y + 40),
                Constraint.RelativeToParent(parent => parent.Width * 0.69));

            table.ItemSelected += (listview, item) => {
                // Rows hold strings, so the cast yields the picked text, or null.
                entry.Text = item.SelectedItem as string;
                if (relativeLayout != null || this.listView != null)
                    relativeLayout.Children.Remove(this.listView);
            };

            // Stored so a later selection removes this list from the layout.
            this.listView = table;
        }
    }
}
