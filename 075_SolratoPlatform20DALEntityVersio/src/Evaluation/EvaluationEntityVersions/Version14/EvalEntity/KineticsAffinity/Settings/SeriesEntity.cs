using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.BlankSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.Settings
{
	/// <summary>
	/// One group of curves with its fits, blank subtraction and acceptance state.
	/// </summary>
	public class SeriesEntity
	{
		/// <summary>
		/// Key of the curve group this series was built from.
		/// </summary>
		public string GroupKey { get; set; }
		public KineticsAffinityPurposeDal KineticsAffinityPurpose { get; set; }
		public SampleCurveCollectionEntity SampleCurves { get; set; }
		public KineticsAffinityBlankSubtractionSettingsEntity BlankSubtractionSettings { get; set; }
		public List<FitEntity> FitCollection { get; set; }
		public string SelectedKineticsFittingModelIdentifier { get; set; }
		public string SelectedAffinityFittingModelIdentifier { get; set; }
		public AcceptanceStateDal AcceptanceState { get; set; }
		public bool Included { get; set; }
		public AffinityRangeEntity AffinityRange { get; set; }
		/// <summary>
		/// Constant Rmax settings for this series.
		/// </summary>
		public List<ConstantRmaxEntity> ConstantRmaxCollection { get; set; }

		/// <summary>
		/// The two lists are copied, so adding or removing entries leaves the source untouched. The
		/// list elements, settings, range and curves are still shared. Included and ConstantRmax
		/// are copied, so the clone keeps the Included flag of the source. A null FitCollection
		/// or ConstantRmaxCollection throws ArgumentNullException.
		/// </summary>
		public virtual object ShallowClone() {
			return new SeriesEntity {
				GroupKey = GroupKey,
				KineticsAffinityPurpose = KineticsAffinityPurpose,
				FitCollection = new List<FitEntity>(FitCollection),
				ConstantRmaxCollection = new List<ConstantRmaxEntity>(ConstantRmaxCollection),
				SelectedAffinityFittingModelIdentifier = SelectedAffinityFittingModelIdentifier,
				SelectedKineticsFittingModelIdentifier = SelectedKineticsFittingModelIdentifier,
				AcceptanceState = AcceptanceState,
				Included = Included,
				BlankSubtractionSettings = BlankSubtractionSettings,
				AffinityRange = AffinityRange,
				SampleCurves = SampleCurves
			};
		}
	}
}
