/*
 * Help reply listing contact entries, each with a name, logo URL, language id, phone, email and
 * description. The constructor creates Data as an empty list, so a new object never has a null
 * list.
 */
using System.Collections.Generic;
using BelreNo.Utils.Helpers;

namespace BelreNo
{
    public class InsuranceHelpResponse : APIResponse
	{
        public InsuranceHelpResponse()
        {
            Data = new List<InsuranceHelpData>();
        }

		public string Code { get; set; }
        public List<InsuranceHelpData> Data { get; set; }

    }

    public class InsuranceHelpData
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string LogoUrl { get; set; }
        public string LanguageId { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public string Description { get; set; }
    }
}
