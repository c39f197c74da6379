using System.Drawing.Imaging;

namespace Barcode
{
	/// <summary>
	/// Placeholder symbology with no behaviour of its own beyond its base class.
	/// </summary>
	internal class Blank : BarcodeCommon, IBarcode

		
	{
		public Blank()
		{

		}
	
	}

}
