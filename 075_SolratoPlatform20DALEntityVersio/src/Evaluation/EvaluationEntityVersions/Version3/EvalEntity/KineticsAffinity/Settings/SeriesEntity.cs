/*
 * The settings of one kinetics/affinity series: which group it belongs to, its purpose, its sample
 * curves, its blank subtraction, the fits it has and which kinetics and affinity model is
 * selected. Also its acceptance and inclusion state, its affinity range and its constant Rmax
 * values.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.BlankSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.FitModels;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.ResultTable;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.Settings
{
	public class SeriesEntity
	{
		public string GroupKey { get; set; }
		public KineticsAffinityPurposeDal KineticsAffinityPurpose { get; set; }
		public SampleCurveCollectionEntity SampleCurves { get; set; }
		public KineticsAffinityBlankSubtractionSettingsEntity BlankSubtractionSettings { get; set; }
		public List<FitEntity> FitCollection { get; set; }
		/// <summary>
		/// The model selection is stored as identifier strings, separate from the FitCollection
		/// objects.
		/// </summary>
		public string SelectedKineticsFittingModelIdentifier { get; set; }
		public string SelectedAffinityFittingModelIdentifier { get; set; }
		public AcceptanceStateDal AcceptanceState { get; set; }
		public bool Included { get; set; }
		public AffinityRangeEntity AffinityRange { get; set; }
		/// <summary>
		/// The entries are told apart by FittingModelIdentifier, and nothing here stops two entries
		/// from having the same identifier.
		/// </summary>
		public List<ConstantRmaxEntity> ConstantRmaxCollection { get; set; }
	}
}
