namespace GeteBayOfficialTime.com.ebay.developer
{
    /// <summary>
    /// Check e.Error and e.Cancelled before reading e.Result, which throws in either case.
    /// </summary>
    public delegate void SetPictureManagerDetailsCompletedEventHandler(object sender, SetPictureManagerDetailsCompletedEventArgs e);
}
