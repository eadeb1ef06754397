/*
 * An item of the dashboard list; its layout picks the cell template.
 */
using BelreNo.Enums;

namespace BelreNo.Pages.Dashboard.ViewModels
{
    public class ViewCellViewModel : Utils.ViewModels.BaseViewModel
    {
        public SubcategoryLayout SubcategoryLayout { get; set; }
    }
}
