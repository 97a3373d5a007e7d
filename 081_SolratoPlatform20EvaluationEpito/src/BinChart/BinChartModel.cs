/*
 * Gives the business layer access to a bin chart's settings and data. The visibility, selection
 * and legend properties read and write straight through to the stored entity, so the entity always
 * holds the current state. Results come from the provider on each read, and connections come from
 * the factory in the same namespace. CreateDefaultEntity supplies the starting entity for a new
 * chart.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.BinChart
{
    public class BinChartModel : IBinChartLegendModel
    {
        private readonly EpitopeBinningBinChartEntity _entity;
        private readonly IEpitopeBinningResultsProvider _resultsProvider;

        public bool IsConnectionLayerVisible
        {
            get => _entity.IsConnectionLayerVisible;
            set => _entity.IsConnectionLayerVisible = value;
        }

        public bool IsTagLayerVisible
        {
            get => _entity.IsTagLayerVisible;
            set => _entity.IsTagLayerVisible = value;
        }

        public bool IsToggleSelection
        {
            get => _entity.IsToggleSelection;
            set => _entity.IsToggleSelection = value;
        }

        public LegendPlacementLocation LegendPlacementLocation
        {
            // The entity stores the DAL enum, so every get and set converts between the two enum
            // types with MapByNameFast.
            get => _entity.LegendPlacementLocation.MapByNameFast<LegendPlacementLocation>();
            set => _entity.LegendPlacementLocation = value.MapByNameFast<LegendPlacementLocationEnumDal>();
        }

        /// <summary>
        /// Not cached: every read asks the provider again, so two reads may return different
        /// results.
        /// </summary>
        public EpitopeBinningResults Results => _resultsProvider.GetResults();

        public IAntibodyNameProvider NameProvider { get; }

        public IEpitopeBinningBinGroupingProvider BinGrouper { get; }

        public BinChartModel(
            EpitopeBinningBinChartEntity entity,
            IAntibodyNameProvider nameProvider,
            IEpitopeBinningResultsProvider resultsProvider,
            IEpitopeBinningBinGroupingProvider binGroupingProvider)
        {
            _entity = entity;
            // Only the name provider is checked for null. The entity, the results provider and the
            // grouping provider are stored as given.
            NameProvider = nameProvider ?? throw new ArgumentNullException(nameof(nameProvider));
            _resultsProvider = resultsProvider;
            BinGrouper = binGroupingProvider;
        }

        /// <summary>
        /// Public entry to the internal factory. It returns an empty collection when the results
        /// hold no antibodies, and it skips bin pairs with no qualifying interaction in either
        /// direction.
        /// </summary>
        public static IReadOnlyCollection<BinChartConnectionModel> GetConnections(EpitopeBinningResults results)
        {
            return BinChartConnectionModelFactory.Create(results);
        }

        /// <summary>
        /// Starting settings for a new chart: both layers hidden, toggle selection off, metadata
        /// from the first antibody, legend on the right and no metadata source.
        /// </summary>
        public static EpitopeBinningBinChartEntity CreateDefaultEntity()
        {
            return new EpitopeBinningBinChartEntity
            {
                IsConnectionLayerVisible = false,
                IsTagLayerVisible = false,
                IsToggleSelection = false,
                AntibodyOrder = BinChartAntibodyOrderDal.First,
                LegendPlacementLocation = LegendPlacementLocationEnumDal.Right,
                SelectedMetadataSource = null,
            };
        }
    }
}
