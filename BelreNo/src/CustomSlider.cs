/*
 * Subclasses the Forms Slider, adding Padding as an ordinary auto-property, not bindable.
 */
using Xamarin.Forms;

namespace BelreNo
{
	public class CustomSlider : Slider
	{
		public Thickness Padding { get; set; }
	}
}
