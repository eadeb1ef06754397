/*
 * Response carrying only an Endpoint beyond the APIResponse fields.
 */
namespace BelreNo
{
    public class SelvirioSeemlesLoginResponse : APIResponse
    {
        public string Endpoint { get; set; }

        public SelvirioSeemlesLoginResponse()
        {
        }

    }
}
