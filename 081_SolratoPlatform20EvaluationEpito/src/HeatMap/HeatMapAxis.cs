using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap.Filtering;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap.Sorting;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.UpdateHandling;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap
{
    /// <summary>
    /// An axis of the EB heat map.
    /// </summary>
    public class HeatMapAxis : IHeatMapAxis
    {
        private readonly Dictionary<AntibodyIdentifier, int> _axisMap = new Dictionary<AntibodyIdentifier, int>();
        private readonly List<AntibodyIdentifier> _antibodies = new List<AntibodyIdentifier>();
        private readonly HeatMapFiltering _filtering;
        private readonly HeatMapSorting _sorting;
        private readonly IUpdateModule _updater;

        /// <summary>
        /// The sorting type for the axis.
        /// </summary>
        public HeatMapSortingType Sorting { get { return _sorting.SortingType; } set { _sorting.SortingType = value; } }
        /// <summary>
        /// The filtering type for the axis.
        /// </summary>
        public HeatMapFilterType Filtering { get { return _filtering.FilterType; } set { _filtering.FilterType = value; } }

        /// <summary>
        /// The sorting and filtering objects are created with type None and only then switched to
        /// their starting types, after the axis has registered for updates.
        /// </summary>
        public HeatMapAxis(IEpitopeBinningResultsProvider resultProvider, IHeatMapFilterer filterer, IHeatMapSorter sorter, IUpdateModule updater)
        {
            _sorting = new HeatMapSorting(resultProvider, sorter, HeatMapSortingType.None, updater);
            // Filtering reads the sorted list from this axis's own sorting object, so filtering
            // always runs on the sorted order.
            _filtering = new HeatMapFiltering(resultProvider, filterer, _sorting, HeatMapFilterType.None, updater);
            // The axis rebuilds whenever results, sorting or filtering change, then announces
            // HeatMapAxisChanged to its own dependents.
            updater.RegisterUpdateDependency(new[] { UpdateTriggers.EpitopeBinningResultsChanged, UpdateTriggers.HeatMapSortingChanged, UpdateTriggers.HeatMapFilterChanged },
                AntibodyOrderChanged, new[] { UpdateTriggers.HeatMapAxisChanged });
            _updater = updater;
            // Setting the starting sort after registration makes the change flow through the
            // update module and fill the axis.
            Sorting = HeatMapSortingType.GroupByBin;
            Filtering = HeatMapFilterType.None;
        }

        /// <summary>
        /// The number of antibodies in the axis.
        /// </summary>
        public int AntibodyCount => _antibodies.Count;
        /// <summary>
        /// The the antibodies populating the axis.
        /// </summary>
        public IEnumerable<AntibodyIdentifier> AxisAntibodies => _antibodies;

        /// <summary>
        /// Checks if the given antibody is in the axis.
        /// </summary>
        public bool ContainsAntibody(AntibodyIdentifier ab) => _axisMap.ContainsKey(ab);
        /// <summary>
        /// Returns the position of the given antibody along the axis.
        /// </summary>
        public int GetAntibodyPosition(AntibodyIdentifier ab) => _axisMap[ab];
        /// <summary>
        /// Returns the antibody in the axis at the given position.
        /// </summary>
        public AntibodyIdentifier GetAntibody(int i) => _antibodies[i];

        /// <summary>
        /// Rebuilds the position list and the reverse lookup together so that GetAntibody and
        /// GetAntibodyPosition stay inverse to each other.
        /// </summary>
        private void AntibodyOrderChanged()
        {
            // Read once so both collections are built from the same sequence.
            var antibodies = _filtering.FilteredAntibodies;
            _antibodies.Clear();
            _axisMap.Clear();
            _antibodies.AddRange(antibodies);
            var more = 0;
            foreach (var antibody in antibodies)
            {
                // A duplicate antibody in the filtered list would throw here, so filters and
                // sorters must yield each antibody once; positions run 0, 1, 2 in list order.
                _axisMap.Add(antibody, more++);
            }
            _updater.Trigger(UpdateTriggers.HeatMapAxisChanged);
        }
    }
}
