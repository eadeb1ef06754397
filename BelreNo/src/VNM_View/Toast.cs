/*
 * The toast the call-and-SMS history page resolves through DependencyService; it shows the
 * message as the app's other toasts do (ToastHelper).
 */
using Xamarin.Forms;

[assembly: Dependency(typeof(BelreNo.VNM_View.Toast))]
namespace BelreNo.VNM_View
{
    public class Toast
    {
        public void Show(string message)
        {
            ToastHelper.SendToast(message);
        }
    }
}
