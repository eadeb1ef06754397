/*
 * Reply with only the inherited Message and Status; its constructor does nothing.
 */
namespace BelreNo
{
	public class InsuranceApplicationResponse : APIResponse
	{
		public InsuranceApplicationResponse()
		{
		}
	}
}
