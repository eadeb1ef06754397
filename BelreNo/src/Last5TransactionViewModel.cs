/*
 * Empty placeholder view model with only a parameterless constructor.
 */
using BelreNo.Localization;
using Xamarin.Forms;
using System.Runtime.CompilerServices;

namespace BelreNo
{
    public class Last5TransactionViewModel
    {
        public Last5TransactionViewModel()
        {
        }
    }
}
