/*
 * Data-contract base for curve-analysis models, plus the settings object that holds both model
 * kinds. CurveAnalysisModelEntity carries the normalization and relative potency choices. Its
 * KnownType attributes let DataContractSerializer write and read the PlaModelEntity and
 * Ec50ModelEntity subtypes. CurveAnalysisSettingsEntity keeps a mode alongside one instance of
 * each model.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Expressions;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Table;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.CurveAnalysis
{
	/// <summary>
	/// Top level structure for stored data setting for curve analysis
	/// </summary>
    [DataContract]
    [KnownType(typeof(PlaModelEntity))]
    [KnownType(typeof(Ec50ModelEntity))]
    public class CurveAnalysisModelEntity
    {
        [DataMember]
        public NormalizationTypeDal Normalize { get; set; }
        [DataMember]
        public RelativePotencyTypeDal RelativePotencyType { get; set; }
    }

    public class CurveAnalysisSettingsEntity
    {
        public CurveAnalysisModeDal CurveAnalysisMode { get; set; }
        public PlaModelEntity PlaModel { get; set; }
        public Ec50ModelEntity Ec50Model { get; set; }

        /// <summary>
        /// Starts in mode None with both models created, so neither model property is null after
        /// construction, whichever mode is chosen later.
        /// </summary>
        public CurveAnalysisSettingsEntity()
        {
            CurveAnalysisMode = CurveAnalysisModeDal.None;
            PlaModel = new PlaModelEntity();
            Ec50Model = new Ec50ModelEntity();
        }
    }
}
