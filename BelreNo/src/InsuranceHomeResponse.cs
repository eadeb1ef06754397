/*
 * Models the home screen reply, whose Data holds a menu list and a top carousel. Items of both
 * kinds carry an id, image URL, position, an href link and two titles, TitleEn and TitleId; menu
 * items add a RefId and an IsActive flag kept as text. The response constructor leaves Data null,
 * while InsuranceHomeData creates both of its lists empty.
 */
using System.Collections.Generic;

namespace BelreNo
{
    public class InsuranceHomeResponse : APIResponse
	{

        public InsuranceHomeResponse()
		{
		}


		public string Code { get; set; }
        public InsuranceHomeData Data { get; set; }
    }

    public class InsuranceHomeData
    {
        public List<InsuranceHomeMenuData> MenuList { get; set; }
        public List<InsuranceHomeCarousel> TopCarousel { get; set; }

        public InsuranceHomeData()
        {
            MenuList = new List<InsuranceHomeMenuData>();
            TopCarousel = new List<InsuranceHomeCarousel>();
        }
    }

    public class InsuranceHomeMenuData
    {
        public string href { get; set; }
        public string Id { get; set; }
        public string RefId { get; set; }
        public string ImageUrl { get; set; }
        public string IsActive { get; set; }
        public string Position { get; set; }
        public string TitleEn { get; set; }
        public string TitleId { get; set; }
    }

    public class InsuranceHomeCarousel
    {
        public string href { get; set; }
        public string Id { get; set; }
        public string ImageUrl { get; set; }
        public string Position { get; set; }
        public string TitleEn { get; set; }
        public string TitleId { get; set; }
    }
}
