/*
 * One entry of the revamp side menu: its title, the command a tap runs and, for entries that open
 * an address, TypeMenu = Url.
 */
using System.Windows.Input;
using BelreNo.Utils.Enums;

namespace BelreNo.ViewModels.Pages
{
    public class MenuViewModel
    {
        public MenuViewModel(string title, ICommand menuCommand)
        {
            Title = title;
            MenuCommand = menuCommand;
        }

        public string Title { get; set; }
        public ICommand MenuCommand { get; set; }
        public SideMenuType TypeMenu { get; set; }
    }
}
