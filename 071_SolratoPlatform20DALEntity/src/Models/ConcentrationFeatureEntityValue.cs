namespace Solrato.Platform20.DAL.Entity.Models
{
    /// <summary>
    /// Concentration feature entity enumeration.
    /// </summary>
    public enum ConcentrationFeatureEntityValue : byte
    {
        /// <summary>
        /// Concentration feature on evaluation item level.
        /// </summary>
        EvaluationItem,
    }
}
