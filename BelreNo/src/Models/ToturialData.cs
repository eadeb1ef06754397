/*
 * Tutorial entry: a name plus independent Left and Right flags, which may both be true.
 */
namespace BelreNo.Models
{
    public class ToturialData
    {
        public string Name
        {
            get;
            set;
        }
        public bool Left
        {
            get;
            set;
        }
        public bool Right
        {
            get;
            set;
        }
    }
}
