/*
 * Empty class with only a parameterless constructor and no members.
 */
namespace BelreNo
{
    public class QuickbloxLogger
    {
        public QuickbloxLogger()
        {
        }
    }
}
