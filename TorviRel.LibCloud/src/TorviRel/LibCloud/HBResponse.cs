#pragma warning disable 1591

namespace TorviRel.LibCloud
{
	/// <summary>
	/// Class to define the response from the requests
	/// </summary>
	public class HBResponse
	{
		/// <summary>
		/// Stays 0 until a request records its HTTP status; Data holds call-specific results.
		/// </summary>
		public int StatusCode { get; set; }
		public object Data { get; set; }

		public HBResponse()
		{
			StatusCode = 0;
			Data = null;
		}
	}
}
#pragma warning restore 1591
