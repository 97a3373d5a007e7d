namespace Solrato.Platform20.DAL.Entity.Models
{
    /// <summary>
    /// Sensorgram feature entity enumeration.
    /// </summary>
    public enum SensorgramFeatureEntityValue : byte
    {
        /// <summary>
        /// Default context used by variable editor.
        /// </summary>
        Normalization
    }
}
