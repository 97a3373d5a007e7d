namespace Solrato.Platform20.Common.AssayManagement.ViewModels
{
    /// <summary>
    /// This interface defines a callback method to allow firing a tree refresh event.
    /// </summary>
    public interface IRefreshTreeCallback
    {
        /// <summary>
        /// Used to refresh tree in the view.
        /// </summary>
        void PropagateTreeRefresh();
    }
}
