/*
 * Works out one metadata value for each antibody on the chosen side of the bin chart, read from
 * the selected metadata column, and numbers the distinct values so antibodies can be grouped by
 * index. The antibody order and the selected column live in the selection model, the curves for
 * each antibody come from the name mapper, and fallbacks come from the preferred source provider.
 * UpdateMetadata rebuilds both maps and AllMetadataAndIndex in one pass, and GetMetadataAndIndex
 * only reads them, so an update has to run after the mapper or the columns change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.BinChart
{
    public class BinChartMetadataProvider : IBinChartMetadataProvider
    {
        private readonly IBinChartColumnProvider _columnProvider;
        private readonly IBinChartPreferredSourceProvider _preferredSourceProvider;
        private readonly IBinChartNameToMetadataMapper _nameToMetadataMapper;
        private readonly IBinChartMetadataSelectionModel _metadataSelectionModel;

        /// <summary>
        /// Filled by UpdateMetadata from the selected side's antibody names; a name that is not in
        /// it resolves to NotAvailable.
        /// </summary>
        private Dictionary<string, BinChartMetadata> _antibodyNameToMetadataMap;
        /// <summary>
        /// Maps each distinct metadata value to its position in sorted order, from 0 to count minus
        /// one.
        /// </summary>
        private Dictionary<BinChartMetadata, int> _metadataToIndexMap;

        public BinChartMetadataProvider(
            IBinChartColumnProvider columnProvider,
            IBinChartPreferredSourceProvider preferredSourceProvider,
            IBinChartNameToMetadataMapper nameToMetadataMapper,
            IBinChartMetadataSelectionModel metadataSelectionModel)
        {
            _columnProvider = columnProvider;
            _preferredSourceProvider = preferredSourceProvider;
            _nameToMetadataMapper = nameToMetadataMapper;
            _metadataSelectionModel = metadataSelectionModel;

            // Starts empty so AllMetadataAndIndex is never null before the first update; until
            // then every GetMetadataAndIndex call throws, because not even NotAvailable has an
            // index.
            CreateEmptyMetadata();
        }

        private void CreateEmptyMetadata()
        {
            _antibodyNameToMetadataMap = new Dictionary<string, BinChartMetadata>();
            _metadataToIndexMap = new Dictionary<BinChartMetadata, int>();
            AllMetadataAndIndex = new BinChartMetadataAndIndex[0];
        }

        public BinChartAntibodyOrder AntibodyOrder
        {
            get { return _metadataSelectionModel.AntibodyOrder; }
            private set { _metadataSelectionModel.AntibodyOrder = value; }
        }

        public CurveSourceColumnModel SelectedMetadataSource
        {
            get { return _metadataSelectionModel.SelectedMetadataSource; }
            private set { _metadataSelectionModel.SelectedMetadataSource = value; }
        }

        public IReadOnlyCollection<BinChartMetadataAndIndex> AllMetadataAndIndex { get; private set; }

        public BinChartMetadataAndIndex GetMetadataAndIndex(string antibodyName)
        {
            if (!_antibodyNameToMetadataMap.TryGetValue(antibodyName, out BinChartMetadata metadata))
            {
                metadata = BinChartMetadata.NotAvailable;
            }
            // Throws KeyNotFoundException when the metadata has no index; for an unknown name this
            // happens when UpdateMetadata did not add NotAvailable.
            var index = _metadataToIndexMap[metadata];
            return new BinChartMetadataAndIndex(metadata, index);
        }

        public void InitiateToDefaultSelectedMetadataSource()
        {
            var preferred = _preferredSourceProvider.GetPreferredSourceAndOrder();
            SelectedMetadataSource = preferred.MetadataSource;
            AntibodyOrder = preferred.AntibodyOrder;
        }

        public void UpdateMetadata(BinChartAntibodyOrder antibodyOrder)
        {
            AntibodyOrder = antibodyOrder;
            UpdateMetadata();
        }

        public void UpdateMetadata(CurveSourceColumnModel selectedMetadataSource)
        {
            SelectedMetadataSource = selectedMetadataSource;
            UpdateMetadata();
        }

        public void UpdateMetadata()
        {
            // Keeps the current selection only if it is still one of the current columns. A null
            // selection, or a column that has gone, is replaced by the preferred source for the
            // current order.
            var fixedSelectedMetadataSource = _columnProvider.CurrentColumns.Any(s => s == SelectedMetadataSource);
            if (!fixedSelectedMetadataSource)
            {
                SelectedMetadataSource = _preferredSourceProvider.GetPreferredSourceForOrder(AntibodyOrder);
            }

            var antibodyNames = _nameToMetadataMapper.GetSelectedAntibodyNames(AntibodyOrder);
            var allMetadatas = antibodyNames.Select(CreateMetadata).ToList();
            _antibodyNameToMetadataMap = antibodyNames.Zip(allMetadatas, (name, metadata) => new
                {
                    name,
                    metadata
                })
                .ToDictionary(p => p.name, p => p.metadata);

            // Antibodies that appear only on the other side will be looked up as NotAvailable, so
            // that value needs an index even if no selected antibody produced it.
            var othersInAllSelected = _nameToMetadataMapper.GetOtherAntibodyNames(AntibodyOrder).All(n => antibodyNames.Contains(n));
            if (!othersInAllSelected)
            {
                allMetadatas.Add(BinChartMetadata.NotAvailable);
            }

            // Example: antibodies X, Y and Z with values A, B and A give the distinct sorted
            // values A and B with indices 0 and 1, so X and Z share index 0.
            var allDistinctMetadata = allMetadatas.Distinct().OrderBy(m => m).ToList();
            var indexList = Enumerable.Range(0, allDistinctMetadata.Count);
            _metadataToIndexMap = allDistinctMetadata.Zip(indexList, (metadata, index) => new { metadata, index }).ToDictionary(p => p.metadata, p => p.index);
            // Listed by ascending index, which matches the sorted order of the values.
            AllMetadataAndIndex = _metadataToIndexMap.OrderBy(p => p.Value).Select(p => new BinChartMetadataAndIndex(p.Key, p.Value)).ToList();
        }

        private BinChartMetadata CreateMetadata(string antibodyName)
        {
            if (SelectedMetadataSource == null)
            {
                return BinChartMetadata.NotAvailable;
            }

            var curves = _nameToMetadataMapper.GetCurves(AntibodyOrder, antibodyName);
            if (!curves.Any())
            {
                return BinChartMetadata.NotAvailable;
            }

            // Each curve's value is cast to IComparable, so a non-null value of a type that does
            // not implement it throws InvalidCastException.
            List<IComparable> values = curves.Select(c => (IComparable)SelectedMetadataSource.Source.ValueFor(c)).ToList();
            var firstValue = values.First();
            // Only the first value is checked for null or blank text; a later null or blank value
            // still makes the set mixed below.
            if (firstValue == null || firstValue is string text && string.IsNullOrWhiteSpace(text))
            {
                return BinChartMetadata.NotAvailable;
            }

            // Example: values 5, 5, 5 give metadata 5, while 5, 5, 6 give NotAvailable because the
            // antibody's curves disagree.
            var allSame = values.All(v => Equals(v, firstValue));
            if (!allSame)
            {
                return BinChartMetadata.NotAvailable;
            }

            return new BinChartMetadata(firstValue);
        }
    }
}
