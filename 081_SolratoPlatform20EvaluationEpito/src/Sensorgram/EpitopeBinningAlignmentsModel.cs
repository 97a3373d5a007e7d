/*
 * Extends the sensorgram alignment model with a fourth y-axis choice, a normalization zero, and
 * converts y values to and from a normalized percentage scale. Selections live in the
 * AlignmentsEntity: the getters look up the matching model by the entity's stored type, and the
 * setters write back only the entity. UpdateSelection refreshes choices, then details, then fills
 * defaults, and it extends each base step to cover the normalize-zero models.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Sensorgram
{
	public class EpitopeBinningAlignmentsModel : AlignmentsModel, INormalizationConversions
	{
		/// <summary>
		/// Candidate models for the normalization-zero selection, supplied separately from the base
		/// class lists.
		/// </summary>
		public ReadOnlyCollection<AlignmentModel> YAxisAlignmentNormalizeZeroModels { get; }

		public EpitopeBinningAlignmentsModel(
			AlignmentsEntity entity,
			ReadOnlyCollection<AlignmentModel> xAxisAlignmentModels,
			ReadOnlyCollection<AlignmentModel> yAxisAlignmentZeroModels,
			ReadOnlyCollection<AlignmentModel> yAxisAlignmentNormalizeZeroModels,
			ReadOnlyCollection<AlignmentModel> yAxisAlignmentNormalizeModels,
			IPreferredAlignments preferredAlignments,
			bool isNormalizationFeatureAvailable)
			: base(entity, xAxisAlignmentModels, yAxisAlignmentZeroModels, yAxisAlignmentNormalizeModels,
				   preferredAlignments, isNormalizationFeatureAvailable)
		{
			YAxisAlignmentNormalizeZeroModels = yAxisAlignmentNormalizeZeroModels;
		}

		/// <summary>
		/// The setter stores only into the entity and does nothing while Entity is null. The getter
		/// is left to the base class.
		/// </summary>
		public override AlignmentModel SelectedYAlignmentZero
		{
			get => base.SelectedYAlignmentZero;
			set
			{
				if (Entity != null)
				{
					Entity.SelectedYAxisAlignmentZero = value?.Entity;
				}
			}
		}

		public AlignmentModel SelectedYAlignmentNormalizeZero
		{
			get
			{
				// First throws if no model has the stored type, so the entity's normalize-zero
				// type must be one of the offered models.
				return YAxisAlignmentNormalizeZeroModels
					.First(m => m.AlignmentType == Entity.SelectedYAxisAlignmentNormalizeZero.AlignmentType);
			}
			set { Entity.SelectedYAxisAlignmentNormalizeZero = value?.Entity; }
		}

		public void SetSelectedYAlignmentNormalizeZero(AlignmentType type)
		{
			// The ternary reduces to plain type equality. First throws when no model has the
			// requested type.
			SelectedYAlignmentNormalizeZero =
				YAxisAlignmentNormalizeZeroModels.First(m => m.AlignmentType == type ? true : false);
		}

		void UpdateChoices()
		{
			UpdateAligmentChoices();
			foreach (var model in YAxisAlignmentNormalizeZeroModels)
			{
				model.UpdateChoices();
			}
		}

		void UpdateAligmentDetails()
		{
			UpdateAligmentSelectedDetails();
			foreach (var model in YAxisAlignmentNormalizeZeroModels)
			{
				model.UpdateSelectedDetail();
			}
		}

		/// <summary>
		/// After the base removal, the normalize-zero selection also loses its chosen detail.
		/// </summary>
		public override void RemoveAlignments()
		{
			base.RemoveAlignments();
			if (SelectedYAlignmentNormalizeZero != null)
			{
				SelectedYAlignmentNormalizeZero.SelectedAlignmentDetail = null;
			}
		}

		public override bool CanAlignmentsBeAppliedTo(ICurveModel curve)
		{
			// && binds tighter than ||, so the plain base check counts only while y normalization
			// is inactive. Otherwise the curve qualifies only through
			// CanNormalizedAlignmentBeApplied.
			return base.CanAlignmentsBeAppliedTo(curve) && !IsYNormalizationActive 
			       || CanNormalizedAlignmentBeApplied(curve, SelectedYAlignmentNormalizeZero);
		}

		public static AlignmentsEntity CreateDefaultEntity()
		{
			AlignmentsEntity entity = Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models.Alignments.AlignmentsModel.CreateDefaultEntity();
			// The base default has no normalize-zero entry, so one is added as NoAlignment to keep
			// the getter's First lookup from failing.
			entity.SelectedYAxisAlignmentNormalizeZero = new AlignmentEntity() { AlignmentType = AlignmentType.NoAlignment };
			return entity;
		}

		public override float GetYAlignmentNormalizationZero(ICurveModel curveModel)
		{
			return SelectedYAlignmentNormalizeZero.GetYAlignment(curveModel);
		}

		protected override void UpdateSelection()
		{
			// Choices must exist before details are updated, and defaults are applied last so they
			// see the refreshed details.
			UpdateChoices();
			UpdateAligmentDetails();
			SetToDefaultIfNotSelected();
		}

		private void SetToDefaultIfNotSelected()
		{
			if (!IsValidToUpdatePreferredAlignments)
			{
				return;
			}
			SetDefaultIfNotSelected();
			// If no detail could be chosen for the normalization zero, normalization is switched
			// off.
			if (SelectedYAlignmentNormalizeZero.SelectedAlignmentDetail == null)
			{
				UseYNormalization = false;
			}
		}

		public override bool IsNormalizationPossible
		{
			get
			{
				// Normalization needs at least one detail in both the normalize and the
				// normalize-zero selections.
				return (SelectedYAlignmentNormalize.AlignmentDetailModels.Any()
				        &&
				        SelectedYAlignmentNormalizeZero.AlignmentDetailModels.Any());
			}
		}

		public double CalculateNormalizationConversion(ICurveModel curve, double value)
		{
			if (!UseYNormalization)
			{
				return value;
			}
			float yAlignmentZero = GetYAlignmentZero(curve);
			float yAlignmentNormalizeZero = GetYAlignmentNormalizationZero(curve);
			float yAlignmentNormalize = GetYAlignmentNorm(curve); 
			// Shift by the zero alignment first. The result reduces to 100*value/(N0-N), where N0
			// is the normalize zero and N the normalize level. For example, zero 5, N0 10, N 60
			// and value 35 give a=10 and 100*(30+10)/(-50)+10 = -70.
			value -= yAlignmentZero;
			
			// When N0 and N coincide the divisor would be zero, so the zero-shifted value is
			// returned unscaled.
			if (Math.Abs(yAlignmentNormalizeZero - yAlignmentNormalize) > double.Epsilon)
			{
				float a = 100 * (yAlignmentZero - yAlignmentNormalizeZero) / (-yAlignmentNormalize - -yAlignmentNormalizeZero);

				return 100 * (value - -yAlignmentNormalizeZero) / (-yAlignmentNormalize - -yAlignmentNormalizeZero) + a;
			}
			return value;
		}

		/// <summary>
		/// Inverts CalculateNormalizationConversion. With the same example, -70 gives
		/// (-70-10)*(-50)/100 = 40, then 40-10+5 = 35.
		/// </summary>
		public double CalculateNormalizationDeConversion(ICurveModel curve, double value)
		{
			if (!UseYNormalization)
			{
				return value;
			}

			float yAlignmentZero = GetYAlignmentZero(curve);
			float yAlignmentNormalizeZero = GetYAlignmentNormalizationZero(curve);
			float yAlignmentNormalize = GetYAlignmentNorm(curve);
			// With equal levels, the value comes back without even the zero shift, unlike the
			// conversion path.
			if (Math.Abs(yAlignmentNormalizeZero - yAlignmentNormalize) > double.Epsilon)
			{
				float a = 100 * (yAlignmentZero - yAlignmentNormalizeZero) / (-yAlignmentNormalize - -yAlignmentNormalizeZero);
				
				double scaledValue = (value - a) * (-yAlignmentNormalize - -yAlignmentNormalizeZero) / 100;
				float normalizationZeroOffset = - yAlignmentNormalizeZero;
				float alignmentZeroOffset = yAlignmentZero;
				return scaledValue + normalizationZeroOffset + alignmentZeroOffset;
			}
			return value;
		}
	}
}
