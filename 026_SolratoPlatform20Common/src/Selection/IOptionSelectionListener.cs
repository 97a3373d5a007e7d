namespace Solrato.Platform20.Common.Selection
{
    /// <summary>
    /// Repesentation of an object that wishes to be kept track of which
    /// option is selected from a group of objects with user options.
    /// </summary>
    /// <remarks>
    /// An example of usecase would be to subscribe a UI with options to
    /// a data object that handles that selected option.
    /// </remarks>
    /// <typeparam name="T">The options that are listened on (e.g. enum values)</typeparam>
    public interface IOptionSelectionListener<T>
    {
        /// <summary>
        /// A newly selected object of T.
        /// </summary>
        /// <param name="newSelected">The newly selected object for this state/group</param>
        void SetSelectedValue(T newSelected);
    }
}
