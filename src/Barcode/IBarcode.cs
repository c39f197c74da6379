namespace Barcode
{
	using System.Collections.Generic;

	/// <summary>
	/// A barcode symbology: the raw data it was given and the errors recorded while handling it.
	/// </summary>
	interface IBarcode
	{
		/// <summary>
		/// The raw data held by the symbology.
		/// </summary>
		string RawData { get; }

		/// <summary>
		/// The errors recorded by the symbology.
		/// </summary>
		List<string> Errors { get; }
	}
}
