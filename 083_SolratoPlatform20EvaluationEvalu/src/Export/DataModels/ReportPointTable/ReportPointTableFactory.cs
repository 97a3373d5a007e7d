/*
 * Builds an export table of report points from a set of curves, with one row for each report point
 * of each curve. Each row holds fixed curve and report-point columns, followed by one block of
 * injection columns for each distinct injection type and index found across all curves.
 * CreateTable runs the steps in order. Column creation records in a shared injection map where
 * each injection group's block starts and which user-defined variables it carries. Row creation
 * then reads that map to pad each row with nulls and place each injection's values under its own
 * block. Rows are padded to the full width, and columns that are empty in every row are dropped
 * from both headers and rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Export.DataModels.ReportPointTable
{
    public class ReportPointTableFactory
    {
        /// <summary>
        /// Curves sorted once at construction into an array. Column building, the concentration
        /// unit lookup and row building all read this same sequence, so the row order of the table
        /// follows this order.
        /// </summary>
        private readonly ICurveDataModel[] _allCurves;

        /// <summary>
        /// The input is enumerated once here and materialized, so later changes to the source
        /// sequence do not affect the table.
        /// </summary>
        public ReportPointTableFactory(IEnumerable<ICurveDataModel> allCurves)
        {
            _allCurves = SortCurves(allCurves);
        }

        /// <summary>
        /// Orders by run, then cycle, flow channel, flow cell and sensorgram type, so rows of one
        /// run and cycle stay together. OrderBy and ThenBy are stable sorts, so curves that are
        /// equal on all five keys keep their input order.
        /// </summary>
        private static ICurveDataModel[] SortCurves(IEnumerable<ICurveDataModel> allCurves)
        {
            return allCurves.OrderBy(c => c.CurveOrigin.RunNumber)
                            .ThenBy(c => c.CurveOrigin.CycleNumber)
                            .ThenBy(c => c.CurveOrigin.FlowChannel)
                            .ThenBy(c => c.CurveOrigin.FlowCell)
                            .ThenBy(c => c.CurveOrigin.SensorgramType)
                            .ToArray();
        }

        /// <summary>
        /// The steps must run in this order. CreateColumns fills injectionMap and fixes the final
        /// column count, which CreateRows needs both to place injection values and to pad each row.
        /// Empty columns can only be judged once all rows exist.
        /// </summary>
        public ReportPointTableModel CreateTable()
        {
            // Filled as a side effect of CreateColumns and only read afterwards by CreateRows.
            var injectionMap = new ReportPointTableInjectionDataMap();
            List<ReportPointTableColumn> tableColumns = CreateColumns(injectionMap);
            List<List<object>> rows = CreateRows(injectionMap, tableColumns.Count);
            RemoveEmptyColumns(tableColumns, rows);
            // Rows are built as lists so columns can be removed in place, and are converted to
            // arrays only at the end.
            return new ReportPointTableModel(tableColumns, rows.Select(row => row.ToArray()).ToList());
        }

        private List<ReportPointTableColumn> CreateColumns(ReportPointTableInjectionDataMap injectionMap)
        {
            // These 17 headers line up one to one with the values CreateRow returns. Adding,
            // removing or reordering one here needs the same change there.
            var tableColumns = new List<ReportPointTableColumn>
                               {
                                   // mandatory columns
                                   new ReportPointTableColumn("Run", ValueFormatType.NoDecimals),
                                   new ReportPointTableColumn("Cycle", ValueFormatType.NoDecimals),
                                   new ReportPointTableColumn("Channel", ValueFormatType.NoDecimals),
                                   new ReportPointTableColumn("Flow cell", ValueFormatType.Text),
                                   new ReportPointTableColumn("Sensorgram type", ValueFormatType.Text),
                                   new ReportPointTableColumn("Name", ValueFormatType.Text),
                                   new ReportPointTableColumn("Time (s)", ValueFormatType.OneDecimal),
                                   new ReportPointTableColumn("Window (s)", ValueFormatType.NoDecimals),
                                   new ReportPointTableColumn("Absolute response (RU)", ValueFormatType.OneDecimal),
                                   new ReportPointTableColumn("Relative response (RU)", ValueFormatType.OneDecimal),
                                   new ReportPointTableColumn("Standard deviation", ValueFormatType.ThreeDigitsAlwaysScientific),
                                   new ReportPointTableColumn("Slope (RU/s)", ValueFormatType.ThreeDigitsAlwaysScientific),
                                   new ReportPointTableColumn("LRSD", ValueFormatType.ThreeDigitsAlwaysScientific),
                                   new ReportPointTableColumn("Baseline", ValueFormatType.Text),
                                   new ReportPointTableColumn("Step name", ValueFormatType.Text),
                                   new ReportPointTableColumn("Step purpose", ValueFormatType.Text),
                                   new ReportPointTableColumn("Temperature (°C)", ValueFormatType.NoRounding)
                               };

            // Computed once and reused in every injection block's concentration headers, so all
            // blocks show the same unit text.
            string concentrationSuffix = GetConcentrationSuffix();

            // Injections of all curves are pooled and grouped by type and index. One block of
            // columns therefore exists per distinct key, even when only some curves have that
            // injection.
            IEnumerable<IGrouping<InjectionTypeAndIndexModel, IInjectionModel>> injectionModelsGroupedByInjectionTypeAndIndex = _allCurves.SelectMany(curve => curve.InjectionModels)
                                                                                                                                         .GroupBy(i => i.InjectionTypeAndIndexModel);

            foreach (IGrouping<InjectionTypeAndIndexModel, IInjectionModel> injectionModels in injectionModelsGroupedByInjectionTypeAndIndex)
            {
                // The variable set is built from the user-defined variables of every injection in
                // the group, so the block has a column for each variable any of them carries. The
                // same instance is stored in the map, so rows later emit values in this exact
                // column order.
                ReportPointTableVariables injectionModelTableVariables = ReportPointTableVariables.GetTableVariables(injectionModels.SelectMany(g => g.UserDefinedVariables));

                // The start index is the current column count, taken before this block's columns
                // are appended. Example: the first group starts at 17. With two user-defined
                // variables its block spans 32 columns (30 predefined plus 2), so the next group
                // starts at 49.
                injectionMap.Add(injectionModels.Key, new ReportPointTableInjectionData(injectionModelTableVariables, tableColumns.Count));

                // The key's text followed by a space prefixes every header of the block. A null
                // key gives a prefix of a single space.
                tableColumns.AddRange(CreateColumns((injectionModels.Key?.ToString() + " "), injectionModelTableVariables, concentrationSuffix));
            }

            return tableColumns;
        }

        /// <summary>
        /// Wraps the unit in parentheses with a leading space so it can be appended directly to a
        /// header. For example, a unit displayed as X gives " (X)". With no unit text the headers
        /// get no suffix.
        /// </summary>
        private string GetConcentrationSuffix()
        {
            string concentrationUnit = GetConcentrationUnit();

            if (string.IsNullOrEmpty(concentrationUnit))
            {
                return string.Empty;
            }

            return $" ({concentrationUnit})";
        }

        /// <summary>
        /// Looks at the distinct units over all curves. Exactly one gives its display text, more
        /// than one gives the fixed text "units vary", and none gives an empty string. Since every
        /// curve supplies a unit, the empty case only happens when there are no curves.
        /// </summary>
        private string GetConcentrationUnit()
        {
            ConcentrationUnitDataModelType[] concentrationUnits = _allCurves.Select(c => c.ConcentrationUnitDataModel).Distinct().ToArray();

            if (concentrationUnits.Length == 1)
            {
                return concentrationUnits.Single().ToStringForDisplay();
            }

            if (concentrationUnits.Length > 1)
            {
                return "units vary";
            }

            return string.Empty;
        }

        /// <summary>
        /// Builds the headers of one injection block: the 30 predefined columns first, then one
        /// column per user-defined variable. This is the same order CreateInjectionRow uses for
        /// values.
        /// </summary>
        private static IEnumerable<ReportPointTableColumn> CreateColumns(string prefix, ReportPointTableVariables tableVariables, string concentrationSuffix)
        {
            List<ReportPointTableColumn> columns = CreatePredefinedVariableColumns(prefix, concentrationSuffix);

            AddUserDefinedVariableColumns(columns, prefix, tableVariables);

            return columns;
        }

        /// <summary>
        /// The order of these 30 headers must match the 30 values from CreatePredefinedVariableRow.
        /// Concentration headers take the shared unit suffix, while the other unit labels are fixed
        /// text.
        /// </summary>
        private static List<ReportPointTableColumn> CreatePredefinedVariableColumns(string prefix, string concentrationSuffix)
        {
            string solution = InjectVariableType.Solution.ToDisplayName();
            string plateIdentity = InjectVariableType.PlateIdentity.ToDisplayName();
            string position = InjectVariableType.Position.ToDisplayName();
            string controlType = InjectVariableType.ControlType.ToDisplayName();
            string concentration = InjectVariableType.Concentration.ToDisplayName();
            string molecularWeight = InjectVariableType.MolecularWeight.ToDisplayName();
            string contactTime = InjectVariableType.ContactTime.ToDisplayName();
            string preAnalyteSolution = InjectVariableType.PreAnalyteSolution.ToDisplayName();
            string flankingPlateIdentity = InjectVariableType.FlankingPlateIdentity.ToDisplayName();
            string flankingPosition = InjectVariableType.FlankingPosition.ToDisplayName();
            string preAnalyteContactTime = InjectVariableType.PreAnalyteContactTime.ToDisplayName();

            string solutionA = InjectVariableType.SolutionA.ToDisplayName();
            string plateIdentityA = InjectVariableType.PlateIdentityA.ToDisplayName();
            string positionA = InjectVariableType.PositionA.ToDisplayName();
            string controlTypeA = InjectVariableType.ControlTypeA.ToDisplayName();
            string concentrationA = InjectVariableType.ConcentrationA.ToDisplayName();
            string molecularWeightA = InjectVariableType.MolecularWeightA.ToDisplayName();
            string contactTimeA = InjectVariableType.ContactTimeA.ToDisplayName();

            string solutionB = InjectVariableType.SolutionB.ToDisplayName();
            string plateIdentityB = InjectVariableType.PlateIdentityB.ToDisplayName();
            string positionB = InjectVariableType.PositionB.ToDisplayName();
            string controlTypeB = InjectVariableType.ControlTypeB.ToDisplayName();
            string concentrationB = InjectVariableType.ConcentrationB.ToDisplayName();
            string molecularWeightB = InjectVariableType.MolecularWeightB.ToDisplayName();
            string contactTimeB = InjectVariableType.ContactTimeB.ToDisplayName();

            string dissociationTime = InjectVariableType.DissociationTime.ToDisplayName();
            string flowRate = InjectVariableType.FlowRate.ToDisplayName();

            string mixSolution = InjectVariableType.MixSolution.ToDisplayName();
            string mixRatio = InjectVariableType.MixRatio.ToDisplayName();
            string dilution = InjectVariableType.Dilution.ToDisplayName();

            return new List<ReportPointTableColumn>
                   {
                       new ReportPointTableColumn($"{prefix}{solution}", ValueFormatType.Text),
                       new ReportPointTableColumn($"{prefix}{plateIdentity}", ValueFormatType.Text),
                       new ReportPointTableColumn($"{prefix}{position}", ValueFormatType.Text),
                       new ReportPointTableColumn($"{prefix}{controlType}", ValueFormatType.Text),
                       new ReportPointTableColumn($"{prefix}{concentration}{concentrationSuffix}", ValueFormatType.NoRounding),
                       new ReportPointTableColumn($"{prefix}{molecularWeight} (Da)", ValueFormatType.NoRounding),
                       new ReportPointTableColumn($"{prefix}{contactTime} (s)", ValueFormatType.NoRounding),
                       new ReportPointTableColumn($"{prefix}{preAnalyteSolution}", ValueFormatType.Text),
                       new ReportPointTableColumn($"{prefix}{flankingPlateIdentity}", ValueFormatType.Text),
                       new ReportPointTableColumn($"{prefix}{flankingPosition}", ValueFormatType.Text),
                       new ReportPointTableColumn($"{prefix}{preAnalyteContactTime} (s)", ValueFormatType.NoRounding),
                       new ReportPointTableColumn($"{prefix}{solutionA}", ValueFormatType.Text),
                       new ReportPointTableColumn($"{prefix}{plateIdentityA}", ValueFormatType.Text),
                       new ReportPointTableColumn($"{prefix}{positionA}", ValueFormatType.Text),
                       new ReportPointTableColumn($"{prefix}{controlTypeA}", ValueFormatType.Text),
                       new ReportPointTableColumn($"{prefix}{concentrationA}{concentrationSuffix}", ValueFormatType.NoRounding),
                       new ReportPointTableColumn($"{prefix}{molecularWeightA} (Da)", ValueFormatType.NoRounding),
                       new ReportPointTableColumn($"{prefix}{contactTimeA} (s)", ValueFormatType.NoRounding),
                       new ReportPointTableColumn($"{prefix}{solutionB}", ValueFormatType.Text),
                       new ReportPointTableColumn($"{prefix}{plateIdentityB}", ValueFormatType.Text),
                       new ReportPointTableColumn($"{prefix}{positionB}", ValueFormatType.Text),
                       new ReportPointTableColumn($"{prefix}{controlTypeB}", ValueFormatType.Text),
                       new ReportPointTableColumn($"{prefix}{concentrationB}{concentrationSuffix}", ValueFormatType.NoRounding),
                       new ReportPointTableColumn($"{prefix}{molecularWeightB} (Da)", ValueFormatType.NoRounding),
                       new ReportPointTableColumn($"{prefix}{contactTimeB} (s)", ValueFormatType.NoRounding),
                       new ReportPointTableColumn($"{prefix}{dissociationTime} (s)", ValueFormatType.NoRounding),
                       new ReportPointTableColumn($"{prefix}{flowRate} (µl/min)", ValueFormatType.NoRounding),
                       new ReportPointTableColumn($"{prefix}{mixSolution}", ValueFormatType.Text),
                       new ReportPointTableColumn($"{prefix}{mixRatio} (%)", ValueFormatType.NoRounding),
                       new ReportPointTableColumn($"{prefix}{dilution}", ValueFormatType.NoRounding)
                   };
        }

        /// <summary>
        /// One column per variable, in the enumeration order of the set that rows will also follow.
        /// </summary>
        private static void AddUserDefinedVariableColumns(List<ReportPointTableColumn> columns, string prefix, ReportPointTableVariables tableVariables)
        {
            columns.AddRange(tableVariables.Select(variable => CreateReportPointTableColumn(prefix, variable)));
        }

        private static ReportPointTableColumn CreateReportPointTableColumn(string prefix, ReportPointTableVariable variable)
        {
            // A variable flagged as numerical gets a numeric format. Otherwise the column is text,
            // and AddNumericalRow then writes any numeric values into it as strings.
            return new ReportPointTableColumn($"{prefix}{variable.Key}", variable.IsNumericalValue ? ValueFormatType.ThreeDigitsFixedPointOrScientific : ValueFormatType.Text);
        }

        /// <summary>
        /// A column is removed when every row holds null or a blank string in it. OrderByDescending
        /// buffers all indices before the first removal, so every emptiness check sees complete
        /// rows. Removing from the highest index down keeps lower indices valid: with empty columns
        /// 3 and 5, removing 3 first would shift column 5 to 4. With no rows, All is true for every
        /// column, so all columns are removed.
        /// </summary>
        private static void RemoveEmptyColumns(IList columns, IReadOnlyCollection<List<object>> rows)
        {
            foreach (int columnIndex in Enumerable.Range(0, columns.Count).Where(IsColumnEmpty).OrderByDescending(i => i))
            {
                columns.RemoveAt(columnIndex);

                foreach (List<object> row in rows)
                {
                    row.RemoveAt(columnIndex);
                }
            }

            bool IsColumnEmpty(int columnIndex)
            {
                return rows.All(row => IsEmpty(row[columnIndex]));
            }
        }

        /// <summary>
        /// Only null and null-or-whitespace strings count as empty, so a zero value keeps its
        /// column. The Baseline column survives whenever there is at least one row, since it always
        /// holds Yes or No.
        /// </summary>
        private static bool IsEmpty(object value)
        {
            if (value is string strValue)
            {
                return string.IsNullOrWhiteSpace(strValue);
            }

            return value == null;
        }

        /// <summary>
        /// Produces one row per report point, with curves in sorted order. columnCount is the full
        /// width from CreateColumns, so every row has the same length before empty columns are
        /// removed.
        /// </summary>
        private List<List<object>> CreateRows(ReportPointTableInjectionDataMap injectionMap, int columnCount)
        {
            var rows = new List<List<object>>();

            foreach (ICurveDataModel curve in _allCurves)
            {
                // Injections are ordered by their block's start index because values are appended
                // left to right and ExpandRow can only pad, never move back. An injection whose
                // block lies left of one already written would otherwise land in the wrong
                // columns.
                List<IInjectionModel> injections = curve.InjectionModels.OrderBy(i => injectionMap.GetStartIndex(i.InjectionTypeAndIndexModel)).ToList();

                foreach (ReportPointDataModel reportPoint in curve.ReportPoints)
                {
                    // Starts with the 17 values of the mandatory columns.
                    var row = new List<object>(CreateRow(curve, reportPoint));

                    foreach (IInjectionModel injection in injections)
                    {
                        AddInjectionRow(row, injection, injectionMap.GetInjectionData(injection.InjectionTypeAndIndexModel));
                    }

                    // Pads after the last injection written, so a curve lacking the later
                    // injection groups still gets nulls in those columns.
                    ExpandRow(row, columnCount);

                    rows.Add(row);
                }
            }

            return rows;
        }

        /// <summary>
        /// Values follow the mandatory header order. Flow cell, sensorgram type and step purpose
        /// are stored as display text, and the baseline flag as Yes or No.
        /// </summary>
        private static IEnumerable<object> CreateRow( ICurveDataModel curve, ReportPointDataModel reportPoint)
        {
            return new object[]
                   {
                       curve.CurveOrigin.RunNumber,
                       curve.CurveOrigin.CycleNumber,
                       curve.CurveOrigin.FlowChannel,
                       curve.CurveOrigin.FlowCell.ToDisplayName(),
                       curve.CurveOrigin.SensorgramType.ToDisplayName(),
                       reportPoint.ReportPointDataModelKey.ToString(),
                       reportPoint.Time,
                       reportPoint.Window,
                       reportPoint.AbsoluteResponse,
                       reportPoint.RelativeResponse,
                       reportPoint.StandardDeviation,
                       reportPoint.Slope,
                       reportPoint.LinearRegressionStandardDeviation,
                       reportPoint.IsBaseline ? "Yes" : "No",
                       curve.StepName,
                       curve.StepPurpose.ToDisplayName(),
                       curve.CurveOrigin.Temperature
                   };
        }

        /// <summary>
        /// Pads with nulls up to the block's start, covering the blocks of injection groups this
        /// curve lacks, then appends this block's values. The appended count equals the block width
        /// because both come from the same variable set.
        /// </summary>
        private static void AddInjectionRow(List<object> row, IInjectionModel injection, ReportPointTableInjectionData injectionData)
        {
            ExpandRow(row, injectionData.StartIndex);

            row.AddRange(CreateInjectionRow(injection, injectionData.TableVariables));
        }

        private static IEnumerable<object> CreateInjectionRow(IInjectionModel injection, ReportPointTableVariables variables)
        {
            List<object> row = CreatePredefinedVariableRow(injection);

            AddUserDefinedVariableRow(row, injection.UserDefinedVariables, variables);

            return row;
        }

        /// <summary>
        /// The injection is cast to each model interface, and a failed cast leaves null.
        /// Null-conditional access then turns every field of a missing model into a null cell.
        /// Plate identity, position and concentration are filled only when exactly one
        /// sub-injection counts for analysis; otherwise those cells are null.
        /// </summary>
        private static List<object> CreatePredefinedVariableRow(IInjectionModel injection)
        {
            var injectionModelCommon = injection as IInjectionModelCommon;
            var injectionModelAba = injection as IInjectionModelAba;
            var injectionModelDual = injection as IInjectionModelDual;
            ISubInjectionDataDual subInjectionA = injection is IInjectionModelDual ? injectionModelDual.A : null;
            ISubInjectionDataDual subInjectionB = injection is IInjectionModelDual ? injectionModelDual.B : null;

            // When this is true, the three collections below are read with Single, which throws
            // unless the collection holds exactly one item.
            bool subInjectionCountIsOne = injection.SubInjectionCount(SubInjectionFilter.ForAnalysis) == 1;

            return new List<object>
                   {
                       GetSolution(injectionModelCommon, injectionModelAba),
                       subInjectionCountIsOne ? injection.SubInjectionPlateIdentities.Single() : null,
                       subInjectionCountIsOne ? injection.SubInjectionPositions.Single() : null,
                       GetControlType(injectionModelCommon, injectionModelAba),
                       subInjectionCountIsOne ? injection.SubInjectionConcentrations.Single() : null,
                       GetMolecularWeight(injectionModelCommon, injectionModelAba),
                       GetContactTime(injectionModelCommon, injectionModelAba),
                       injectionModelAba?.AbaFlankingSolution,
                       injectionModelAba?.AbaFlankingPlateIdentity,
                       injectionModelAba?.AbaFlankingPosition,
                       injectionModelAba?.AbaPreAnalyteContactTime,
                       subInjectionA?.Solution,
                       subInjectionA?.PlateIdentity,
                       subInjectionA?.Position,
                       subInjectionA?.ControlType.ToDisplayName(),
                       subInjectionA?.Concentration,
                       subInjectionA?.MolecularWeight,
                       subInjectionA?.ContactTime,
                       subInjectionB?.Solution,
                       subInjectionB?.PlateIdentity,
                       subInjectionB?.Position,
                       subInjectionB?.ControlType.ToDisplayName(),
                       subInjectionB?.Concentration,
                       subInjectionB?.MolecularWeight,
                       subInjectionB?.ContactTime,
                       injection.DissociationTime,
                       injection.FlowRate,
                       injection.MixSolution,
                       injection.MixFraction,
                       injection.Dilution
                   };
        }

        /// <summary>
        /// Takes the common model's value when the injection has one, else the ABA model's, else
        /// null. The three helpers below resolve their fields the same way.
        /// </summary>
        private static short? GetContactTime(IInjectionModelCommon common, IInjectionModelAba aba)
        {
            if (common != null)
            {
                return common.ContactTime;
            }

            return aba?.ContactTime;
        }

        private static float? GetMolecularWeight(IInjectionModelCommon common, IInjectionModelAba aba)
        {
            if (common != null)
            {
                return common.MolecularWeight;
            }

            return aba?.MolecularWeight;
        }

        /// <summary>
        /// The ABA branch uses null-conditional access, so an injection that is neither model
        /// yields null rather than display text.
        /// </summary>
        private static string GetControlType(IInjectionModelCommon common, IInjectionModelAba aba)
        {
            if (common != null)
            {
                return common.ControlType.ToDisplayName();
            }

            return aba?.ControlType.ToDisplayName();
        }

        private static string GetSolution(IInjectionModelCommon common, IInjectionModelAba aba)
        {
            if (common != null)
            {
                return common.Solution;
            }

            return aba?.Solution;
        }

        /// <summary>
        /// Emits one cell per variable of the group's set, in that set's order, so the values line
        /// up with the block's user-defined headers. Keys are matched case-sensitively by ordinal
        /// comparison. A variable this injection lacks gives null, and when several variables share
        /// a key only the first is used.
        /// </summary>
        private static void AddUserDefinedVariableRow(ICollection<object> row, ICollection<IUserDefinedVariable> userDefinedVariables, ReportPointTableVariables variables)
        {
            foreach (ReportPointTableVariable variable in variables)
            {
                IUserDefinedVariable userDefinedVariable = userDefinedVariables.FirstOrDefault(u => string.Equals(u.Key, variable.Key, StringComparison.Ordinal));

                if (userDefinedVariable == null)
                {
                    row.Add(null);
                    continue;
                }

                // The value's own flag decides whether to read NumericalValue or TextValue. The
                // column's flag only affects how a number is stored.
                if (userDefinedVariable.IsNumericalValue)
                {
                    AddNumericalRow(row, variable.IsNumericalValue, userDefinedVariable);
                    continue;
                }

                row.Add(userDefinedVariable.TextValue);
            }
        }

        /// <summary>
        /// A missing numeric value gives null. In a numeric column the raw number is stored. In a
        /// text column it is converted with the invariant culture so the decimal separator does not
        /// depend on the machine; for example, 2.5 becomes "2.5".
        /// </summary>
        private static void AddNumericalRow(ICollection<object> row, bool isNumericalColumn, IUserDefinedVariable userDefinedVariable)
        {
            if (userDefinedVariable.NumericalValue != null)
            {
                if (isNumericalColumn)
                {
                    row.Add(userDefinedVariable.NumericalValue.Value);
                    return;
                }

                row.Add(userDefinedVariable.NumericalValue.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
                return;
            }

            row.Add(null);
        }

        /// <summary>
        /// Pads with nulls up to columnCount and never shortens. A row already at or beyond that
        /// length is left unchanged.
        /// </summary>
        private static void ExpandRow(List<object> row, int columnCount)
        {
            if (columnCount > row.Count)
            {
                row.AddRange(Enumerable.Repeat((object) null, columnCount - row.Count));
            }
        }
    }
}
