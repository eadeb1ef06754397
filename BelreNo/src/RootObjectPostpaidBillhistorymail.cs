/*
 * Bill-by-mail reply; only its status string is kept.
 */
namespace BelreNo
{
    public class RootObjectPostpaidBillhistorymail
    {
        public string status { get; set; }
    }
}
