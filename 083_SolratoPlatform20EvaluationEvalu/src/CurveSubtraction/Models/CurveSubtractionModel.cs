/*
 * Decides, for each curve, which other curves are subtracted from it, and hands each curve with
 * that list to a CurveSubtractor. The mode stored in the persisted CurveSubtractionEntity selects
 * the source of that list. It comes from CycleSubtractionModel in cycle mode, from
 * BlankSubtractionModel with the current BlankSubtractionSettings in blank definition mode, or is
 * empty. In the first two cases only curves that AlignmentsModel can apply alignments to are kept.
 * The entity is shared state: the mode property reads and writes it directly, and default blank
 * settings are written into it when none are supplied.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.BlankSubtraction;
using Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.RemoveRanges.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveSubtraction.Models
{
	public class CurveSubtractionModel
	{
		private readonly RemoveRangesCurveSetModel _removeRangesCurveSetModel;
		private readonly CurveSubtractor _curveSubtractor;
		private BlankSubtractionSettings _blankSubtractionSettings;

		public CurveSubtractionModel(
            AlignmentsModel alignmentsModel,
			RemoveRangesCurveSetModel removeRangesCurveSetModel,
			BlankSubtractionModel blankSubtractionModel,
			BlankSubtractionSettings blankSubtractionSettings,
			CycleSubtractionModel cycleSubtractionModel,
			CurveSubtractor curveSubtractor,
			CurveSubtractionEntity entity)
		{
			Entity = entity;
			BlankSubtractionModel = blankSubtractionModel;
            AlignmentsModel = alignmentsModel;
            _removeRangesCurveSetModel = removeRangesCurveSetModel;
			// The factory passes null here when the entity holds no blank settings entity.
			// Defaults are then created and attached to the entity so that they are stored with
			// it.
			if (blankSubtractionSettings != null)
			{
				BlankSubtractionSettings = blankSubtractionSettings;
			}
			else
			{
				CreateDefaultBlankSubtractionSettings();
			}
			CycleSubtractionModel = cycleSubtractionModel;
			_curveSubtractor = curveSubtractor;
		}

		/// <summary>
		/// Reads BlankSubtractionModel and writes Entity, so the constructor must assign both
		/// before it calls this.
		/// </summary>
		private void CreateDefaultBlankSubtractionSettings()
		{
			BlankSubtractionSettings = BlankSubtractionModel.CreateDefaultSettings();
			Entity.BlankSubtractionSettingsEntity = BlankSubtractionSettings.Entity;
		}

		/// <summary>
		/// Starts in NoSubtraction with no blank settings. When CurveSubtractionModelFactory builds
		/// a model from this entity, the constructor's default path fills in the settings.
		/// </summary>
		public static CurveSubtractionEntity CreateDefaultEntity()
		{
			return new CurveSubtractionEntity
			{
				CurveSubtractionMode = CurveSubtractionModeDal.NoSubtraction,
				BlankSubtractionSettingsEntity = null,
				CycleSubtractionEntity = CycleSubtractionModel.CreateDefaultEntity()
			};
		}


        private CurveSubtractionEntity Entity { get; }

        private AlignmentsModel AlignmentsModel { get; }

        public BlankSubtractionModel BlankSubtractionModel { get; }

        public CycleSubtractionModel CycleSubtractionModel { get; }

		public CurveSubtractionMode CurveSubtractionMode
		{
			get => Entity.CurveSubtractionMode.MapByName<CurveSubtractionMode>();
			set => Entity.CurveSubtractionMode = value.MapByName<CurveSubtractionModeDal>();
		}

		public BlankSubtractionSettings BlankSubtractionSettings
		{
			// While the backing field is null, each read returns a newly created default that is
			// not stored, so changes made to that object are not kept.
			get => _blankSubtractionSettings ?? BlankSubtractionModel.CreateDefaultSettings();
			set => _blankSubtractionSettings = value;
		}

		/// <summary>
		/// Builds the subtraction list for each curve first, then passes the curve, that list and
		/// the curve's remove-ranges model to the subtractor, which also records the result. A mode
		/// outside the three handled ones makes GetSubtractionCurves throw.
		/// </summary>
		public List<SubtractionCurveModel> GetSubtractedCurves(IEnumerable<ICurveModel> curves)
		{
			return curves.Select(curve =>
				new
				{
					curve,
					subtractionCurves = GetSubtractionCurves(curve)
				})
				.Select(a => _curveSubtractor.CalculateSubtractedCurve(a.curve, a.subtractionCurves, _removeRangesCurveSetModel.GetCurveModel(a.curve.CurveKey)))
				.ToList();
		}

		public void ClearSubtractedCurves()
		{
			_curveSubtractor.ClearSubtractedCurves();
		}

		/// <summary>
		/// The blank definition finder is updated before the change update runs; the view model's
		/// UpdateBlankDefinitions calls this before it refreshes its own state.
		/// </summary>
		public void UpdateBlankDefinitions()
		{
			BlankSubtractionModel.UpdateBlankDefinitionFinder();
			BlankSubtractionModel.UpdateAtBlankDefinitionsChanged();
		}

		/// <summary>
		/// Example: in SubtractCycle mode with three cycle subtraction curves, one of which cannot
		/// take the current alignments, the result holds two curves. NoSubtraction yields an empty
		/// list, never null.
		/// </summary>
		private List<ICurveModel> GetSubtractionCurves(ICurveModel curve)
		{
			if (CurveSubtractionMode == CurveSubtractionMode.SubtractCycle)
			{
				return CycleSubtractionModel.GetCycleSubtractionCurves(curve).Where(AlignmentsModel.CanAlignmentsBeAppliedTo).ToList();
			}

			if (CurveSubtractionMode == CurveSubtractionMode.SubtractBlankDefinition)
			{
				return BlankSubtractionModel.GetBlankDefinitionCurves(BlankSubtractionSettings, curve).Where(AlignmentsModel.CanAlignmentsBeAppliedTo).ToList();
			}
			if (CurveSubtractionMode == CurveSubtractionMode.NoSubtraction)
			{
				return new List<ICurveModel>();
			}
			throw new InvalidDataException("Not handled curve subtraction mode value.");
		}

		/// <summary>
		/// Unlike GetSubtractionCurves, no alignment filter is applied here, so a curve can count
		/// as a subtraction curve even though it would be dropped from a subtraction list.
		/// </summary>
		public bool IsSubtractionCurve(ICurveModel curve)
		{
			if (CurveSubtractionMode == CurveSubtractionMode.SubtractCycle)
			{
				return CycleSubtractionModel.GetCycleSubtractionCurves(curve).Contains(curve);
			}
			if (CurveSubtractionMode == CurveSubtractionMode.SubtractBlankDefinition)
			{
				return BlankSubtractionModel.IsBlankDefinitionCurve(BlankSubtractionSettings, curve);
			}
			if (CurveSubtractionMode == CurveSubtractionMode.NoSubtraction)
			{
				return false;
			}
			throw new InvalidDataException("Not handled curve subtraction mode value.");
		}
	}
}
