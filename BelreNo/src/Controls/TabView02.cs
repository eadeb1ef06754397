/*
 * Tab view whose tabs are the views of ItemViews, each titled by its Title (the account info,
 * package and profile views). SelecteByPosition selects a tab.
 */
using BelreNo.Pages.BasePages;

namespace BelreNo.Controls
{
    public class TabView02 : TabView
    {
        ItemsView itemViews;
        public ItemsView ItemViews
        {
            get => itemViews;
            set
            {
                itemViews = value;
                ClearTab();
                foreach (var view in value)
                {
                    AddMenu((view as BaseView)?.Title, view, false);
                }
            }
        }

        public void SelecteByPosition(int position)
        {
            SelectIndex(position);
        }
    }
}
