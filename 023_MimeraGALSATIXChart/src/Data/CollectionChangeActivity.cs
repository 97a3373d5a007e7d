/*
 * Lists single-item and bulk add, remove and remove-all changes for collections.
 */
#region Using directives


#endregion

namespace Mimera.GALSATIX.Chart.Data
{
    public enum CollectionChangeActivity
    {
        Add,
        AddRange,
        Remove,
        RemoveRange,
        RemoveAll
    }
}
