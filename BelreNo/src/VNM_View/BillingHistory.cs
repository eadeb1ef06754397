namespace BelreNo.VNM_View
{
    public class BillingHistory
    {
    }
}
