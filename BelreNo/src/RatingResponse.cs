/*
 * Reply model for the rating call, adding a single boolean status flag.
 */
namespace BelreNo
{
    public class RatingResponse : APIResponse
    {
        public bool status { get; set; }
    }
}
