namespace Solrato.Platform20.DAL.Entity.Models
{
    /// <summary>
    /// Feature entity types
    /// </summary>
    public enum EvaluationFeatureEntityType : byte
    {
        /// <summary>
        /// Base
        /// </summary>
        Base,
        /// <summary>
        /// FitModel
        /// </summary>
        FitModelFeatureValue,
        /// <summary>
        /// FitModelFitOptions
        /// </summary>
        FitModelFitOptionFeatureValue,
        /// <summary>
        /// Plot
        /// </summary>
        PlotFeatureValue,
        /// <summary>
        /// Sensorgram
        /// </summary>
        SensorgramFeatureValue,
        /// <summary>
        /// Variable editing
        /// </summary>
        VariableEditorFeatureValue,
        /// <summary>
        /// Concentration
        /// </summary>
        ConcentrationFeatureValue,
        /// <summary>
        /// Epitope binning
        /// </summary>
        EpitopeBinningFeatureValue,
        /// <summary>
        /// Injection
        /// </summary>
        InjectionFeatureValue,
        /// <summary>
        /// Machine learning
        /// </summary>
        MachineLearningFeatureValue,
        /// <summary>
        /// KineticsAffinity
        /// </summary>
        KineticsAffinityFeatureValue
    }
}
