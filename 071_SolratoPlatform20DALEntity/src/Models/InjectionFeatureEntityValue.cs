namespace Solrato.Platform20.DAL.Entity.Models
{
    /// <summary>
    /// Injection feature entity enumeration.
    /// </summary>
    public enum InjectionFeatureEntityValue : byte
    {
        /// <summary>
        /// Injection context Dual.
        /// </summary>
        Dual
    }
}
