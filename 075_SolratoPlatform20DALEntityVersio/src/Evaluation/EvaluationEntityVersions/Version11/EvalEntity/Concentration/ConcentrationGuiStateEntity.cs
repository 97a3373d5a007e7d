namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Concentration
{
    /// <summary>
    /// Entity object containing the current state of GUI controls for a concentration evaluation item
    /// </summary>
    public class ConcentrationGuiStateEntity
    {
        /// <summary>
        /// Gets or sets whether the settings portion of concentration view is collapsed or expanded
        /// </summary>
        public bool IsSettingsVisible { get; set; }

        /// <summary>
        /// Gets or sets whether the calibration curve thumbnails portion of concentration view is visible
        /// </summary>
        public bool IsThumbnailsVisible { get; set; }

        /// <summary>
        /// Gets or sets whether the inlined parameters of concentration view is visible
        /// </summary>
        public bool IsParametersVisible { get; set; }

        /// <summary>
        /// Gets or sets whether the plot window of concentration view is visible
        /// </summary>
        public bool IsPlotsVisible { get; set; }

        /// <summary>
        /// Gets or sets whether the sensorgram window of concentration view is visible
        /// </summary>
        public bool IsSensorgramsVisible { get; set; }

        /// <summary>
        /// Gets or sets whether the calibration group table window of concentration view is visible
        /// </summary>
        public bool IsTableVisible { get; set; }

        /// <summary>
        /// Gets or sets whether excluded sample/control curves are shown on the sensorgram window of concentration view
        /// </summary>
        public bool IsExcludedDataShown { get; set; }

        /// <summary>
        /// Gets or sets whether markers (report points) are shown on the sensorgram window of concentration view
        /// </summary>
        public bool IsCurveMarkersShown { get; set; }
    }
}
