namespace FyberPlugin
{
	/// <summary>
	/// For setting user location
	/// </summary>
	public class Location
	{
		/// <summary>
		/// Longitude
		/// </summary>
		public double Long { get; set; }

		/// <summary>
		/// Latitude
		/// </summary>
		public double Lat { get; set; }
	}
}
