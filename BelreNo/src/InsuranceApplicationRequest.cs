/*
 * Request that adds a ProductId to the shared BaseRequest fields.
 */
namespace BelreNo
{
    public class InsuranceApplicationRequest : BaseRequest
	{
		public InsuranceApplicationRequest()
		{
		}

        public string ProductId { get; set; }
    }
}
