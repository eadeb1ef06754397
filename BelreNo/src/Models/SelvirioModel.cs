/*
 * Carries one endpoint string as a plain settable property.
 */
using BelreNo.Enums;
using BelreNo.Services;
using BelreNo.Services.API;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace BelreNo.Models
{
    public class SelvirioModel
    {
        public string endpoint { get; set; }
    }
}
