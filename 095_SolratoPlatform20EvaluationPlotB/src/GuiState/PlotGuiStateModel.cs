/*
 * Wraps a plot evaluation's stored GUI state entity so that reads and writes of the flags go
 * straight to it, and defines the default dashboard layout of five elements on a row/column grid.
 * CreateDefaultEntity builds that layout, and DefaultOrderDashboardIdentifiers reads identifiers
 * from it in list order. The per-element accessors look up elements by identifier with Single, so
 * the wrapped entity must hold exactly one element for each of the five identifiers.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Dashboard;
using Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard;
using Solrato.Platform20.Evaluation.EvaluationManagement.GuiState;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.GuiState
{
    public class PlotGuiStateModel : IEvaluationItemGuiState, IEvalItemSettingsPanelGuiState
    {
        //Dashboard Element:
        public static string ThumbnailsDashboardElementId => "PlotThumbnails";
        /// <summary>
        /// These defaults match the literals in CreateDefaultEntity, but that method does not read
        /// them, so changing a constant here leaves the default entity unchanged.
        /// </summary>
        public const int ThumbnailsElementRowIndexDefault = 0;
        public const int ThumbnailsElementColumnIndexDefault = 0;
        public const bool ThumbnailsElementIsVisibleDefault = true;
        public static string PlotChartDashboardElementId => "PlotPlotChart";
        public const int PlotChartElementRowIndexDefault = 1;
        public const int PlotChartElementColumnIndexDefault = 0;
        public const bool PlotChartElementIsVisibleDefault = true;
        public static string SensorgramChartDashboardElementId => "PlotSensorgramChart";
        public const int SensorgramChartElementRowIndexDefault = 1;
        public const int SensorgramChartElementColumnIndexDefault = 1;
        public const bool SensorgramChartElementIsVisibleDefault = true;
        public static string TableDashboardElementId => "PlotTable";
        public const int TableElementRowIndexDefault = 2;
        public const int TableElementColumnIndexDefault = 0;
        public const bool TableElementIsVisibleDefault = true;
        public static string ClassificationDashboardElementId => "BLSClassification";
        public const int ClassificationElementRowIndexDefault = 2;
        public const int ClassificationElementColumnIndexDefault = 1;
        public const bool ClassificationElementIsVisibleDefault = false;

        /// <summary>
        /// Held by reference; every property setter writes into this entity rather than into a copy
        /// kept by the model.
        /// </summary>
        private readonly PlotGuiStateEntity _entity;

        public PlotGuiStateModel(PlotGuiStateEntity entity)
        {
            _entity = entity;
        }

        /// <summary>
        /// Each call returns a new entity, giving this grid: row 0 is thumbnails; row 1 is the plot
        /// chart (column 0) and the sensorgram chart (column 1); row 2 is the table (column 0) and
        /// the classification element (column 1), which starts hidden.
        /// </summary>
        public static PlotGuiStateEntity CreateDefaultEntity() => new PlotGuiStateEntity
        {
            IsSettingsVisible = true,

            IsExcludedDataShown = true,
            IsCurveMarkersShown = true,
            DashboardElements = new List<DashboardElementGuiStateEntity>
            {
                new DashboardElementGuiStateEntity
                {
                    Identifier = ThumbnailsDashboardElementId,
                    IsVisible = true,
                    RowIndex = 0,
                    ColumnIndex = 0
                },
                new DashboardElementGuiStateEntity
                {
                    Identifier = PlotChartDashboardElementId, 
                    IsVisible = true,
                    RowIndex = 1,
                    ColumnIndex = 0
                },
                new DashboardElementGuiStateEntity
                {
                    Identifier = SensorgramChartDashboardElementId, 
                    IsVisible = true,
                    RowIndex = 1,
                    ColumnIndex = 1
                },
                new DashboardElementGuiStateEntity
                {
                    Identifier = TableDashboardElementId,
                    IsVisible = true,
                    RowIndex = 2,
                    ColumnIndex = 0
                },
                new DashboardElementGuiStateEntity
                {
                    Identifier = ClassificationDashboardElementId,
                    IsVisible = false,
                    RowIndex = 2,
                    ColumnIndex = 1
                }
            }
        };

        /// <summary>
        /// Builds a throwaway default entity and yields Thumbnails, PlotChart, SensorgramChart,
        /// Table, Classification in that order, so the list order in CreateDefaultEntity defines
        /// this order.
        /// </summary>
        public static IEnumerable<string> DefaultOrderDashboardIdentifiers() =>
            CreateDefaultEntity().DashboardElements.Select(d => d.Identifier);

        /// <summary>
        /// Like the next two flags, this has no backing field of its own and only passes the value
        /// through to the entity.
        /// </summary>
        public bool IsExcludedDataShown
        {
            get => _entity.IsExcludedDataShown;
            set => _entity.IsExcludedDataShown = value;
        }

        public bool IsCurveMarkersShown
        {
            get => _entity.IsCurveMarkersShown;
            set => _entity.IsCurveMarkersShown = value;
        }

        public bool IsSettingsVisible
        {
            get => _entity.IsSettingsVisible;
            set => _entity.IsSettingsVisible = value;
        }

        /// <summary>
        /// Single throws if no element or more than one element carries this identifier, for
        /// example when a stored entity lacks the plot chart entry; the sibling accessors behave
        /// the same way.
        /// </summary>
        public DashboardElementGuiStateModel PlotChartDashboardGuiState => DashboardElementGuiStates.Single(s => s.Identifier.Equals(PlotChartDashboardElementId));

        public DashboardElementGuiStateModel SensorgramChartDashboardGuiState => DashboardElementGuiStates.Single(s => s.Identifier.Equals(SensorgramChartDashboardElementId));

        public DashboardElementGuiStateModel TableDashboardGuiState => DashboardElementGuiStates.Single(s => s.Identifier.Equals(TableDashboardElementId));

        public DashboardElementGuiStateModel ThumbnailDashboardGuiState => DashboardElementGuiStates.Single(s => s.Identifier.Equals(ThumbnailsDashboardElementId));

        public DashboardElementGuiStateModel ClassificationDashboardGuiState => DashboardElementGuiStates.Single(s => s.Identifier.Equals(ClassificationDashboardElementId));

        /// <summary>
        /// Every access builds a new list of new wrappers, so adding or removing items in the
        /// returned list does not change the entity's own element list.
        /// </summary>
        public List<DashboardElementGuiStateModel> DashboardElementGuiStates =>
            _entity.DashboardElements.Select(e => new DashboardElementGuiStateModel(e)).ToList();
    }
}
