/*
 * Each SelfPackagePriceMap row pairs a type and a minimum-to-maximum amount range with a price, a
 * normal price and a cycle. The response carries these rows as a list.
 */
using System;
using System.Collections.Generic;
using BelreNo.Enums;
using BelreNo.Services;
using Newtonsoft.Json;
using Xamarin.Forms;


namespace BelreNo.Models
{
    public class SelfPackagePriceMap
    {
        public string Type { get; set; }
        public double MinAmount { get; set; }
        public double MaxAmount { get; set; }
        public double Price { get; set; }
        public double NormalPrice { get; set; }
        public double Cycle { get; set; }

    }
    public class GetSelfPackagePriceResponse : APIResponse
    {
        public List<SelfPackagePriceMap> PriceMappings { get; set; }
    }


}
