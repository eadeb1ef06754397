/*
 * Holds one Info string, which stays null until it is set.
 */
namespace BelreNo
{
    public class InfoTransferResponse
    {
        public string Info { get; set; }
    }
}
