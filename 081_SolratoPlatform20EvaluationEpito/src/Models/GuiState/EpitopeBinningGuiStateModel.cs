/*
 * Wraps a persisted epitope binning GUI-state entity so callers read and write it through a model,
 * and builds the default entity for new evaluations. The three flag properties read and write the
 * entity directly, with no copy. The dashboard accessors each turn the entity's element list into
 * new wrapper models and pick one by identifier. CreateDefaultEntity sets every flag to true and
 * lays out five dashboard elements from the constants below. DefaultOrderDashboardIdentifiers
 * takes its order from that same default list.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Dashboard;
using Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard;
using Solrato.Platform20.Evaluation.EvaluationManagement.GuiState;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.GuiState
{
    public class EpitopeBinningGuiStateModel : IEvaluationItemGuiState, IEvalItemSettingsPanelGuiState, IMarkersGuiState
    {
        /// <summary>
        /// Default grid layout: the thumbnails sit alone at row 0, column 0, and are hidden. The
        /// sensorgram chart, heat map and bin chart share row 1 at columns 0, 1 and 2. The table
        /// takes row 2, column 0.
        /// </summary>
        public const int ThumbnailsElementRowIndexDefault = 0;
        public const int ThumbnailsElementColumnIndexDefault = 0;
        public const bool ThumbnailsElementIsVisibleDefault = false;

        public const int SensorgramChartElementRowIndexDefault = 1;
        public const int SensorgramChartElementColumnIndexDefault = 0;
        public const bool SensorgramChartElementIsVisibleDefault = true;

        public const int HeatMapElementRowIndexDefault = 1;
        public const int HeatMapElementColumnIndexDefault = 1;
        public const bool HeatMapElementIsVisibleDefault = true;

        public const int BinChartElementRowIndexDefault = 1;
        public const int BinChartElementColumnIndexDefault = 2;
        public const bool BinChartElementIsVisibleDefault = true;

        public const int TableElementRowIndexDefault = 2;
        public const int TableElementColumnIndexDefault = 0;
        public const bool TableElementIsVisibleDefault = true;

        /// <summary>
        /// These identifiers are the keys both for building the defaults and for the Single lookups
        /// below. An entity stored under a different identifier would make the matching accessor
        /// throw.
        /// </summary>
        public static string ThumbnailsDashboardElementId => "EpitopeBinningThumbnails";
        public static string SensorgramChartDashboardElementId => "EpitopeBinningSensorgramChart";
        public static string HeatMapDashboardElementId => "EpitopeBinningHeatMap";
        public static string BinChartDashboardElementId => "EpitopeBinningBinChart";
        public static string TableDashboardElementId => "EpitopeBinningTable";


        #region Properties
        
        #region Public Entity Properties
        
        /// <summary>
        /// Has no storage of its own and writes through to Entity, so anyone else holding the same
        /// entity sees the change.
        /// </summary>
        public bool IsExcludedDataShown
        {
            get => Entity.IsExcludedDataShown;
            set => Entity.IsExcludedDataShown = value;
        }

        public bool IsCurveMarkersShown
        {
            get => Entity.IsCurveMarkersShown;
            set => Entity.IsCurveMarkersShown = value;
        }

        public bool IsSettingsVisible
        {
            get => Entity.IsSettingsVisible;
            set => Entity.IsSettingsVisible = value;
        }

        /// <summary>
        /// Single throws InvalidOperationException when no element, or more than one element,
        /// carries the identifier. Each call also rebuilds the whole wrapper list.
        /// </summary>
        public DashboardElementGuiStateModel ThumbnailDashboardGuiState =>
            DashboardElementGuiStates.Single(s => s.Identifier.Equals(ThumbnailsDashboardElementId));

        public DashboardElementGuiStateModel SensorgramChartDashboardGuiState =>
            DashboardElementGuiStates.Single(s => s.Identifier.Equals(SensorgramChartDashboardElementId));

        public DashboardElementGuiStateModel TableDashboardGuiState =>
            DashboardElementGuiStates.Single(s => s.Identifier.Equals(TableDashboardElementId));

        public DashboardElementGuiStateModel HeatMapDashboardGuiState =>
            DashboardElementGuiStates.Single(s => s.Identifier.Equals(HeatMapDashboardElementId));

        public DashboardElementGuiStateModel BinChartDashboardGuiState =>
            DashboardElementGuiStates.Single(s => s.Identifier.Equals(BinChartDashboardElementId));

        /// <summary>
        /// Each read builds a new list of new wrappers in entity order. Adding to or removing from
        /// the returned list leaves Entity.DashboardElements unchanged.
        /// </summary>
        public List<DashboardElementGuiStateModel> DashboardElementGuiStates =>
            Entity.DashboardElements.Select(e => new DashboardElementGuiStateModel(e)).ToList();
        #endregion

        /// <summary>
        /// Set only by the constructor, so the model stays bound to one entity for its whole life.
        /// </summary>
        public EpitopeBinningGuiStateEntity Entity { get; }
        #endregion

        /// <summary>
        /// The entity is not checked, so a null entity only fails, with NullReferenceException, on
        /// the first property access.
        /// </summary>
        public EpitopeBinningGuiStateModel(EpitopeBinningGuiStateEntity entity)
        {
            Entity = entity;
        }

        /// <summary>
        /// Returns a new entity on every call, so callers never share default state.
        /// </summary>
        public static EpitopeBinningGuiStateEntity CreateDefaultEntity()
        {
            var entity = new EpitopeBinningGuiStateEntity
            {
                IsSettingsVisible = true,
                IsExcludedDataShown = true,
                IsCurveMarkersShown = true,
                DashboardElements = new List<DashboardElementGuiStateEntity>
                {
                    new DashboardElementGuiStateEntity
                    {
                        // The order of this list (thumbnails, sensorgram chart, heat map, bin
                        // chart, table) is the order DefaultOrderDashboardIdentifiers returns.
                        Identifier = ThumbnailsDashboardElementId,
                        IsVisible = ThumbnailsElementIsVisibleDefault,
                        RowIndex = ThumbnailsElementRowIndexDefault,
                        ColumnIndex = ThumbnailsElementColumnIndexDefault
                    },
                    new DashboardElementGuiStateEntity
                    {
                        Identifier = SensorgramChartDashboardElementId,
                        IsVisible = SensorgramChartElementIsVisibleDefault,
                        RowIndex = SensorgramChartElementRowIndexDefault,
                        ColumnIndex = SensorgramChartElementColumnIndexDefault
                    },
                    new DashboardElementGuiStateEntity
                    {
                        Identifier = HeatMapDashboardElementId,
                        IsVisible = HeatMapElementIsVisibleDefault,
                        RowIndex = HeatMapElementRowIndexDefault,
                        ColumnIndex = HeatMapElementColumnIndexDefault
                    },
                    new DashboardElementGuiStateEntity
                    {
                        Identifier = BinChartDashboardElementId,
                        IsVisible = BinChartElementIsVisibleDefault,
                        RowIndex = BinChartElementRowIndexDefault,
                        ColumnIndex = BinChartElementColumnIndexDefault
                    },
                    new DashboardElementGuiStateEntity
                    {
                        Identifier = TableDashboardElementId,
                        IsVisible = TableElementIsVisibleDefault,
                        RowIndex = TableElementRowIndexDefault,
                        ColumnIndex = TableElementColumnIndexDefault
                    }
                }
            };
            return entity;
        }

        /// <summary>
        /// Builds a throwaway default entity and yields identifiers lazily in list order, not in
        /// row or column order.
        /// </summary>
        public static IEnumerable<string>DefaultOrderDashboardIdentifiers() => CreateDefaultEntity().DashboardElements.Select(d => d.Identifier);
    }
}
