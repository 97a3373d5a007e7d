using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot.CurveAnalysis
{
    /// <summary>
    /// Represents the setting model.
    /// </summary>
    public class PlaSettingsModelEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PlaSettingsModelEntity"/> class.
        /// </summary>
        public PlaSettingsModelEntity()
        {
            // The name starts as an empty string rather than null, so display and compare code can
            // use it as it stands.
            Name = "";
            // Both limits start as NaN, meaning unset. Any range check against them comes out
            // false while they stay NaN, so a check written as value >= LowerLimit && value <=
            // UpperLimit rejects every value until both limits are set.
            LowerLimit = double.NaN;
            UpperLimit = double.NaN;
            // The result list starts empty, so a setting model with no computed results has zero
            // entries rather than a null list.
            Results = new List<PlaResultModelEntity>();
        }

        /// <summary>
        /// Gets or sets the lower limit.
        /// </summary>
        /// <value>The lower limit.</value>
        public double LowerLimit { get; set; }

        /// <summary>
        /// Gets or sets the upper limit.
        /// </summary>
        /// <value>The upper limit.</value>
        public double UpperLimit { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the results.
        /// </summary>
        /// <value>The results.</value>
        public List<PlaResultModelEntity> Results { get; set; }
    }
}
