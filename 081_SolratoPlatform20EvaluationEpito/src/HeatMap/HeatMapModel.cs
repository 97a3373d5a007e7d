using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap.CellMetadata;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap.Filtering;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap.Sorting;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.Selection;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.UpdateHandling;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap
{
    /// <summary>
    /// Root object of all heat map service computation.  Encapsulates all dependencies of heat map, constructs dependents,
    /// and maps interfaces for heat map consumers.
    /// </summary>
    public class HeatMapModel : IHeatMapDataSource
    {
        private readonly IEpitopeBinningResultsProvider _resultProvider;

        /// <summary>
        /// The heat map axis controlling the presentation of rows.
        /// </summary>
        public HeatMapAxis RowAxis { get; }
        /// <summary>
        /// The heat map axis controlling the presentation of columns.
        /// </summary>
        public HeatMapAxis ColumnAxis { get; }
        /// <summary>
        /// Settings for styling heat map cells.
        /// </summary>
        public HeatMapSettingsModel SettingsModel { get; }

        /// <summary>
        /// The number of columns in the heat map.
        /// </summary>
        public int Width { get { return ColumnAxis.AntibodyCount; } }
        /// <summary>
        /// The number of rows in the heat map.
        /// </summary>
        public int Height { get { return RowAxis.AntibodyCount; } }

        /// <summary>
        /// Model that exposes the current associations between IDs and line markers on the sensorgram.
        /// </summary>
        public CurveMarkerAssignmentModel CurveMarkerAssignmentModel { get; private set; }
        /// <summary>
        /// The retriever of antibody names.
        /// </summary>
        public IAntibodyNameProvider NameRetriever { get; }
        /// <summary>
        /// The metadata provider responsible for showing cell statistics on mouseover.
        /// </summary>
        public TableColumnInteractionMetadataModel MetadataProvider { get; }

        /// <summary>
        /// Constructs a new heat map model using the provided Epitope Binning project results model and update handler.
        /// </summary>
        /// <param name="entity">The entity object containing the service's configuration.</param>
        /// <param name="resultProvider">The results provider representing the Epitope Binning project results.</param>
        /// <param name="nameRetriever">The retriever controlling the showing of custom antibody names.</param>
        /// <param name="updater">The update handler for this service.</param>
        /// <param name="sorter">The algorithm used for sorting the heat map axes.</param>
        /// <param name="rowFilterer">The algorithm for filtering the rows.</param>
        /// <param name="columnFilterer">The algorithm for filtering the columns.</param>
        /// <param name="metadataProvider">The metadata provider for showing cell statistics.</param>
        public HeatMapModel(EpitopeBinningHeatMapEntity entity, IEpitopeBinningResultsProvider resultProvider, IAntibodyNameProvider nameRetriever, IUpdateModule updater, 
            IHeatMapSorter sorter, IHeatMapFilterer rowFilterer, IHeatMapFilterer columnFilterer, TableColumnInteractionMetadataModel metadataProvider)
        {
            // The results provider and name retriever are required; the metadata provider may be
            // null and is stored as given.
            _resultProvider = resultProvider ?? throw new ArgumentNullException(nameof(resultProvider));
            NameRetriever = nameRetriever ?? throw new ArgumentNullException(nameof(nameRetriever));
            MetadataProvider = metadataProvider;
            // Both axes share one sorter and one update module but take their own filterer, so row
            // and column filtering can differ while sorting follows the same rules.
            RowAxis = new HeatMapAxis(_resultProvider, rowFilterer, sorter, updater);
            ColumnAxis = new HeatMapAxis(_resultProvider, columnFilterer, sorter, updater);
            // The settings model is built last because it needs both axes to exist.
            SettingsModel = new HeatMapSettingsModel(entity, RowAxis, ColumnAxis);
        }

        /// <summary>
        /// Returns the data at a location in the heat map.
        /// </summary>
        public IHeatMapCellData GetCellData(int x, int y)
        {
            // x indexes the column axis and y the row axis, so the row antibody becomes the first
            // member of the interaction and the column antibody the second.
            return GetCellData(new InteractionIdentifier(RowAxis.GetAntibody(y), ColumnAxis.GetAntibody(x)));
        }

        /// <summary>
        /// Returns the data for an interaction between two antibodies in the heat map.
        /// </summary>
        public IHeatMapCellData GetCellData(InteractionIdentifier interaction)
        {
            // Results are fetched on every call rather than cached, so cell data always reflects
            // the provider's current results.
            var results = _resultProvider.GetResults();
            return new SimpleHeatMapCellData(results.GetAntibodyData(interaction.First), results.GetAntibodyData(interaction.Second), results.GetInteraction(interaction));
        }

        /// <summary>
        /// Registers the given line marker model.
        /// </summary>
        public void ConnectCurveMarkerAssignmentModel(CurveMarkerAssignmentModel curveMarkerAssignmentModel)
        {
            // Replaces any previously connected model; passing null disconnects it.
            CurveMarkerAssignmentModel = curveMarkerAssignmentModel;
        }
    }
}
