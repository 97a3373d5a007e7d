namespace Solrato.Platform20.Common.Resources.AttachedProperties
{
    /// <summary>
    /// Used for binding masterlist to selected items which are copies of the masterlist items with converting the sorted masterlist back to the masterlist.
    /// </summary>
    public interface IListItemConverter
    {
        /// <summary>
        /// convert is used to convert the masterListItem to an itemItem used in the selectedItem list.
        /// </summary>
        /// <param name="masterListItem"></param>
        /// <returns></returns>
        object Convert(object masterListItem);
        /// <summary>
        /// Convert the selectedItemItem back to the MasterListItem.
        /// convert is within OneWay bindings.
        /// ConvertBack is used in TwoWay bindings, but Values will only be changed on the selected items wich does not make sense in a MasterList scenario
        /// Therefore ConvertBack is only valid for one Item without a sorting in the list.
        /// </summary>
        /// <param name="targetListItem"></param>
        /// <returns></returns>
        object ConvertBack(object targetListItem);
    }
}
