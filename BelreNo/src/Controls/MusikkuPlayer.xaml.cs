/*
 * Builds the player bar's XAML layout, then binds it to a new view model that receives the seek
 * slider.
 */
using BelreNo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelreNo.Controls
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class MusikkuPlayer : Frame
    {
		public MusikkuPlayerViewModel CurrentPlayer 
		{
			get
			{
				return BindingContext as MusikkuPlayerViewModel;
			}
		}

        public MusikkuPlayer()
        {
            InitializeComponent();
		    // This must follow InitializeComponent, which assigns seekbarPlayer; before that call
		    // the field is null.
		    BindingContext = new MusikkuPlayerViewModel (seekbarPlayer);
        }
       
    }
}
