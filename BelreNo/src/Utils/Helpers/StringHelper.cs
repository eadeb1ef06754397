/*
 * The string rules under the name the newer pages use; StringHelpers does the work.
 */
namespace BelreNo.Utils.Helpers
{
    public static class StringHelper
    {
        public static bool IsEmpty(object value)
        {
            return StringHelpers.IsEmpty(value);
        }

        public static long ToAmount(string value)
        {
            return StringHelpers.ToAmount(value);
        }

        public static bool IsEmail(this string value)
        {
            return StringHelpers.IsMail(value);
        }

        public static bool IsZenvezaNumber(string value)
        {
            return StringHelpers.IsZenvezaNumber(value);
        }
    }
}
