/*
 * Declares an abstract ContentPage base with only an empty protected constructor.
 */
using Xamarin.Forms;

namespace BelreNo
{
    public abstract class BaseCallPage: ContentPage
    {
        protected BaseCallPage()
        {
        }
    }
}
