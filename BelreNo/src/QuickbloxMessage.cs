/*
 * Holds one string constant, INIT_QUICKBLOX, for use as a message identifier.
 */
namespace BelreNo
{
    public class QuickbloxMessage
    {
        public const string INIT_QUICKBLOX = "InitQuickblox";
    }
}
