/*
 * The new-layer name of the campaign parameters of UtmModel.
 */
namespace BelreNo.Models
{
    public class UtmInfo : UtmModel
    {
    }
}
