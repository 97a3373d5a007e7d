/*
 * Wraps a stored kinetics GUI-state entity so that callers read and write its display flags and
 * dashboard element states through one object. It also builds the default entity. In the default
 * layout the thumbnails sit on row 0; the result table, Kd chart, on/off-rate chart and
 * classification share row 1; the chart is on row 2 and the table on row 3. Each read of the
 * element list first checks the stored list: if classification is its last entry, that entry moves
 * back to position 2, where the default order holds it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Dashboard;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard;
using Solrato.Platform20.Evaluation.EvaluationManagement.GuiState;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.GuiState
{
    /// <summary>
    /// Implements both GUI-state interfaces over one entity, and every instance member goes through
    /// _entity, so the model keeps no separate copy of the state.
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class KineticsGuiStateModel : IEvaluationItemGuiState, IEvalItemSettingsPanelGuiState
    {
        /// <summary>
        /// Default grid cell and visibility for each dashboard element, read by
        /// CreateDefaultEntity. Of these, only thumbnails, chart and table start visible.
        /// </summary>
        public const int ThumbnailsElementRowIndexDefault = 0;
        public const int ThumbnailsElementColumnIndexDefault = 0;
        public const bool ThumbnailsElementIsVisibleDefault = true;

        public const int ResultTableElementRowIndexDefault = 1;
        public const int ResultTableElementColumnIndexDefault = 0;
        public const bool ResultTableElementIsVisibleDefault = false;

        public const int KdChartElementRowIndexDefault = 1;
        public const int KdChartElementColumnIndexDefault = 1;
        public const bool KdChartElementIsVisibleDefault = false;

        public const int OnOffRateChartElementRowIndexDefault = 1;
        public const int OnOffRateChartElementColumnIndexDefault = 2;
        public const bool OnOffRateChartElementIsVisibleDefault = false;

        public const int ChartElementRowIndexDefault = 2;
        public const int ChartElementColumnIndexDefault = 0;
        public const bool ChartElementIsVisibleDefault = true;

        public const int TableElementRowIndexDefault = 3;
        public const int TableElementColumnIndexDefault = 0;
        public const bool TableElementIsVisibleDefault = true;

        /// <summary>
        /// Classification defaults to row 1, column 3, right of the on/off-rate chart, even though
        /// it is third in the default list order.
        /// </summary>
        public const int ClassificationElementRowIndexDefault = 1;
        public const int ClassificationElementColumnIndexDefault = 3;
        public const bool ClassificationElementIsVisibleDefault = false;

        /// <summary>
        /// Backing entity. The flag properties write straight into it, and
        /// DashboardElementGuiStates reorders its element list in place.
        /// </summary>
        private readonly KineticsGuiStateEntity _entity;

        /// <summary>
        /// The accessors below match these identifiers with string.Equals, which is ordinal and
        /// case-sensitive, so stored identifiers must match them exactly.
        /// </summary>
        public static string ThumbnailsDashboardElementId => "KineticsAffinityThumbnails";
        public static string ResultTableDashboardElementId => "KineticsAffinityResultTable";
        public static string OnOffRateChartDashboardElementId => "KineticsAffinityOnOffRateChart";
        public static string KdChartDashboardElementId => "KineticsAffinityKdChart";
        public static string ChartDashboardElementId => "KineticsAffinityChart";
        public static string TableDashboardElementId => "KineticsAffinityTable";
        public static string ClassificationDashboardElementId => "KineticsAffinityClassification";

        /// <summary>
        /// Keeps the caller's entity reference, so setter changes show up in that same entity.
        /// </summary>
        public KineticsGuiStateModel(KineticsGuiStateEntity entity)
        {
            _entity = entity;
        }

        /// <summary>
        /// Builds a fresh entity on each call, with all seven elements.
        /// DefaultOrderDashboardIdentifiers reports the list order, not the row and column values,
        /// and FixElementOrder puts classification back at index 2 of that order.
        /// </summary>
        public static KineticsGuiStateEntity CreateDefaultEntity()
        {
            var dashboardElementEntities = new List<DashboardElementGuiStateEntity>
            {
                new DashboardElementGuiStateEntity
                {
                    Identifier = ThumbnailsDashboardElementId,
                    IsVisible = ThumbnailsElementIsVisibleDefault,
                    RowIndex = ThumbnailsElementRowIndexDefault,
                    ColumnIndex = ThumbnailsElementColumnIndexDefault,
                },
                new DashboardElementGuiStateEntity
                {
                    Identifier = ResultTableDashboardElementId,
                    IsVisible = ResultTableElementIsVisibleDefault,
                    RowIndex = ResultTableElementRowIndexDefault,
                    ColumnIndex = ResultTableElementColumnIndexDefault,
                },
                new DashboardElementGuiStateEntity
                {
                    Identifier = ClassificationDashboardElementId,
                    IsVisible = ClassificationElementIsVisibleDefault,
                    RowIndex = ClassificationElementRowIndexDefault,
                    ColumnIndex = ClassificationElementColumnIndexDefault,
                },
                new DashboardElementGuiStateEntity
                {
                    Identifier = KdChartDashboardElementId,
                    IsVisible = KdChartElementIsVisibleDefault,
                    RowIndex = KdChartElementRowIndexDefault,
                    ColumnIndex = KdChartElementColumnIndexDefault,
                },
                new DashboardElementGuiStateEntity
                {
                    Identifier = OnOffRateChartDashboardElementId,
                    IsVisible = OnOffRateChartElementIsVisibleDefault,
                    RowIndex = OnOffRateChartElementRowIndexDefault,
                    ColumnIndex = OnOffRateChartElementColumnIndexDefault,
                },
                new DashboardElementGuiStateEntity
                {
                    Identifier = ChartDashboardElementId,
                    IsVisible = ChartElementIsVisibleDefault,
                    RowIndex = ChartElementRowIndexDefault,
                    ColumnIndex = ChartElementColumnIndexDefault,
                },
                new DashboardElementGuiStateEntity
                {
                    Identifier = TableDashboardElementId,
                    IsVisible = TableElementIsVisibleDefault,
                    RowIndex = TableElementRowIndexDefault,
                    ColumnIndex = TableElementColumnIndexDefault,
                },
            };

            // Default dashboard layout
            var entity = new KineticsGuiStateEntity
            {
                IsSettingsVisible = true,
                IsExcludedDataShown = true,
                IsCurveMarkersShown = true,
                DashboardElements = dashboardElementEntities,
            };

            return entity;
        }

        /// <summary>
        /// Yields identifiers lazily in list order: Thumbnails, ResultTable, Classification,
        /// KdChart, OnOffRateChart, Chart, Table.
        /// </summary>
        public static IEnumerable<string> DefaultOrderDashboardIdentifiers()
        {
            return CreateDefaultEntity().DashboardElements.Select(d => d.Identifier);
        }

        public bool IsExcludedDataShown { get => _entity.IsExcludedDataShown; set => _entity.IsExcludedDataShown = value; }
        public bool IsCurveMarkersShown { get => _entity.IsCurveMarkersShown; set => _entity.IsCurveMarkersShown = value; }
        public bool IsSettingsVisible { get => _entity.IsSettingsVisible; set => _entity.IsSettingsVisible = value; }

        /// <summary>
        /// Each accessor rebuilds the whole wrapper list, which runs FixElementOrder again. Single
        /// throws InvalidOperationException if the identifier is missing or occurs more than once.
        /// </summary>
        public DashboardElementGuiStateModel ThumbnailDashboardGuiState => DashboardElementGuiStates.Single(s => s.Identifier.Equals(ThumbnailsDashboardElementId));
        public DashboardElementGuiStateModel ChartDashboardGuiState => DashboardElementGuiStates.Single(s => s.Identifier.Equals(ChartDashboardElementId));
        public DashboardElementGuiStateModel TableDashboardGuiState => DashboardElementGuiStates.Single(s => s.Identifier.Equals(TableDashboardElementId));
        public DashboardElementGuiStateModel ClassificationDashboardGuiState => DashboardElementGuiStates.Single(s => s.Identifier.Equals(ClassificationDashboardElementId));
        public DashboardElementGuiStateModel ResultTableDashboardGuiState => DashboardElementGuiStates.Single(s => s.Identifier.Equals(ResultTableDashboardElementId));
        public DashboardElementGuiStateModel KdChartDashboardGuiState => DashboardElementGuiStates.Single(s => s.Identifier.Equals(KdChartDashboardElementId));
        public DashboardElementGuiStateModel OnOffChartDashboardGuiState => DashboardElementGuiStates.Single(s => s.Identifier.Equals(OnOffRateChartDashboardElementId));

        public List<DashboardElementGuiStateModel> DashboardElementGuiStates
        {
            get
            {
                // Reorders the entity's own list before wrapping it, so the first read can change
                // the stored order. Every get creates new wrapper objects.
                FixElementOrder(_entity.DashboardElements);
                return _entity.DashboardElements.Select(e => new DashboardElementGuiStateModel(e)).ToList();
            }
        }

        /// <summary>
        /// Looks only at the last element; if it is classification, it is removed and inserted
        /// again at index 2. For example, Thumbnails, ResultTable, KdChart, OnOffRate, Chart,
        /// Table, Classification becomes Thumbnails, ResultTable, Classification, KdChart,
        /// OnOffRate, Chart, Table. A list already in default order ends with Table and is left
        /// alone, so calling this again changes nothing.
        /// </summary>
        private static void FixElementOrder(IList<DashboardElementGuiStateEntity> dashboardElements)
        {
            const int indexOfClassification = 2;
            // Needs a non-empty list; with Count 0 this index is -1, which a List indexer rejects.
            int classificationElementIdx = dashboardElements.Count - 1;
            DashboardElementGuiStateEntity classificationElement = dashboardElements[classificationElementIdx];
            if (!classificationElement.Identifier.Equals(ClassificationDashboardElementId))
            {
                return;
            }

            // After the removal, Insert at index 2 needs at least two elements left, so a list of
            // one or two ending in classification makes Insert throw.
            dashboardElements.RemoveAt(classificationElementIdx);
            dashboardElements.Insert(indexOfClassification, classificationElement);
        }
    }
}
