/*
 * Creates an empty EvaluationItem DTO for one item type. The common fields come from the
 * arguments, and the curve group and table lists start out empty. Exactly one type-specific
 * sub-object under EvaluationItemTypeSpecific is filled in. Because the lists already exist,
 * callers can add curve groups and tables to them without null checks.
 */
using System;
using System.Collections.Generic;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.CurveGroups;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.CurveGroups.Concentration;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.CurveGroups.KineticsAffinity;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.EvaluationItems;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Tables;

namespace Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService
{
    public static class EvaluationItemFactory
    {
        public static EvaluationItem CreateEvaluationItem(
                EvaluationItemType evaluationItemType,
                string name,
                bool isGxPPublishedProcedure,
                bool hasPendingResultUpdates)
        {
            var dto = new EvaluationItem()
            {
                EvaluationItemType = EnumDataConverter.ToEnumData(evaluationItemType),
                Name = name,
                IsRegulated = isGxPPublishedProcedure,
                HasPendingResultUpdates = hasPendingResultUpdates,
                CurveGroups = new List<CurveGroup>(), // Collection. Afterwards needed to be a OK=List!
                Tables = new List<Table>(), // Collection. Afterwards needed to be a OK=List!
                EvaluationItemTypeSpecific = new EvaluationItemTypeSpecific()
            };

            // Only the sub-object matching the type is created, and the other properties of
            // EvaluationItemTypeSpecific stay null, so the set one identifies the item type. For
            // KineticsAffinity, only EvaluationItemTypeSpecific.KineticsAffinity is non-null, and
            // it starts with an empty CurveGroups list.
            switch (evaluationItemType)
            {
                case EvaluationItemType.Sensorgram:
                    dto.EvaluationItemTypeSpecific.Sensorgram = new EvaluationItemSensorgram();
                    break;

                case EvaluationItemType.Plot:
                    dto.EvaluationItemTypeSpecific.Plot = new EvaluationItemPlot();
                    break;

                case EvaluationItemType.KineticsAffinity:
                    // Kinetics/affinity and concentration items get their own empty typed curve
                    // group list in addition to the general CurveGroups list.
                    dto.EvaluationItemTypeSpecific.KineticsAffinity = new EvaluationItemKineticsAffinity()
                    {
                        CurveGroups = new List<KineticsAffinityCurveGroup>() // Collection. Afterwards needed to be a OK=List!
                    };
                    break;

                case EvaluationItemType.Concentration:
                    dto.EvaluationItemTypeSpecific.Concentration = new EvaluationItemConcentration()
                    {
                        CurveGroups = new List<ConcentrationCurveGroup>() // Collection. Afterwards needed to be a OK=List!
                    };
                    break;

                case EvaluationItemType.EpitopeBinning:
                    dto.EvaluationItemTypeSpecific.EpitopeBinning = new EvaluationItemEpitopeBinning();
                    break;

                default:
                    // A type value without a case here throws ArgumentOutOfRangeException, so no
                    // partly built item is returned.
                    throw new ArgumentOutOfRangeException(nameof(evaluationItemType), evaluationItemType, null);
            }

            return dto;
        }
    }
}
