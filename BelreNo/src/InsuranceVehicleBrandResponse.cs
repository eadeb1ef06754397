/*
 * Vehicle brand reply with no base class, so it has no Message or Status. Data stays null until
 * set, and each entry adds MakeYear to brand, model, partner id and row id.
 */
using System.Collections.Generic;
using BelreNo.Utils.Helpers;

namespace BelreNo
{
	public class InsuranceVehicleBrandResponse
	{
		public InsuranceVehicleBrandResponse()
		{
		}

        public string Code { get; set; }
        public List<InsuranceVehicleBrandData> Data { get; set; }
    }

    public class InsuranceVehicleBrandData
    {
        public string Brand { get; set; }
        public string MakeYear { get; set; }
        public string Model { get; set; }
        public string PartnerId { get; set; }
        public string RowId { get; set; }

    }
}
