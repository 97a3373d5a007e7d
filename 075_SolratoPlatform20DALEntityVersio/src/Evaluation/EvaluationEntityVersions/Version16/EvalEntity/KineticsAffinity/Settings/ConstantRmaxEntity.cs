namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.Settings
{
    /// <summary>
    /// One constant Rmax entry per fitting model, keyed by FittingModelIdentifier and stored both
    /// in response units and in Dalton.
    /// </summary>
    public class ConstantRmaxEntity
    {

        /// <summary>
        /// The fitting model for which the entity is valid. Fitting model identifier is given by SPR model name
        /// followed by fitting model version number, e.g. 1:1 Langmuir binding model v. 17.
        /// </summary>
        public string FittingModelIdentifier { get; set; }

        /// <summary>
        /// The constant Rmax value enteren by the user inckuding the conversion back to response units (only if the
        /// mass and Rmax where copied from another interaction)
        /// </summary>
        public double ConstantRmaxResponseUnit { get; set; }

        /// <summary>
        /// The constant Rmax value enteren by the user in Dalton
        /// </summary>
        public double ConstantRmaxDalton { get; set; }

        /// <summary>
        /// Indicates if constant Rmax is active for the table entry
        /// </summary>
        public bool IsApplied { get; set; }
    }
}
