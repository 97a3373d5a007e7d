/*
 * Turns chip spot template settings into per-run chip spot edits on an evaluation entity. Apply
 * walks every run, and for each run it walks every template entry. An entry becomes an edit only
 * when the run's chip has a spot with the same flow cell number and channel. The new edit takes
 * flow cell, channel and curve type from the template, and ligand name and molecular weight from
 * the matched chip spot. It is marked included only if some curve on that spot carries injection
 * data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.VariableEdit;

namespace Solrato.Platform20.Evaluation.Services
{
	internal static class ChipSpotTemplateApplier
	{
		public static void Apply(IReadOnlyCollection<EvaluationPropertiesChipSpotEntity> templateEntities, EvaluationEntity evaluationEntity, ICollection<Run> runs)
		{	
			if (templateEntities == null)
			{
				throw new ArgumentNullException(nameof(templateEntities));
			}
			if (evaluationEntity == null)
			{
				throw new ArgumentNullException(nameof(evaluationEntity));
			}
			
			foreach (var run in runs)
			{
				ApplyToRun(templateEntities, evaluationEntity, run);
			}
		}

		private static void ApplyToRun(IEnumerable<EvaluationPropertiesChipSpotEntity> templateEntities, EvaluationEntity evaluationEntity, Run run)
		{
			foreach (var chipSpotTemplateEntity in templateEntities)
			{
				ApplyToChipSpot(chipSpotTemplateEntity, evaluationEntity, run);
			}
		}
		
		private static void ApplyToChipSpot(EvaluationPropertiesChipSpotEntity chipSpotTemplateEntity, EvaluationEntity evaluationEntity, Run run)
		{
			// The template stores the flow cell as an enum, so it is mapped to 1–4 to compare with
			// the numeric Spot.FlowCell on chip spots and curves.
			var flowCellNumber = ConvertToNumber(chipSpotTemplateEntity.FlowCell);
			var chipSpot = GetChipSpot(run, flowCellNumber, chipSpotTemplateEntity.Channel);
			// A run without a chip, without chip spots, or without a matching spot gets no edit
			// for this template entry.
			if (chipSpot == null)
			{
				return;
			}
			
			evaluationEntity.VariableEditEntity.ChipSpotEdits.Add(new EvaluationPropertiesChipSpotEntity
			{
				RunId = run.RunId,
				FlowCell = chipSpotTemplateEntity.FlowCell,
				Channel = chipSpotTemplateEntity.Channel,
				Included = HasFlowCellAnyInjections(run, flowCellNumber, chipSpotTemplateEntity.Channel),
				CurveType = chipSpotTemplateEntity.CurveType,
				Ligand = chipSpot.LigandName,
				LigandWeight = chipSpot.MolecularWeight
			});
		}

		private static ChipSpot GetChipSpot(Run run, int flowCell, int flowChannel)
		{
			var chip = run.Chip;
			if (chip == null)
			{
				return null;
			}

			var chipSpots = chip.ChipSpots;
			if (chipSpots == null)
			{
				return null;
			}
			
			// The first matching spot wins, and chip spots whose Spot is null are skipped.
			return chipSpots.FirstOrDefault(c => c.Spot != null && c.Spot.FlowCell == flowCell && c.Spot.FlowChannel == flowChannel);
		}

		private static bool HasFlowCellAnyInjections(Run run, int flowCell, int channel)
		{
			// Flattens the curves of all cycles; Any stops at the first matching curve that has
			// injection data.
			return run.Cycles.SelectMany<Cycle, Curve>(cy => cy.Curves)
				.Where<Curve>(c => c.Spot != null && c.Spot.FlowCell == flowCell && c.Spot.FlowChannel == channel)
				.Any<Curve>(c => c.InjectDataCollection.Any());
		}
		
		private static short ConvertToNumber(FlowCellTypeDal flowCellType)
		{
			switch (flowCellType)
			{
				case FlowCellTypeDal.One:
					return 1;
				case FlowCellTypeDal.Two:
					return 2;
				case FlowCellTypeDal.Three:
					return 3;
				case FlowCellTypeDal.Four:
					return 4;
				default:
					// A value other than One through Four throws, which ends Apply for the
					// remaining template entries and runs.
					throw new ArgumentOutOfRangeException(nameof(flowCellType), flowCellType, null);
			}
		}
	}
}
