/*
 * Compares evaluation items and method previews for a predefined method editor, and copies a
 * selected preview to the clipboard as tab-separated text. Item comparison sends each item through
 * an entity mapping round trip, trims the result, and then deep-compares the two with DeepEqual.
 * Preview comparison first clears the CompareResult flag on every row of both previews. It then
 * marks all rows of the two selected items as NotEqual and raises each row that matches a row on
 * the other side to Equal. CompareEvalItemOfTwoMethods finds methods and items by name in a
 * flattened tree, compares them and formats the outcome with DisplayCompareResult. The class holds
 * no state; every result is either returned or written onto the view models passed in.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Windows;
using Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.ViewModel;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.Template;
using Solrato.Platform20.Evaluation.SpreadsheetExportPresentation.ViewModels.Template;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.EvaluationMethodDialog;
using ReportToolPreviewViewModel = Solrato.Platform20.Evaluation.EvaluationMethodPresentation.ViewModels.EvaluationMethodDialog.ReportToolPreviewViewModel;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.Template;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.Template;
using Solrato.Platform20.Evaluation.ReportPointDefinitionsEditor.ViewModels;
using Solrato.Platform20.Evaluation.SensorgramPresentation.ViewModels.Template;
using Solrato.Platform20.Evaluation.SolventCorrectionEditor.ViewModels.Template;
using Solrato.Platform20.Evaluation.Workflow.PredefinedMethodEditor.ViewModels;
using DeepEqual.Syntax;
using Solrato.Platform20.Evaluation.Workflow.PredefinedMethodEditor.Models.DataModels;

namespace Solrato.Platform20.Evaluation.Workflow.PredefinedMethodEditor.Models.EqualityComparer
{
    /// <summary>
    /// All members are static. Highlighting is written onto the rows of the view models the caller
    /// passes, so it shows up in any view bound to those rows.
    /// </summary>
    public static class EvaluationItemComparer
    {
        /// <summary>
        /// A null argument throws ArgumentNullException before any cloning. The deep comparison
        /// then runs on trimmed copies built by CloneAndTrimEvaluationItemForComparison, not on the
        /// arguments themselves.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static ComparisonResult CompareEvaluationItems(EvaluationItemBaseTemplateModel evalItem1, EvaluationItemBaseTemplateModel evalItem2)
        {
            if (evalItem1 == null)
            {
                throw new ArgumentNullException(nameof(evalItem1));
            }

            if (evalItem2 == null)
            {
                throw new ArgumentNullException(nameof(evalItem2));
            }

            var cloned1 = CloneAndTrimEvaluationItemForComparison(evalItem1);
            var cloned2 = CloneAndTrimEvaluationItemForComparison(evalItem2);

            bool isEqual;
            // Stays empty when the items are equal, so ComparisonResult.Message carries text only
            // for a mismatch.
            string equalResult = string.Empty;

            // ShouldDeepEqual reports a difference by throwing, and its message describes the
            // differing members. Every exception type is caught, so any failure during the
            // comparison also comes back as not equal with that exception's message.
            try
            {
                cloned1.ShouldDeepEqual(cloned2);
                isEqual = true;
            }
            catch (Exception e)
            {
                isEqual = false;
                equalResult = e.Message;
            }

            return new ComparisonResult(isEqual, equalResult);
        }

        /// <summary>
        /// The copy is whatever MapToModel builds from the entity that MapToEntity produced, so it
        /// holds only what survives both mappings.
        /// </summary>
        public static EvaluationItemBaseTemplateModel CloneEvaluationItemMethod(EvaluationItemBaseTemplateModel evalItemMethodModel)
        {
            var evalItemTemplateEntity = EvaluationItemTemplateMapper.MapToEntity(evalItemMethodModel);
            return EvaluationItemTemplateMapper.MapToModel(evalItemTemplateEntity);
        }

        /// <summary>
        /// Trimming is applied to the mapped copy, so the caller's model is not the object passed
        /// to the trimmer.
        /// </summary>
        private static EvaluationItemBaseTemplateModel CloneAndTrimEvaluationItemForComparison(EvaluationItemBaseTemplateModel evalItemMethodModel)
        {
            var cloned = CloneEvaluationItemMethod(evalItemMethodModel);

            return EvaluationItemMethodTrimmer.TrimEvaluationItemForForComparison(cloned);
        }

        /// <summary>
        /// Returns an empty string whenever nothing needs showing, and a message only when the
        /// selected items cannot be compared.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public static string ComparePreviews(EvaluationMethodPreviewViewModel comparePreviewViewModel1, EvaluationMethodPreviewViewModel comparePreviewViewModel2, bool isCompared)
        {
            // The reset runs before every early return. A call with isCompared set, a null preview
            // or no selection therefore still clears highlights left from an earlier comparison.
            ResetAllCompareResults(comparePreviewViewModel1);
            ResetAllCompareResults(comparePreviewViewModel2);

            // When isCompared is true, the call only clears the flags, which turns the
            // highlighting off.
            if (isCompared)
            {
                return string.Empty;
            }

            // ResetAllCompareResults already skips a null preview, so the null check can safely
            // come after the resets.
            if (comparePreviewViewModel1 == null || comparePreviewViewModel2 == null)
            {
                return string.Empty;
            }

            // Only the first selected item in each preview takes part.
            var selectedItem1 = comparePreviewViewModel1.MethodItems.FirstOrDefault(i => i.IsSelected);
            var selectedItem2 = comparePreviewViewModel2.MethodItems.FirstOrDefault(i => i.IsSelected);

            if (selectedItem1 == null || selectedItem2 == null)
            {
                return string.Empty;
            }


            // Each branch needs both selected items to be of the same preview type. If only the
            // left one matches, control falls through the later checks, none of which matches the
            // left item again. For example, a plot on the left and a sensorgram on the right pass
            // every check and end at the message below.
            var plotPreviewViewModel1 = selectedItem1 as PlotPreviewViewModel;
            if (plotPreviewViewModel1 != null)
            {
                var plotPreviewViewModel2 = selectedItem2 as PlotPreviewViewModel;
                if (plotPreviewViewModel2 != null)
                {
                    // Initializing to NotEqual before Compare matters because Compare only ever
                    // raises rows to Equal. Any row without a match on the other side therefore
                    // keeps NotEqual.
                    InitializeCompareResult(plotPreviewViewModel1.Rows, plotPreviewViewModel2.Rows);
                    Compare(plotPreviewViewModel1.Rows, plotPreviewViewModel2.Rows);
                    return string.Empty;
                }
            }

            var solventCorrectionPreviewViewModel1 = selectedItem1 as SolventCorrectionPreviewViewModel;
            if (solventCorrectionPreviewViewModel1 != null)
            {
                var solventCorrectionPreviewViewModel2 = selectedItem2 as SolventCorrectionPreviewViewModel;
                if (solventCorrectionPreviewViewModel2 != null)
                {
                    InitializeCompareResult(solventCorrectionPreviewViewModel1.Rows, solventCorrectionPreviewViewModel2.Rows);
                    Compare(solventCorrectionPreviewViewModel1.Rows, solventCorrectionPreviewViewModel2.Rows);
                    return string.Empty;
                }
            }

            var kineticsPreviewViewModel1 = selectedItem1 as KineticsAffinityPreviewViewModel;
            if (kineticsPreviewViewModel1 != null)
            {
                var kineticsPreviewViewModel2 = selectedItem2 as KineticsAffinityPreviewViewModel;
                if (kineticsPreviewViewModel2 != null)
                {
                    InitializeCompareResult(kineticsPreviewViewModel1.Rows, kineticsPreviewViewModel2.Rows);
                    Compare(kineticsPreviewViewModel1.Rows, kineticsPreviewViewModel2.Rows);
                    return string.Empty;
                }
            }

            var sensorgramPreviewViewModel1 = selectedItem1 as SensorgramPreviewViewModel;
            if (sensorgramPreviewViewModel1 != null)
            {
                var sensorgramPreviewViewModel2 = selectedItem2 as SensorgramPreviewViewModel;
                if (sensorgramPreviewViewModel2 != null)
                {
                    InitializeCompareResult(sensorgramPreviewViewModel1.Rows, sensorgramPreviewViewModel2.Rows);
                    Compare(sensorgramPreviewViewModel1.Rows, sensorgramPreviewViewModel2.Rows);
                    return string.Empty;
                }
            }

            var concentrationPreviewViewModel1 = selectedItem1 as ConcentrationPreviewViewModel;
            if (concentrationPreviewViewModel1 != null)
            {
                var concentrationPreviewViewModel2 = selectedItem2 as ConcentrationPreviewViewModel;
                if (concentrationPreviewViewModel2 != null)
                {
                    InitializeCompareResult(concentrationPreviewViewModel1.Rows, concentrationPreviewViewModel2.Rows);
                    Compare(concentrationPreviewViewModel1.Rows, concentrationPreviewViewModel2.Rows);
                    return string.Empty;
                }
            }

            var epitopePreviewViewModel1 = selectedItem1 as EpitopeBinningPresentation.ViewModel.Template.EpitopeBinningPreviewViewModel;
            if (epitopePreviewViewModel1 != null)
            {
                var epitopePreviewViewModel2 = selectedItem2 as EpitopeBinningPresentation.ViewModel.Template.EpitopeBinningPreviewViewModel;
                if (epitopePreviewViewModel2 != null)
                {
                    InitializeCompareResult(epitopePreviewViewModel1.Rows, epitopePreviewViewModel2.Rows);
                    Compare(epitopePreviewViewModel1.Rows, epitopePreviewViewModel2.Rows);
                    return string.Empty;
                }
            }

            var variableEditorPreviewViewModel1 = selectedItem1 as VariableEditor.ViewModels.Template.VariableEditorPreviewViewModel;
            if (variableEditorPreviewViewModel1 != null)
            {
                var variableEditorPreviewViewModel2 = selectedItem2 as VariableEditor.ViewModels.Template.VariableEditorPreviewViewModel;
                if (variableEditorPreviewViewModel2 != null)
                {
                    InitializeCompareResult(variableEditorPreviewViewModel1.Rows, variableEditorPreviewViewModel2.Rows);
                    Compare(variableEditorPreviewViewModel1.Rows, variableEditorPreviewViewModel2.Rows);
                    return string.Empty;
                }
            }

            var markerPreviewViewModel1 = selectedItem1 as MarkerPreviewViewModel;
            if (markerPreviewViewModel1 != null)
            {
                var markerPreviewViewModel2 = selectedItem2 as MarkerPreviewViewModel;
                if (markerPreviewViewModel2 != null)
                {
                    InitializeCompareResult(markerPreviewViewModel1.Rows, markerPreviewViewModel2.Rows);
                    Compare(markerPreviewViewModel1.Rows, markerPreviewViewModel2.Rows);
                    return string.Empty;
                }
            }

            var exportPreviewViewModel1 = selectedItem1 as EvaluationExportPreviewViewModel;
            if (exportPreviewViewModel1 != null)
            {
                var exportPreviewViewModel2 = selectedItem2 as EvaluationExportPreviewViewModel;
                if (exportPreviewViewModel2 != null)
                {
                    InitializeCompareResult(exportPreviewViewModel1.Rows, exportPreviewViewModel2.Rows);
                    Compare(exportPreviewViewModel1.Rows, exportPreviewViewModel2.Rows);
                    return string.Empty;
                }
            }

            // The rows are materialized once with ToList, so the initialization and the comparison
            // set flags on the same row objects in the same order.
            var reportTemplateViewModel1 = selectedItem1 as PmeReportPointDefinitionsPreviewViewModel;
            if(reportTemplateViewModel1 != null)
            {
                var reportTemplateViewModel2 = selectedItem2 as PmeReportPointDefinitionsPreviewViewModel;
                if(reportTemplateViewModel2 != null)
                {
                    var reportViewModel1 = reportTemplateViewModel1.Rows.ToList();
                    var reportViewModel2 = reportTemplateViewModel2.Rows.ToList();
                    InitializeCompareResult(reportViewModel1, reportViewModel2);
                    Compare(reportViewModel1, reportViewModel2);
                    return string.Empty;
                }
            }

            var reportToolPreviewViewModel1 = selectedItem1 as ReportToolPreviewViewModel;
            if (reportToolPreviewViewModel1 != null)
            {
                var reportToolPreviewViewModel2 = selectedItem2 as ReportToolPreviewViewModel;
                if (reportToolPreviewViewModel2 != null)
                {
                    InitializeCompareResult(reportToolPreviewViewModel1.Rows, reportToolPreviewViewModel2.Rows);
                    Compare(reportToolPreviewViewModel1.Rows, reportToolPreviewViewModel2.Rows);
                    return string.Empty;
                }
            }

            // Reached when the two selected items differ in type, or when their shared type is not
            // one of the types handled above. For such a type, two items of the same type also get
            // this message.
            return "Items must be of the same type to show differences. See the items icon for the type.";
        }

        /// <summary>
        /// Every row must be a PmePreviewDataGridRow, because Cast throws InvalidCastException on
        /// any other row. Rows are matched on FullRow together with a Column1 label that carries
        /// forward: a row whose Column1 is empty inherits the last non-empty Column1 seen before
        /// it. For example, left rows ("A", r1) and ("", r2) both compare with label "A".
        /// </summary>
        private static void Compare(IEnumerable<IPreviewDataGridRow> rowsLeft, IEnumerable<IPreviewDataGridRow> rowsRight)
        {
            var rowsLeftList = rowsLeft.Cast<PmePreviewDataGridRow>().ToList();
            var rowsRightList = rowsRight.Cast<PmePreviewDataGridRow>().ToList();

            string column1Left = rowsLeftList.FirstOrDefault()?.Column1;
            string column1Right = rowsRightList.FirstOrDefault()?.Column1;

            // Every left row is tried against every right row, so position does not matter. Left
            // rows [X, Y] and right rows [Y, X] end up with all four rows Equal. The cost grows
            // with the product of the two row counts.
            for (int i = 0; i < rowsLeftList.Count(); i++)
            {
                if (!string.IsNullOrEmpty(rowsLeftList.ElementAt(i).Column1))
                {
                    column1Left = rowsLeftList.ElementAt(i).Column1;
                }

                for (int j = 0; j < rowsRightList.Count(); j++)
                {
                    // column1Right is not re-seeded at the start of each outer pass. At j = 0 it
                    // holds the first right row's label if that label is non-empty, and otherwise
                    // the label left over from the previous pass.
                    if (!string.IsNullOrEmpty(rowsRightList.ElementAt(j).Column1))
                    {
                        column1Right = rowsRightList.ElementAt(j).Column1;
                    }
                    // A pair that does not match leaves both flags untouched, so a later mismatch
                    // cannot undo an Equal set by an earlier pair.
                    SetCompareResultEqual(rowsLeftList.ElementAt(i), rowsRightList.ElementAt(j), column1Left, column1Right);
                }
            }
        }

        /// <summary>
        /// Report point rows are matched on their field values alone, with no carried-forward
        /// label. Each left row is checked against every right row, and any match marks both rows
        /// Equal.
        /// </summary>
        private static void Compare(IEnumerable<PmeReportPointDefinitionViewModel> rowsLeft, IEnumerable<PmeReportPointDefinitionViewModel> rowsRight)
        {
            // Input that is already a list is reused without copying. Any other sequence is
            // materialized so that Count and ElementAt do not enumerate it again.
            var rowsLeftList = rowsLeft as IList<PmeReportPointDefinitionViewModel> ?? rowsLeft.ToList();
            var rowsRightList = rowsRight as IList<PmeReportPointDefinitionViewModel> ?? rowsRight.ToList();

            for (int i = 0; i < rowsLeftList.Count(); i++)
            {
                for (int j = 0; j < rowsRightList.Count(); j++)
                {
                    // SetCompareResultEqual runs the same field check again, so a pair that passes
                    // here is marked Equal there.
                    if (ReportRowIsEqual(rowsLeftList.ElementAt(i), rowsRightList.ElementAt(j)))
                    {
                        SetCompareResultEqual(rowsLeftList.ElementAt(i), rowsRightList.ElementAt(j));
                    }
                }
            }
        }

        /// <summary>
        /// Two rows match only when all eight fields agree. Name, InjectionTypeName and
        /// RelativePositionName use string.Equals, which is ordinal and case-sensitive, so "Report"
        /// and "report" differ. Those three values must not be null on the left row, because Equals
        /// is called on them. A null on the right row simply gives false.
        /// </summary>
        private static bool ReportRowIsEqual(ReportPointDefinitionViewModel rowLeft, ReportPointDefinitionViewModel rowRight)
        {
            if (rowLeft.Name.Equals(rowRight.Name) && rowLeft.RelativeTime == rowRight.RelativeTime &&
                rowLeft.Window == rowRight.Window && rowLeft.Baseline == rowRight.Baseline &&
                rowLeft.InjectionType == rowRight.InjectionType &&
                rowLeft.InjectionTypeName.Equals(rowRight.InjectionTypeName) &&
                rowLeft.RelativePosition == rowRight.RelativePosition &&
                rowLeft.RelativePositionName.Equals(rowRight.RelativePositionName))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Both the FullRow values and the carried-forward labels must be equal. col1Left is the
        /// receiver of Equals, so it must not be null. It is null only when the first left row's
        /// Column1 is null and no non-empty label has appeared yet.
        /// </summary>
        private static void SetCompareResultEqual(PmePreviewDataGridRow rowLeft, PmePreviewDataGridRow rowRight, string col1Left, string col1Right)
        {
            if (rowLeft.FullRow.Equals(rowRight.FullRow) && col1Left.Equals(col1Right))
            {
                rowLeft.CompareResult = CompareResult.Equal;
                rowRight.CompareResult = CompareResult.Equal;
            }
        }

        private static void SetCompareResultEqual(PmeReportPointDefinitionViewModel rowLeft, PmeReportPointDefinitionViewModel rowRight)
        {
            if (ReportRowIsEqual(rowLeft, rowRight))
            {
                rowLeft.CompareResult = CompareResult.Equal;
                rowRight.CompareResult = CompareResult.Equal;
            }
        }

        /// <summary>
        /// Sets one flag value on every row. Cast throws if a row is not a PmePreviewDataGridRow.
        /// </summary>
        private static void SetCompareResult(CompareResult compareResult, IEnumerable<IPreviewDataGridRow> rows)
        {
            foreach (var row in rows.Cast<PmePreviewDataGridRow>())
            {
                row.CompareResult = compareResult;
            }
        }

        /// <summary>
        /// Report point rows already carry CompareResult, so no cast is needed.
        /// </summary>
        private static void SetCompareResult(CompareResult compareResult, IEnumerable<PmeReportPointDefinitionViewModel> rows)
        {
            foreach (var row in rows)
            {
                row.CompareResult = compareResult;
            }
        }

        /// <summary>
        /// Sets the NotEqual baseline on both sides before Compare raises matching rows to Equal.
        /// </summary>
        private static void InitializeCompareResult(IEnumerable<IPreviewDataGridRow> rowsLeft, IEnumerable<IPreviewDataGridRow> rowsRight)
        {
            SetCompareResult(CompareResult.NotEqual, rowsLeft);
            SetCompareResult(CompareResult.NotEqual, rowsRight);
        }

        private static void InitializeCompareResult(IEnumerable<PmeReportPointDefinitionViewModel> rowsLeft, IEnumerable<PmeReportPointDefinitionViewModel> rowsRight)
        {
            SetCompareResult(CompareResult.NotEqual, rowsLeft);
            SetCompareResult(CompareResult.NotEqual, rowsRight);
        }

        /// <summary>
        /// Resets every method item in the preview, not only the selected one, so switching the
        /// selection leaves no old highlights on other items.
        /// </summary>
        private static void ResetAllCompareResults(EvaluationMethodPreviewViewModel previewViewModel)
        {
            if (previewViewModel == null)
            {
                return;
            }

            var compareResult = CompareResult.None;
            foreach (var item in previewViewModel.MethodItems)
            {
                // A null entry ends the reset at once, so items after it keep their previous
                // flags.
                if (item == null)
                {
                    return;
                }

                // The type checks are independent of one another. An item matching any of the
                // listed preview types has all of its rows set to None.
                var plotPreviewModel = item as PlotPreviewViewModel;
                if (plotPreviewModel != null)
                {
                    SetCompareResult(compareResult, plotPreviewModel.Rows);
                }

                var solventCorrectionPreviewModel = item as SolventCorrectionPreviewViewModel;
                if (solventCorrectionPreviewModel != null)
                {
                    SetCompareResult(compareResult, solventCorrectionPreviewModel.Rows);
                }

                var kineticsPreviewModel = item as KineticsAffinityPreviewViewModel;
                if (kineticsPreviewModel != null)
                {
                    SetCompareResult(compareResult, kineticsPreviewModel.Rows);
                }

                var sensorGramPreviewModel = item as SensorgramPreviewViewModel;
                if (sensorGramPreviewModel != null)
                {
                    SetCompareResult(compareResult, sensorGramPreviewModel.Rows);
                }

                var concentrationPreviewModel = item as ConcentrationPreviewViewModel;
                if (concentrationPreviewModel != null)
                {
                    SetCompareResult(compareResult, concentrationPreviewModel.Rows);
                }

                var epitopePreviewModel = item as EpitopeBinningPresentation.ViewModel.Template.EpitopeBinningPreviewViewModel;
                if (epitopePreviewModel != null)
                {
                    SetCompareResult(compareResult, epitopePreviewModel.Rows);
                }

                var variableEditorPreviewModel = item as VariableEditor.ViewModels.Template.VariableEditorPreviewViewModel;
                if (variableEditorPreviewModel != null)
                {
                    SetCompareResult(compareResult, variableEditorPreviewModel.Rows);
                }

                var markerPreviewModel = item as MarkerPreviewViewModel;
                if (markerPreviewModel != null)
                {
                    SetCompareResult(compareResult, markerPreviewModel.Rows);
                }

                var exportPreviewModel = item as EvaluationExportPreviewViewModel;
                if (exportPreviewModel != null)
                {
                    SetCompareResult(compareResult, exportPreviewModel.Rows);
                }

                var reportPreviewModel = item as ReportToolPreviewViewModel;
                if(reportPreviewModel != null)
                {
                    SetCompareResult(compareResult, reportPreviewModel.Rows);
                }

                // This type goes through the report point overload of SetCompareResult rather than
                // the grid row overload.
                var pmeReportPreviewModel = item as PmeReportPointDefinitionsPreviewViewModel;
                if(pmeReportPreviewModel != null)
                {
                    SetCompareResult(compareResult, pmeReportPreviewModel.Rows);
                }
            }
        }

        /// <summary>
        /// Builds a plain-text report. For equal items it reads "Compared methods:", "Method 1:
        /// &lt;name&gt;", "Method 2: &lt;name&gt;", a blank line, "Compared item:
        /// &lt;itemName1&gt;", then &lt;itemName2&gt; on its own line, a blank line and "Result:
        /// Equal". method1 and method2 must not be null, because their Name is read.
        /// </summary>
        public static string DisplayCompareResult(PredefinedMethod method1, PredefinedMethod method2, string itemName1, string itemName2, bool areEqual, string shouldDeepEqualMessage)
        {
            var compareResultTextBuilder = new StringBuilder();
            compareResultTextBuilder.AppendLine($"Compared methods:");
            compareResultTextBuilder.Append($"Method 1: ");
            compareResultTextBuilder.AppendLine(method1.Name);
            compareResultTextBuilder.Append($"Method 2: ");
            compareResultTextBuilder.AppendLine(method2.Name);
            compareResultTextBuilder.AppendLine();
            compareResultTextBuilder.Append("Compared item: ");
            compareResultTextBuilder.AppendLine(itemName1);
            compareResultTextBuilder.AppendLine(itemName2);
            compareResultTextBuilder.AppendLine();
            compareResultTextBuilder.Append("Result: ");
            compareResultTextBuilder.AppendLine(areEqual ? "Equal" : "Not equal");

            // The deep-equal message is added only for a mismatch. It is appended without a
            // trailing line break, so the text ends with the message itself.
            if (!areEqual)
            {
                compareResultTextBuilder.AppendLine();
                compareResultTextBuilder.AppendLine("Message:");
                compareResultTextBuilder.Append(shouldDeepEqualMessage);
            }

            return compareResultTextBuilder.ToString();
        }

        /// <summary>
        /// Returns an empty string when a name is missing, when the tree has fewer than two
        /// entries, or when either method cannot be found. It returns a message when an evaluation
        /// item is not found, and otherwise the formatted comparison.
        /// </summary>
        public static string CompareEvalItemOfTwoMethods(List<FlattendTreeItem> flattendTree, string methodName1, string methodName2, string evalItemName1, string evalItemName2)
        {
            if (string.IsNullOrEmpty(methodName1) || string.IsNullOrEmpty(methodName2) || string.IsNullOrEmpty(evalItemName1) || string.IsNullOrEmpty(evalItemName2))
            {
                return string.Empty;
            }

            // flattendTree must not be null, because Count is read before any lookup.
            if (flattendTree.Count < 2)
            {
                return string.Empty;
            }

            // Methods are found by an exact, case-sensitive DisplayName match, and the first hit
            // wins. If both method names are equal, both lookups return the same entry, so a
            // method can be compared with itself.
            var method1 = flattendTree.FirstOrDefault(i => i.DisplayName.Equals(methodName1))?.PredefinedMethod;
            var method2 = flattendTree.FirstOrDefault(i => i.DisplayName.Equals(methodName2))?.PredefinedMethod;

            if (method1 == null || method2 == null)
            {
                return string.Empty;
            }

            // Items are looked up by exact Name in each method's evaluation template. A name that
            // is not among those items produces one of the three messages below, chosen by which
            // side is missing.
            var evalItem1 = method1.EvaluationTemplateModel.EvaluationItems.FirstOrDefault(i => i.Name.Equals(evalItemName1));
            var evalItem2 = method2.EvaluationTemplateModel.EvaluationItems.FirstOrDefault(i => i.Name.Equals(evalItemName2));

            if (evalItem1 == null && evalItem2 == null)
            {
                return $"Comparing is only available for evaluation items. None of the previews are set on an evaluation item.";
            }

            if (evalItem1 == null)
            {
                return $"Comparing is only available for evaluation items. Left preview is not set on an evaluation item.";
            }

            if (evalItem2 == null)
            {
                return $"Comparing is only available for evaluation items. Right preview is not set on an evaluation item.";
            }

            // This calls CompareEvaluationItems on PredefinedMethodEditorModel, not the method of
            // the same name in this class. IsEqual and Message are passed on unchanged.
            var comparisonResult = PredefinedMethodEditorModel.CompareEvaluationItems(evalItem1, evalItem2);

            return DisplayCompareResult(method1, method2, evalItemName1, evalItemName2, comparisonResult.IsEqual, comparisonResult.Message);
        }

        /// <summary>
        /// Works on the first selected item only and does nothing when there is no preview or no
        /// selection. The type checks do not return after a match, so if an item matched more than
        /// one check, each matching branch would set the clipboard and the last one would win. WPF
        /// Clipboard calls must run on an STA thread, such as the UI thread.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public static void CopyPreviewToClipboard(EvaluationMethodPreviewViewModel predefinedViewModel)
        {
            if (predefinedViewModel != null)
            {
                var selectedItem = predefinedViewModel.MethodItems.FirstOrDefault(i => i.IsSelected);
                if (selectedItem == null)
                {
                    return;
                }

                var reportTemplatePreviewViewModel = selectedItem as ReportPointDefinitionsPreviewViewModel;
                if (reportTemplatePreviewViewModel != null)
                {
                    // The header puts spaces around its tabs, while data rows do not.
                    string reportPointRows = "Name \t Time(s) \t Relative position \t Injection \t Window(s) \t Baseline \n";
                    foreach (var reportRow in reportTemplatePreviewViewModel.Rows)
                    {
                        // Window is formatted with the current culture, so the decimal separator
                        // in the copied text follows the user's locale.
                        reportPointRows = reportPointRows + reportRow.Name + "\t" + reportRow.RelativeTime + "\t" + reportRow.RelativePositionName + "\t" + reportRow.InjectionTypeName + "\t" + reportRow.Window.ToString(System.Globalization.CultureInfo.CurrentCulture) + "\t" + reportRow.Baseline.ToString() + "\n";
                    }
                    Clipboard.SetText(reportPointRows);
                }

                var evaluationPropertiesPreviewViewModel = selectedItem as RunPropertiesEditor.ViewModels.Template.EvaluationPropertiesPreviewViewModel;
                if (evaluationPropertiesPreviewViewModel != null)
                {
                    // The copy starts with the group text. It then adds rows only from groups that
                    // are ChipSpotGroupPreviewViewModel, nine tab-separated columns per row, and
                    // skips other group types.
                    string strPreviewRows = selectedItem.GroupText + "\n";
                    // The explicit element type in this foreach casts each group, and the cast
                    // throws InvalidCastException for an element that is not an
                    // EvaluationMethodGroupViewModel.
                    foreach (EvaluationMethodGroupViewModel groupViewModel in selectedItem.Groups)
                    {
                        var groupTemplateMpvViewModel = groupViewModel as Solrato.Platform20.Evaluation.RunPropertiesEditor.ViewModels.Template.ChipSpotGroupPreviewViewModel;
                        if (groupTemplateMpvViewModel != null)
                        {
                            foreach (var row in groupTemplateMpvViewModel.Rows)
                            {
                                strPreviewRows = strPreviewRows + row.Column1 + "\t" + row.Column2 + "\t" + row.Column3 + "\t" + row.Column4 + "\t" + row.Column5 + "\t" + row.Column6 + "\t" + row.Column7 + "\t" + row.Column8 + "\t" + row.Column9 + "\n";
                            }
                        }
                    }
                    Clipboard.SetText(strPreviewRows);
                }

                var solventCorrectionPreviewViewModel = selectedItem as SolventCorrectionPreviewViewModel;
                if (solventCorrectionPreviewViewModel != null)
                {
                    Clipboard.SetText(CreateClipboardString(solventCorrectionPreviewViewModel.Rows));
                }

                var kineticsAffinityPreviewViewModel = selectedItem as KineticsAffinityPreviewViewModel;
                if (kineticsAffinityPreviewViewModel != null)
                {
                    // The kinetics copy starts with the custom option text and the group text,
                    // followed by one block per kinetics/affinity group, and ends with the grid
                    // rows.
                    string kineticsText = selectedItem.CustomOptionText + "\n";
                    kineticsText = kineticsText + selectedItem.GroupText + "\n";
                    foreach (EvaluationMethodGroupViewModel groupViewModel in selectedItem.Groups)
                    {
                        KineticsAffinityGroupTemplateViewModel kineticsAffinityGroupTemplateViewModel = groupViewModel as KineticsAffinityGroupTemplateViewModel;
                        if (kineticsAffinityGroupTemplateViewModel != null)
                        {
                            kineticsText = kineticsText + "Kinetics/affinity mode: " + kineticsAffinityGroupTemplateViewModel.KineticsAffinityPurpose + "\n";
                            // Only the exact, case-sensitive value "Affinity" selects the affinity
                            // model and its parameters. Any other purpose falls to the kinetics
                            // model and the kinetics parameters.
                            if (kineticsAffinityGroupTemplateViewModel.KineticsAffinityPurpose.Equals("Affinity"))
                            {
                                kineticsText = kineticsText + kineticsAffinityGroupTemplateViewModel.KineticsAffinityPurpose + " model: " + kineticsAffinityGroupTemplateViewModel.AffinityModelName + "\n";
                                foreach (TemplateParameterItemTemplateViewModel item in kineticsAffinityGroupTemplateViewModel.AffinityParameters)
                                {
                                    // Each parameter line holds its name, its fit setting and its
                                    // initial value, separated by tabs.
                                    kineticsText = kineticsText + item.Name + "\t" + item.Fit + "\t" + item.InitialValue + "\n";
                                }
                            }
                            else
                            {
                                kineticsText = kineticsText + kineticsAffinityGroupTemplateViewModel.KineticsAffinityPurpose + " model: " + kineticsAffinityGroupTemplateViewModel.KineticsModelName + "\n";
                                foreach (TemplateParameterItemTemplateViewModel item in kineticsAffinityGroupTemplateViewModel.KineticsParameters)
                                {
                                    kineticsText = kineticsText + item.Name + "\t" + item.Fit + "\t" + item.InitialValue + "\n";
                                }
                            }
                        }
                    }
                    Clipboard.SetText(kineticsText + CreateClipboardString(kineticsAffinityPreviewViewModel.Rows));
                }

                var sensorgramPreviewViewModel = selectedItem as SensorgramPreviewViewModel;
                if (sensorgramPreviewViewModel != null)
                {
                    Clipboard.SetText(CreateClipboardString(sensorgramPreviewViewModel.Rows));
                }

                var concentrationPreviewViewModel = selectedItem as ConcentrationPreviewViewModel;
                if (concentrationPreviewViewModel != null)
                {
                    Clipboard.SetText(CreateClipboardString(concentrationPreviewViewModel.Rows));
                }

                var epitopePreviewViewModel = selectedItem as EpitopeBinningPresentation.ViewModel.Template.EpitopeBinningPreviewViewModel;
                if (epitopePreviewViewModel != null)
                {
                    Clipboard.SetText(CreateClipboardString(epitopePreviewViewModel.Rows));
                }

                var plotPreviewViewModel = selectedItem as PlotPresentation.ViewModels.Template.PlotPreviewViewModel;
                if (plotPreviewViewModel != null)
                {
                    Clipboard.SetText(CreateClipboardString(plotPreviewViewModel.Rows));
                }

                var variableEditorPreviewViewModel = selectedItem as VariableEditor.ViewModels.Template.VariableEditorPreviewViewModel;
                if (variableEditorPreviewViewModel != null)
                {
                    Clipboard.SetText(CreateClipboardString(variableEditorPreviewViewModel.Rows));
                }

                var markerPreviewViewModel = selectedItem as MarkerPreviewViewModel;
                if (markerPreviewViewModel != null)
                {
                    Clipboard.SetText(CreateClipboardString(markerPreviewViewModel.Rows));
                }

                var exportPreviewViewModel = selectedItem as EvaluationExportPreviewViewModel;
                if (exportPreviewViewModel != null)
                {
                    Clipboard.SetText(CreateClipboardString(exportPreviewViewModel.Rows));
                }

                var reportTemplatePreviewViewModelNew = selectedItem as ReportToolPreviewViewModel;
                if (reportTemplatePreviewViewModelNew != null)
                {
                    Clipboard.SetText(CreateClipboardString(reportTemplatePreviewViewModelNew.Rows));
                }
            }
        }

        /// <summary>
        /// Copies only Column1 to Column3 of each row, joined by tabs and ending each row with
        /// "\n". A row of ("ka", "Global", "1e5") becomes "ka\tGlobal\t1e5\n". A null column adds
        /// nothing between its tabs, and an empty row list gives an empty string.
        /// </summary>
        public static string CreateClipboardString(IEnumerable<IPreviewDataGridRow> rows)
        {
            string text = "";
            foreach (var row in rows)
            {
                text = text + row.Column1 + "\t" + row.Column2 + "\t" + row.Column3 + "\n";
            }
            return text;
        }
    }
}
