namespace Solrato.Platform20.DAL.Entity.Models
{
    /// <summary>
    /// Curve types.
    /// </summary>
    public enum CurveType : short
    {
        /// <summary>
        /// Unspecified.
        /// </summary>
        None,
        /// <summary>
        /// Sensorgram curve.
        /// </summary>
        Sensorgram,
        /// <summary>
        /// Temperature curve.
        /// </summary>
        Temperature,
        /// <summary>
        /// Generic curve.
        /// </summary>
        Generic = 18,
        /// <summary>
        /// RMin curve.
        /// </summary>
        Rmin = 21,
        /// <summary>
        /// Dip curve.
        /// </summary>
        Dip,
        /// <summary>
        /// Sensorgram reference subtracted curve.
        /// </summary>
        SensorgramReferenceSubtracted,
        /// <summary>
        /// Other Sensorgram curve.
        /// </summary>
        SensorgramOther
    }
}
