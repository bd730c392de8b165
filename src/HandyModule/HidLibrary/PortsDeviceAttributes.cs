/*
 * Carries what is known about a serial-port device: a display name, a moniker, a COM port number,
 * and vendor and product IDs as both integers and hex strings.
 */
using System.Runtime.InteropServices;

namespace HandyModule.HidLibrary
{
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Unicode)]
	public class PortsDeviceAttributes
	{
		public string Name { get; set; }

		public string Moniker { get; private set; }

		public int ComPort { get; private set; }

		public int VendorId { get; private set; }

		public int ProductId { get; private set; }

		/// <summary>
		/// The hex forms have public setters, so callers can set them apart from the numeric
		/// VendorId and ProductId.
		/// </summary>
		public string VendorHexId { get; set; }

		public string ProductHexId { get; set; }

		internal PortsDeviceAttributes(string monikerString, string name)
		{
		}
	}
}
