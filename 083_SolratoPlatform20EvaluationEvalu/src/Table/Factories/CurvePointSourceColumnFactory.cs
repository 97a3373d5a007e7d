/*
 * Builds the grouped column choices for the curve point source table. The groups are a fixed
 * "General" group, an injection group and three report point groups (absolute, relative, slope)
 * with one choice per key. The injection group gets one set of columns for each distinct injection
 * type and index found in the given curves, followed by the user-defined variables of that
 * injection. When curves change, UpdateUserDefinedVariableColumns finds the injection group again
 * by its name and rebuilds it in place. It then removes selected user-defined columns whose names
 * no longer appear in any group.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.ViewModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Table.Factories
{
    public static class CurvePointSourceColumnFactory
    {
        /// <summary>
        /// Display order of the general columns; CreatedGeneralColumnsGroup makes one
        /// GeneralColumnChoice per entry in this order, and the read-only wrapper keeps callers
        /// from changing the shared static list.
        /// </summary>
        public static IReadOnlyList<GeneralVariableType> GeneralColumns { get; } =
            new List<GeneralVariableType>
            {
                GeneralVariableType.RunNumber,
                GeneralVariableType.CycleId,
                GeneralVariableType.Channel,
                GeneralVariableType.FlowCell,
                GeneralVariableType.Type,
                GeneralVariableType.AnalysisStepPurpose,
                GeneralVariableType.AnalysisStepName,
                GeneralVariableType.Temperature,
                GeneralVariableType.Excluded,
                GeneralVariableType.Markers,
                GeneralVariableType.ImmobilizedLigand,
                GeneralVariableType.ImmobilizedLigandLevel,
                GeneralVariableType.ImmobilizedLigandMolecularWeight,
            }.AsReadOnly();

        /// <summary>
        /// The same name creates the injection group and later finds it again with an ordinal,
        /// case-sensitive comparison, so both uses must stay identical or the rebuild step silently
        /// does nothing.
        /// </summary>
        private const string InjectVariableGroupName = "Injection variables";

        public static CurvePointSourceColumnGroup CreatedGeneralColumnsGroup()
        {
            return new CurvePointSourceColumnGroup(
                "General",
                GeneralColumns.Select(columnType => new GeneralColumnChoice(columnType)));
        }

        public static CurvePointSourceColumnGroup CreateInjectColumns(
            IEnumerable<ICurveModel> curves,
            ICurvePointSourceDisplayNames displayNames)
        {
            var column = new CurvePointSourceColumnGroup(
                InjectVariableGroupName);

            // Materialized once because the curves are enumerated again for every injection inside
            // UserDefinedVariableModels.
            var selectedCurves = curves.ToList();
            // Each injection type and index shared by several curves appears once here, relying on
            // the equality of InjectionTypeAndIndexModel; for each one the standard columns are
            // added first, then its user-defined variables, so they sit together in the group.
            foreach (var inject in selectedCurves.SelectMany(c => c.Injections.InjectTypeAndIndexModels).Distinct().OrderByInjectionTypeAndIndex())
            {
                foreach (var choice in InjectColumns(inject).Select(c => new InjectColumnChoice(inject, c, displayNames)))
                {
                    column.Items.Add(choice);
                }

                foreach (var userDefinedVariable in UserDefinedVariableModels(selectedCurves, inject))
                {
                    column.Items.Add(new UserDefinedColumnChoice(userDefinedVariable));
                }
            }

            return column;
        }

        public static IEnumerable<UserDefinedVariableModel> UserDefinedVariableModels(
            IEnumerable<ICurveModel> curves,
            InjectionTypeAndIndexModel inject)
        {
            // Only curves that contain this injection contribute. Variables judged equal by
            // UserDefinedVariableTypeComparer are kept once, the first one met in curve order.
            return curves
                .Where(c => c.Injections.InjectTypeAndIndexModels.Contains(inject))
                .SelectMany(c => c.Injections.UserDefinedVariableModels(inject))
                .Distinct(new UserDefinedVariableTypeComparer());
        }

        /// <summary>
        /// Columns are yielded lazily in a fixed display order, with A/B pairs for Dual injections.
        /// For example, Dual gives 17 columns ending at DissociationTime, while Analyte gives 10
        /// single columns up to DissociationTime plus MixSolution, MixRatio and Dilution, 13 in
        /// all.
        /// </summary>
        public static IEnumerable<InjectVariableType> InjectColumns(InjectionTypeAndIndexModel inject)
        {
            if (inject.InjectionType == InjectionDataModelType.Dual)
            {
                yield return InjectVariableType.SolutionA;
                yield return InjectVariableType.SolutionB;
            }
            else
            {
                yield return InjectVariableType.Solution;
            }

            if (inject.InjectionType == InjectionDataModelType.Dual)
            {
                yield return InjectVariableType.PlateIdentityA;
                yield return InjectVariableType.PlateIdentityB;
            }
            else
            {
                yield return InjectVariableType.PlateIdentity;
            }

            if (inject.InjectionType == InjectionDataModelType.Dual)
            {
                yield return InjectVariableType.PositionA;
                yield return InjectVariableType.PositionB;
            }
            else
            {
                yield return InjectVariableType.Position;
            }

            // Concentration is the one column with three variants: SingleCycleKinetics gets its
            // own column, Dual an A/B pair, and every other type the plain Concentration column.
            switch (inject.InjectionType)
            {
                case InjectionDataModelType.SingleCycleKinetics:
                    yield return InjectVariableType.SckConcentration;
                    break;
                case InjectionDataModelType.Dual:
                    yield return InjectVariableType.ConcentrationA;
                    yield return InjectVariableType.ConcentrationB;
                    break;
                default:
                    yield return InjectVariableType.Concentration;
                    break;
            }

            yield return InjectVariableType.InjectionType;

            if (inject.InjectionType == InjectionDataModelType.Dual)
            {
                yield return InjectVariableType.ControlTypeA;
                yield return InjectVariableType.ControlTypeB;
            }
            else
            {
                yield return InjectVariableType.ControlType;
            }

            yield return InjectVariableType.FlowRate;

            if (inject.InjectionType == InjectionDataModelType.Dual)
            {
                yield return InjectVariableType.MolecularWeightA;
                yield return InjectVariableType.MolecularWeightB;
                yield return InjectVariableType.ContactTimeA;
                yield return InjectVariableType.ContactTimeB;
            }
            else
            {
                yield return InjectVariableType.MolecularWeight;
                yield return InjectVariableType.ContactTime;
            }

            yield return InjectVariableType.DissociationTime;
            // Only Aba adds the pre-analyte and flanking columns, and only Analyte or General add
            // the mix and dilution columns; all other types end at DissociationTime.
            if (inject.InjectionType == InjectionDataModelType.Aba)
            {
                yield return InjectVariableType.PreAnalyteSolution;
                yield return InjectVariableType.FlankingPlateIdentity;
                yield return InjectVariableType.FlankingPosition;
                yield return InjectVariableType.PreAnalyteContactTime;
            }

            if (inject.InjectionType == InjectionDataModelType.Analyte
                || inject.InjectionType == InjectionDataModelType.General)
            {
                yield return InjectVariableType.MixSolution;
                yield return InjectVariableType.MixRatio;
                yield return InjectVariableType.Dilution;
            }
        }

        /// <summary>
        /// We make sure the list of available Injection variables are up to date.
        /// Then we clean up currently selected columns.
        /// </summary>
        public static void UpdateUserDefinedVariableColumns(
            IReadOnlyCollection<ICurveModel> curveModels,
            ICurvePointSourceDisplayNames displayNames,
            List<CurvePointSourceColumnGroup> columnGroups,
            ObservableCollection<CurvePointSourceTableColumnViewModel> selectedColumns)
        {
            // The order matters: the groups are rebuilt first so that the removal step checks the
            // selected columns against the fresh list and not the stale one.
            UpdateAvailableUserDefinedVariableColumns(curveModels, displayNames, columnGroups);
            RemoveSelectedDeletedUserDefinedVariableColumns(columnGroups, selectedColumns);
        }


        private static void UpdateAvailableUserDefinedVariableColumns(IReadOnlyCollection<ICurveModel> curveModels,
            ICurvePointSourceDisplayNames displayNames, List<CurvePointSourceColumnGroup> columnGroups)
        {
            // With no injection group in the list nothing is rebuilt. Removing and inserting at
            // the same index keeps the group's position among the other groups.
            var index = columnGroups.FindIndex(g => string.Equals(g.Name, InjectVariableGroupName, StringComparison.Ordinal));
            if (index < 0) return;

            columnGroups.RemoveAt(index);
            columnGroups.Insert(index, CreateInjectColumns(curveModels, displayNames));
        }

        private static void RemoveSelectedDeletedUserDefinedVariableColumns(
            List<CurvePointSourceColumnGroup> columnGroups,
            ObservableCollection<CurvePointSourceTableColumnViewModel> selectedColumns)
        {
            // Flattened once across every group. Matching below is by Name only, so a selected
            // user-defined column is kept if a choice with the same name exists in any group.
            var availableColumnsView = columnGroups.SelectMany(g => g.Items).ToList();

            // Indices are collected first and removed from highest to lowest, so earlier removals
            // do not shift positions still waiting to be removed.
            var columnsToRemove = new List<int>();
            for (var i = 0; i < selectedColumns.Count; i++)
            {
                var selectedColumn = selectedColumns[i];
                // Only user-defined variable columns are checked; other selected columns stay even
                // when no matching choice exists.
                if (selectedColumn.PointSource is UserDefinedVariableSource)
                {
                    if (!availableColumnsView.Select(c => c.Name).Contains(selectedColumn.Name))
                    {
                        columnsToRemove.Add(i);
                    }
                }
            }

            foreach (var index in columnsToRemove.OrderByDescending(i => i))
            {
                selectedColumns.RemoveAt(index);
            }
        }

        /// <summary>
        /// One choice per key, in input order, and repeated keys give repeated choices. The
        /// relative and slope builders below follow the same pattern with their own group name and
        /// choice type.
        /// </summary>
        public static CurvePointSourceColumnGroup CreateAbsoluteReportPointColumns(
            IEnumerable<ReportPointDataModelKey> reportPoints)
        {
            var column = new CurvePointSourceColumnGroup(
                "Report points absolute");
            foreach (var reportPoint in reportPoints)
            {
                column.Items.Add(new AbsoluteReportPointColumnChoice(reportPoint));
            }

            return column;
        }

        public static CurvePointSourceColumnGroup CreateRelativeReportPointColumns(
            IEnumerable<ReportPointDataModelKey> reportPoints)
        {
            var column = new CurvePointSourceColumnGroup(
                "Report points relative");
            foreach (var reportPoint in reportPoints)
            {
                column.Items.Add(new RelativeReportPointColumnChoice(reportPoint));
            }

            return column;
        }

        public static CurvePointSourceColumnGroup CreateSlopeReportPointColumns(
            IEnumerable<ReportPointDataModelKey> reportPoints)
        {
            var column = new CurvePointSourceColumnGroup(
                "Report points slope");
            foreach (var reportPoint in reportPoints)
            {
                column.Items.Add(new SlopeReportPointColumnChoice(reportPoint));
            }

            return column;
        }
    }
}
