/*
 * Gadget brand list reply whose constructor starts Data as an empty list; each entry pairs a brand
 * and model with a partner id and a row id.
 */
using System.Collections.Generic;
using BelreNo.Utils.Helpers;

namespace BelreNo
{
    public class InsuranceGadgetBrandResponse : APIResponse
	{
        public InsuranceGadgetBrandResponse()
		{
            Data = new List<InsuranceGadgetBrandData>();
		}

        public string Code { get; set; }
        public List<InsuranceGadgetBrandData> Data { get; set; }

    }

    public class InsuranceGadgetBrandData
    {
        public string Brand { get; set; }
        public string Model { get; set; }
        public string PartnerId { get; set; }
        public string RowId { get; set; }
    }
}
