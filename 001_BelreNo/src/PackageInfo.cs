namespace BelreNo
{
	public class PackageInfo
	{
		public string SMS { get; set; } = "0";
		public string Data { get; set; } = "0";

		public string Voice { get; set; } = "0";
	}
}
