namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot
{
    /// <summary>
    /// Settings related to boundary.
    /// </summary>
    public class BoundaryEntity
    {
        /// <summary>
        /// Default percentage used for the Binding Levels.
        /// </summary>
        public const int DefaultBindingLevelPercent = 10;

        /// <summary>
        /// Gets or sets the group id.
        /// </summary>
        public string GroupId { get; set; }

        /// <summary>
        /// Discriminator for value Text/H/L.
        /// </summary>
        public BoundaryValueTypeDal ValueType { get; set; }
        
        /// <summary>
        /// Percentage of a Rmax/Min, used for calculation of Binding Levels.
        /// </summary>
        public double Value { get; set; }

        /// <summary>
        /// Ligand of selected flowcell/channel.
        /// </summary>
        public string SelectedControl { get; set; }

        /// <summary>
        /// Id of the boundary for ordering different boundaries.
        /// </summary>
        public int RankingId { get; set; }

        /// <summary>
        /// Sum from default level is set to zero.
        /// </summary>
        public int PercentHits { get; set; }
    }
}
