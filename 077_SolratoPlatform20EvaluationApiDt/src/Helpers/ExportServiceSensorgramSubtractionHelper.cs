/*
 * Converts a curve-subtraction selection into a SensorgramSubtraction transfer object for export.
 * Two public overloads cover the epitope-binning and the sensorgram model/view-model pairs, and
 * both follow the same steps. First the subtraction mode is mapped to a SensorgramSubtractionType
 * and wrapped as EnumData. Then only the detail object for that mode is filled in. Numeric or enum
 * values are taken from the model or from the BlankDefinitionTypes mapping, and display strings
 * come from the view model's selected choices. The private helpers do the mode-to-type mapping and
 * the blank-type conversion.
 */
using System;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveSubtraction;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.CurveSubtraction;
using Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveSubtraction.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveSubtraction.ViewModels;
using Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels.CurveSubtraction;

namespace Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Helpers
{
    public static class ExportServiceSensorgramSubtractionHelper
    {
        /// <summary>
        /// Epitope-binning variant. It differs from the sensorgram overload only in also exporting
        /// the selected blank injection's display name, so a change to the shared blank or cycle
        /// rules must be made in both overloads.
        /// </summary>
        public static SensorgramSubtraction GetSensorgramSubtraction(EpitopeBinningCurveSubtractionModel curveSubtractionModel,
            EpitopeBinningCurveSubtractionViewModel curveSubtractionViewModel)
        {
            // The mode is mapped before the switch runs, so a mode outside NoSubtraction,
            // SubtractBlankDefinition and SubtractCycle throws ArgumentOutOfRangeException from
            // SensorgramSubtractionTypeName here.
            SensorgramSubtraction result = new SensorgramSubtraction
            {
                SubtractionType = EnumDataConverter.ToEnumData<SensorgramSubtractionType>(SensorgramSubtractionTypeName(curveSubtractionViewModel.CurveSubtractionMode))
            };

            switch (curveSubtractionViewModel.CurveSubtractionMode)
            {
                case CurveSubtractionMode.SubtractBlankDefinition:
                    // Blank and BlankDisplayString become null when no blank definition is chosen.
                    // The search-scope selection and SelectedBlankInjectionChoice are read without
                    // a null check, so both must be set whenever this mode is active.
                    result.SubtractBlank = new SubtractBlank
                    {
                        Blank = (curveSubtractionViewModel.BlankSubtractionViewModel.SelectedBlankDefinitionChoiceViewModel != null) ? GetBlankEnumData(curveSubtractionViewModel.BlankSubtractionViewModel) : null,
                        BlankDisplayString = curveSubtractionViewModel.BlankSubtractionViewModel.SelectedBlankDefinitionChoiceViewModel?.DisplayName,
                        BlankSearchScope = ExportServiceBlankDefinitionHelper.GetBlankSearchScopeEnumData(curveSubtractionViewModel.BlankSubtractionViewModel
                            .SelectedBlankDefinitionSearchScopeViewModel.BlankDefinitionSearchScope),
                        BlankSearchScopeDisplayString = curveSubtractionViewModel.BlankSubtractionViewModel.SelectedBlankDefinitionSearchScopeViewModel.DisplayName,
                        Injection = curveSubtractionViewModel.SelectedBlankInjectionChoice.DisplayName
                    };
                    break;
                case CurveSubtractionMode.SubtractCycle:
                    // The cycle number comes from the model's selected subtraction cycle, while
                    // its label comes from the view model's selected cycle choice; both selections
                    // must be non-null in this mode.
                    result.SubtractCycle = new SubtractCycle
                    {
                        Cycle = curveSubtractionModel.CycleSubtractionModel.SelectedSubtractionCycle.CycleNumber,
                        CycleDisplayString = curveSubtractionViewModel.SelectedCycleChoice.DisplayName
                    };
                    break;
                // No detail object is created, so SubtractBlank and SubtractCycle keep their
                // initial values and only SubtractionType describes the choice.
                case CurveSubtractionMode.NoSubtraction:
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(curveSubtractionViewModel));
            }

            return result;
        }

        /// <summary>
        /// Sensorgram variant. It has the same mode handling as the epitope-binning overload but no
        /// Injection field, and its default branch names the mode property in the exception.
        /// </summary>
        public static SensorgramSubtraction GetSensorgramSubtraction(CurveSubtractionModel curveSubtractionModel,
            SensorgramCurveSubtractionViewModel curveSubtractionViewModel)
        {
            SensorgramSubtraction result = new SensorgramSubtraction
            {
                SubtractionType = EnumDataConverter.ToEnumData<SensorgramSubtractionType>(SensorgramSubtractionTypeName(curveSubtractionViewModel.CurveSubtractionMode))
            };

            switch (curveSubtractionViewModel.CurveSubtractionMode)
            {
                case CurveSubtractionMode.SubtractBlankDefinition:
                    // The same null rules apply as in the epitope-binning case: the blank choice
                    // may be missing, the search-scope selection may not.
                    result.SubtractBlank = new SubtractBlank
                    {
                        Blank = (curveSubtractionViewModel.BlankSubtractionViewModel.SelectedBlankDefinitionChoiceViewModel != null) ? GetBlankEnumData(curveSubtractionViewModel.BlankSubtractionViewModel) : null,
                        BlankDisplayString = curveSubtractionViewModel.BlankSubtractionViewModel.SelectedBlankDefinitionChoiceViewModel?.DisplayName,
                        BlankSearchScope = ExportServiceBlankDefinitionHelper.GetBlankSearchScopeEnumData(curveSubtractionViewModel.BlankSubtractionViewModel
                            .SelectedBlankDefinitionSearchScopeViewModel.BlankDefinitionSearchScope),
                        BlankSearchScopeDisplayString = curveSubtractionViewModel.BlankSubtractionViewModel.SelectedBlankDefinitionSearchScopeViewModel.DisplayName
                    };
                    break;
                case CurveSubtractionMode.SubtractCycle:
                    result.SubtractCycle = new SubtractCycle
                    {
                        Cycle = curveSubtractionModel.CycleSubtractionModel.SelectedSubtractionCycle.CycleNumber,
                        CycleDisplayString = curveSubtractionViewModel.SelectedCycleChoice.DisplayName
                    };
                    break;
                case CurveSubtractionMode.NoSubtraction:
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(curveSubtractionViewModel.CurveSubtractionMode));
            }

            return result;
        }

        /// <summary>
        /// Converts the chosen blank definition's Key.BlankDefinitionTypes into BlankDefinitionType
        /// through EnumHelper.MapByName, then wraps it as EnumData. Callers only invoke this after
        /// checking that SelectedBlankDefinitionChoiceViewModel is non-null, because it is
        /// dereferenced directly.
        /// </summary>
        private static EnumData GetBlankEnumData(BlankSubtractionViewModel blankSubtractionViewModel)
        {
            BlankDefinitionType type = EnumHelper.MapByName<BlankDefinitionType>(blankSubtractionViewModel.SelectedBlankDefinitionChoiceViewModel.Key.BlankDefinitionTypes);
            EnumData result = EnumDataConverter.ToEnumData<BlankDefinitionType>(type);
            return result;
        }

        /// <summary>
        /// One-to-one translation from the evaluation-side mode to the exported type;
        /// SubtractBlankDefinition becomes SubtractBlank. Any other value throws, which also stops
        /// both public overloads before they build a detail object.
        /// </summary>
        private static SensorgramSubtractionType SensorgramSubtractionTypeName(CurveSubtractionMode curveSubtractionMode)
        {
            switch (curveSubtractionMode)
            {
                case CurveSubtractionMode.NoSubtraction:
                    return SensorgramSubtractionType.NoSubtraction;
                case CurveSubtractionMode.SubtractBlankDefinition:
                    return SensorgramSubtractionType.SubtractBlank;
                case CurveSubtractionMode.SubtractCycle:
                    return SensorgramSubtractionType.SubtractCycle;
                default:
                    throw new ArgumentOutOfRangeException(nameof(curveSubtractionMode), curveSubtractionMode, null);
            }
        }
    }
}
