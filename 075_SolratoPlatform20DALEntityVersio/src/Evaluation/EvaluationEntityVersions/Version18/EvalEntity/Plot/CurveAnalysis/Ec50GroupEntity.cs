using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot.CurveAnalysis
{
    /// <summary>
    /// This entity holds the information for a group of result values.
    /// </summary>
    public class Ec50GroupEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Ec50GroupEntity"/> class.
        /// </summary>
        public Ec50GroupEntity()
        {
            // An empty name, not null, so code that reads or compares the name does not need a
            // null check on new groups.
            Name = "";
            // A new group has no results yet but can be appended to at once.
            Results = new List<Ec50ResultModelEntity>();
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the result values.
        /// </summary>
        public List<Ec50ResultModelEntity> Results { get; set; }
    }
}
