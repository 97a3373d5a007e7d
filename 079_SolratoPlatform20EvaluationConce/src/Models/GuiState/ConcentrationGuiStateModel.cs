/*
 * Wraps a concentration GUI state entity, exposing its three flags as pass-through properties and
 * its dashboard elements as wrapper models. CreateDefaultEntity builds five dashboard elements in
 * a fixed order, all in column 0 on rows 0 to 4, with the sensorgram chart and the parameters
 * table hidden. DefaultOrderDashboardIdentifiers reads the default order from that same list. The
 * per-element accessors find each element by its identifier in the entity's current list.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Concentration;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Dashboard;
using Solrato.Platform20.Evaluation.EvaluationManagement.Dashboard;
using Solrato.Platform20.Evaluation.EvaluationManagement.GuiState;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Models.GuiState
{
    public class ConcentrationGuiStateModel : IEvaluationItemGuiState, IEvalItemSettingsPanelGuiState, IMarkersGuiState
    {
        /// <summary>
        /// Default layout values used only by CreateDefaultEntity; each element gets its own row,
        /// in the order the elements are listed.
        /// </summary>
        public const int ThumbnailsElementRowIndexDefault = 0;
        public const int ThumbnailsElementColumnIndexDefault = 0;
        public const bool ThumbnailsElementIsVisibleDefault = true;
        public const int PlotsElementRowIndexDefault = 1;
        public const int PlotsElementColumnIndexDefault = 0;
        public const bool PlotsElementIsVisibleDefault = true;
        public const int SensorgramChartElementRowIndexDefault = 2;
        public const int SensorgramChartElementColumnIndexDefault = 0;
        public const bool SensorgramChartElementIsVisibleDefault = false;
        public const int ParametersTableElementRowIndexDefault = 3;
        public const int ParametersTableElementColumnIndexDefault = 0;
        public const bool ParametersTableElementIsVisibleDefault = false;
        public const int TableElementRowIndexDefault = 4;
        public const int TableElementColumnIndexDefault = 0;
        public const bool TableElementIsVisibleDefault = true;

        /// <summary>
        /// These identifiers are used both to build the default entity and to look elements up. If
        /// one changes, any entity that carries the old string no longer matches, and the lookups
        /// below throw.
        /// </summary>
        public static string ThumbnailsDashboardElementId => "ConcentrationThumbnails";
        public static string PlotsDashboardElementId => "ConcentrationPlots";
        public static string SensorgramChartDashboardElementId => "ConcentrationSensorgramChart";
        public static string ParametersTableDashboardElementId => "ConcentrationParametersTable";
        public static string TableDashboardElementId => "ConcentrationTable";

        /// <summary>
        /// The entity is kept by reference, so the flag setters below write straight into it.
        /// </summary>
        public ConcentrationGuiStateModel(ConcentrationGuiStateEntity entity)
        {
            Entity = entity;
        }

        public static ConcentrationGuiStateEntity CreateDefaultEntity()
        {
            return new ConcentrationGuiStateEntity
                   {
                       IsExcludedDataShown = true,
                       IsCurveMarkersShown = true,
                       IsSettingsVisible = true,
                       DashboardElements = new List<DashboardElementGuiStateEntity>
                                           {
                                               new DashboardElementGuiStateEntity
                                               {
                                                   Identifier = ThumbnailsDashboardElementId,
                                                   IsVisible = ThumbnailsElementIsVisibleDefault,
                                                   RowIndex = ThumbnailsElementRowIndexDefault,
                                                   ColumnIndex = ThumbnailsElementColumnIndexDefault
                                               },
                                               new DashboardElementGuiStateEntity
                                               {
                                                   Identifier = PlotsDashboardElementId,
                                                   IsVisible = PlotsElementIsVisibleDefault,
                                                   RowIndex = PlotsElementRowIndexDefault,
                                                   ColumnIndex = PlotsElementColumnIndexDefault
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
                                                   Identifier = ParametersTableDashboardElementId,
                                                   IsVisible = ParametersTableElementIsVisibleDefault,
                                                   RowIndex = ParametersTableElementRowIndexDefault,
                                                   ColumnIndex = ParametersTableElementColumnIndexDefault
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
        }

        /// <summary>
        /// Builds a fresh default entity on each call just to read its identifiers, which yields
        /// Thumbnails, Plots, SensorgramChart, ParametersTable and Table in that order.
        /// </summary>
        public static IEnumerable<string> DefaultOrderDashboardIdentifiers()
        {
            return CreateDefaultEntity().DashboardElements.Select(d => d.Identifier);
        }

        public ConcentrationGuiStateEntity Entity { get; }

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
        /// Creates a new list of new wrapper models on every read, one per element of the entity's
        /// list.
        /// </summary>
        public List<DashboardElementGuiStateModel> DashboardElementGuiStates => Entity.DashboardElements.Select(e => new DashboardElementGuiStateModel(e)).ToList();


        /// <summary>
        /// Single throws when no element, or more than one, has the identifier. The comparison is
        /// ordinal and case-sensitive, and each access rebuilds the whole list.
        /// </summary>
        public DashboardElementGuiStateModel ThumbnailsDashboardGuiState => DashboardElementGuiStates.Single(s => s.Identifier.Equals(ThumbnailsDashboardElementId));
        public DashboardElementGuiStateModel PlotsChartDashboardGuiState => DashboardElementGuiStates.Single(s => s.Identifier.Equals(PlotsDashboardElementId));
        public DashboardElementGuiStateModel SensorgramChartDashboardGuiState => DashboardElementGuiStates.Single(s => s.Identifier.Equals(SensorgramChartDashboardElementId));
        public DashboardElementGuiStateModel ParametersTableDashboardGuiState => DashboardElementGuiStates.Single(s => s.Identifier.Equals(ParametersTableDashboardElementId));
        public DashboardElementGuiStateModel TableDashboardGuiState => DashboardElementGuiStates.Single(s => s.Identifier.Equals(TableDashboardElementId));
    }
}
