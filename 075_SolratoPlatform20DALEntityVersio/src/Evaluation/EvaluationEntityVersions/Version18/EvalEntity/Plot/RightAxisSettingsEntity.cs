namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot
{
    /// <summary>
    /// NOTE: in assembly 17.0.* the right axis settings were serialized in a different way. As the user setting are there only very basic settings
    /// (no peak values, markers, shape attributes), the curve selection and curve color mode are not stored.
    /// When setting is called in a completely other mode (to change the colors and set peak values) everything should be set.
    /// BUT: The flat file still contains all Boundaries and right y-axis boundaries. This information get's lost within this setting!
    /// </summary>
    /// <remarks>
    /// Version changed.
    /// </remarks>
    public class RightAxisSettingsEntity
    {
        /// <summary>
        /// Is the Y-scale Logarithmic, or Linear?
        /// </summary>
        public bool IsLogarithmic { get; set; }

        /// <summary>
        /// Is the Y-scale Auto scaled, or manually set?
        /// </summary>
        public bool IsAutoscale { get; set; }

        /// <summary>
        /// Min scale value.
        /// </summary>
        public float MinScale { get; set; }

        /// <summary>
        /// Max scale value.
        /// </summary>
        public float MaxScale { get; set; }
    }
}
