/*
 * Handler delegate that takes plain AsyncCompletedEventArgs, so it gets no typed Result.
 */
namespace GeteBayOfficialTime.com.ebay.developer
{
    using System.ComponentModel;

    public delegate void GetCategoriesCompletedEventHandler(object sender, AsyncCompletedEventArgs e);
}
