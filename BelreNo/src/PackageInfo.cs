/*
 * Describes a package: id, name, group ids, stoppable flag and DetailPackageInfo content.
 */
namespace BelreNo
{
	public class PackageInfo
	{
		/// <summary>
		/// SMS, Data and Voice default to "0" rather than null.
		/// </summary>
		public string SMS { get; set; } = "0";
		public string Data { get; set; } = "0";

		public string Voice { get; set; } = "0";

		public string ProductId { get; set; }
		public string Name { get; set; }
		public bool IsStoppable { get; set; }
		public string GroupIds { get; set; }
		public System.Collections.Generic.List<DetailPackageInfo> Content { get; set; }
	}
}
