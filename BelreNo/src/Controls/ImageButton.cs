/*
 * The app's image button: a Forms ImageButton under the app's own name, so pages and code that
 * name BelreNo.Controls.ImageButton get Source, Clicked and Command/CommandParameter.
 */
namespace BelreNo.Controls
{
    public class ImageButton : Xamarin.Forms.ImageButton
    {
    }
}
