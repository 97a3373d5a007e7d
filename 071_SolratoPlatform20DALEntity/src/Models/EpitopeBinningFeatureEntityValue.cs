namespace Solrato.Platform20.DAL.Entity.Models
{
    /// <summary>
    /// EpitopeBinning feature entity enumeration.
    /// </summary>
    public enum EpitopeBinningFeatureEntityValue : byte
    {
        /// <summary>
        /// EpitopeBinning feature on evaluation item level.
        /// </summary>
        EvaluationItem
    }
}
