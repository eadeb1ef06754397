/*
 * Adds a settable Products list to whatever APIResponse already carries.
 */
using System.Collections.Generic;

namespace BelreNo
{
    public class RecommendedForYouResponse : APIResponse
    {
        public List<Product> Products { get; set; }
    }
}
