/*
 * Keeps the navigation handle given to the constructor and exposes one static command, built on
 * first read and shared by every instance.
 */
using System.Windows.Input;
using BelreNo.Models;
using Xamarin.Forms;
namespace BelreNo.ViewModels
{
    public class CampaignViewModel : CampaignModel
    {
        public CampaignViewModel(INavigation naigation)
        {
            naigate = naigation;
        }

		static ICommand _DetailCommand;
		public static ICommand DetailCommand
		{
			get
			{
				return _DetailCommand ?? 
					(_DetailCommand = new Command((obj) =>
					{
						
					}));
			}
		}
    }
}
