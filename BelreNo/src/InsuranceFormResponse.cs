/*
 * Models the form reply for one insurance product. Data lists the fields to render, each with a
 * name, type, default value and display value, along with the allowed payment methods, product id,
 * price, type, GL code and two terms texts.
 */
using System;
using System.Collections.Generic;
using BelreNo.Utils.Helpers;

namespace BelreNo
{
    public class InsuranceFormResponse : APIResponse
	{
        public InsuranceFormResponse()
		{
		}

        public string Code { get; set; }
        public InsuranceFormData Data { get; set; }

    }

    public class InsuranceFormData
    {
        public List<InsuranceFormFieldsData> Fields { get; set; }
        public string GeneralTnC { get; set; }
        public string GlCode { get; set; }
        public List<InsuranceFormPaymentMethod> PaymentMethods { get; set; }
        public string ProductId { get; set; }
        public string ProductPrice { get; set; }
        public string ProductType { get; set; }
        public string TnC { get; set; }

        /// <summary>
        /// Both lists start empty, so callers can loop over them without a null check until
        /// something replaces them.
        /// </summary>
        public InsuranceFormData()
        {
            Fields = new List<InsuranceFormFieldsData>();
            PaymentMethods = new List<InsuranceFormPaymentMethod>();
        }
    }

    public class InsuranceFormFieldsData
    {
        public string Name { get; set; }
        public string Type { get; set; }
        public string DefaultValue { get; set; }
        public string DisplayValue { get; set; }
    }

    public class InsuranceFormPaymentMethod
    {
        public string PaymentMethodCode { get; set; }
        public string PaymentMethodName { get; set; }
    }
}
