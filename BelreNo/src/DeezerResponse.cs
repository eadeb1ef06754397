/*
 * Derives from APIResponse and adds nothing beyond an empty public parameterless constructor.
 */
using Newtonsoft.Json;

namespace BelreNo
{
    public class DeezerResponse : APIResponse
    {
        /// <summary>
        /// default constructor
        /// </summary>
        public DeezerResponse()
        {
        }
    }
}
