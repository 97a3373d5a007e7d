namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.KineticsAffinity.Settings
{
    // TCR 1053, fundamentally different from old Surface SPR implementation, because
    // the the n-value constant Rmax for different models was merged into a single method result. Instead
    // the model name is sent to the service as well, and the Rmax value is propagated to only this
    // model. Then all calculations will be performed in management service, not in the client anymore.
    public class ConstantRmaxEntity
    {

        // Identifier of the underlying fitting model in order to keep SeriesByGroupKeyEntity and Kinetics EntityObject in sync
        public string FittingModelIdentifier { get; set; } // Identifier of the model, to which the ConstantRmax value is applied
        /// <summary>
        /// Value in response units; the Dalton value is derived from it only when a molecular
        /// weight is known.
        /// </summary>
        public double ConstantRmaxResponseUnit { get; set; }
        /// <summary>
        /// NaN marks that no Dalton conversion was possible, so comparisons with it always return
        /// false.
        /// </summary>
        public double ConstantRmaxDalton { get; set; } // initialized with NaN for STL- models since Molecular weight is needed for conversion
        /// <summary>
        /// Stored separately so a value can be kept while not being applied to its model.
        /// </summary>
        public bool IsApplied { get; set; }
    }
}
