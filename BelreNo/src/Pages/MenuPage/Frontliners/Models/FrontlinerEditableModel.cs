/*
 * Binds the JSON keys isProfileEditable and editableField to a boolean flag and a string during
 * deserialization.
 */
using Newtonsoft.Json;

namespace BelreNo.Pages.MenuPage.Frontliners.Models
{
    public class FrontlinerEditableModel
    {
        [JsonProperty("isProfileEditable")]
        public bool IsProfileEditable { get; set; }

        [JsonProperty("editableField")]
        public string EditableField { get; set; }
    }
}
