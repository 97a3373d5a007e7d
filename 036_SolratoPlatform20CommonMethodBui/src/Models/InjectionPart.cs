namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    /// <summary>
    /// The declared order gives the indices 0 to 4 used to decide which poly parts are active, so
    /// reordering changes which parts run.
    /// </summary>
    public enum InjectionPart
    {
        /// <summary>
        /// The first injection part.
        /// </summary>
        A,

        /// <summary>
        /// The second injection part.
        /// </summary>
        B,

        /// <summary>
        /// The third injection part.
        /// </summary>
        C,

        /// <summary>
        /// The fourth injection part.
        /// </summary>
        D,

        /// <summary>
        /// The fifth injection part.
        /// </summary>
        E
    }
}
