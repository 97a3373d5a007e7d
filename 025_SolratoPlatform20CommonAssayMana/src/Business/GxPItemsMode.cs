namespace Solrato.Platform20.Common.AssayManagement.Business
{
    /// <summary>
    /// This enumeration describes the filter mode for the gxp runs.
    /// </summary>
    public enum GxPItemsMode
    {
        /// <summary>
        /// Both no-GxP and GxP runs are shown.
        /// </summary>
        BothNormalAndGxP,
        /// <summary>
        /// Only normal runs are shown.
        /// </summary>
        NormalOnly,
        /// <summary>
        /// Only GxP and GxP-Template runs are shown.
        /// </summary>
        GxpOnly,
        /// <summary>
        /// Only GxP and GxP-Template runs are shown. Additionally, the UI tools
        /// are shown, e.g. sign/reject functions in the Regulated Tab.
        /// </summary>
        GxpAndTools
    }
}
