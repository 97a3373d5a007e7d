namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.FitModels
{
    /// <summary>
    /// UValue Items Infomation Entity. Handles all uvalue information
    /// </summary>
    public class UValueResultsEntity
    {
        /// <summary>
        /// Gets or sets status.
        /// </summary>
        public UValueStatusDal Status { get; set; }

        /// <summary>
        /// Gets or sets direction.
        /// </summary>
        public UValueDirectionDal Direction { get; set; }

        /// <summary>
        /// Gets or sets uValue.
        /// </summary>
        public double? UValue { get; set; }
    }
}
