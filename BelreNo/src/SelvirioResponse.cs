/*
 * Holds loyalty-game point results and per-monster entries. String properties default to "0" or
 * "", so values absent from the JSON stay non-null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BelreNo
{
	public class SelvirioResponse : APIResponse
	{
		public SelvirioResponse()
		{

		}

		public string StotalPoin { get; set; } = "0";

		public string SerrorCode { get; set; } = "";
		public string StotalBonusPoin { get; set; } = "0";

		/// <summary>
		/// Starts empty, never null, when the JSON has no list.
		/// </summary>
		public List<SelvirioMonster> listselvirioMonsterDto { get; set; } = new List<SelvirioMonster>();

		public string SerrorDesc { get; set; } = "";
	}

	public class SelvirioMonster
	{

		public SelvirioMonster()
		{
		}

		public string MonsterName { get; set; } = "0";
		public string MonsterCount { get; set; } = "0";
		public string MonsterPoint { get; set; } = "0";

	}

}
