/*
 * Names the API reply type whose payload is a VirtualAccountModel.
 */
namespace BelreNo.Models.Payment
{
    public class PaymentMethodDetailResponseModel : APIResponse<VirtualAccountModel>
    {
    }
}
