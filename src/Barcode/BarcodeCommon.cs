namespace Barcode
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// Common base for classes that keep raw data and a list of errors.
	/// </summary>
	abstract class BarcodeCommon
	{
		/// <summary>
		/// The raw data held by the class.
		/// </summary>
		public string RawData { get { return Raw_Data; } }
		protected string Raw_Data = "";

		/// <summary>
		/// This is the list of errors stored by the class.
		/// </summary>
		public List<string> Errors { get { return _Errors; } }
		protected List<string> _Errors = new List<string>();

		/// <summary>
		/// Adds the error to the list and throws it as an exception.
		/// </summary>
		/// <param name="ErrorMessage">The error to be logged.</param>
		public void Error(string ErrorMessage)
		{
			// The message is recorded before throwing, so Errors still holds it after a caller
			// catches the exception.
			_Errors.Add(ErrorMessage);
			throw new Exception(ErrorMessage);
		}
	}
}
