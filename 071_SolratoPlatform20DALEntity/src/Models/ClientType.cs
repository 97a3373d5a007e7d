namespace Solrato.Platform20.DAL.Entity.Models
{
    /// <summary>
    /// Indicates type of client that issued command
    /// </summary>
    public enum ClientType : short
    {
        /// <summary>
        /// Not specified
        /// </summary>
        Default = 0,
        /// <summary>
        /// Control software
        /// </summary>
        Control = 1,
        /// <summary>
        /// Evaluation software
        /// </summary>
        Evaluation = 2
    }
}
