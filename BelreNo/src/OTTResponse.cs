/*
 * An empty class with only a parameterless constructor and no state.
 */
namespace BelreNo
{
    public class OTTResponse
    {

        public OTTResponse()
        {
        }
    }
}
