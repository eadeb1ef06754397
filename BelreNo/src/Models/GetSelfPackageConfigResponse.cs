/*
 * Adds configuration name and value pairs held in a list, so the same name can appear more than
 * once, in order.
 */
using System.Collections.Generic;

namespace BelreNo.Models
{
    public class GetSelfPackageConfigResponse : APIResponse
    {
        public List<KeyValuePair<string, double>> configs { get; set; }
    }
}
