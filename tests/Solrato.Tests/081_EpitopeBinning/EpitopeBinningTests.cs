/*
 * Exercises the epitope binning chain from start to end. Flat response curves are classified into
 * blocking categories by EpitopeBinningGroupModel. OptimizedEpitopeBinnerMk2 turns those
 * interactions into bins, BinGrouper groups the bins, and BinChartModel derives the connections
 * between bins. Separate tests pin single rules: the response limits, how uncertain and one-way
 * pairs are binned, connection direction and weight, heat map filtering and drag selection, and
 * mapping a bin outline square back to its interaction. Helpers build antibodies, interactions
 * keyed by the joined pair names, and minimal implementations of the results, name and update
 * interfaces.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Collections;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Algorithms;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.BinChart;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Binning;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap.Filtering;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap.Sorting;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Selection;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Sensorgram;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.UpdateHandling;
using Xunit;
using B = Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.EpitopeBinningBlockResponse;
using HeatMapEntity = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning.EpitopeBinningHeatMapEntity;

namespace Solrato.Tests.EpitopeBinning
{
    public class EpitopeBinningTests
    {
        // ---- job: responses -> blocking matrix -> bins, bin groups and bin chart connections ----

        [Fact]
        public void Binning_TurnsResponsesIntoBinsGroupsAndConnections()
        {
            // Rows: first antibody, columns: second antibody; responses in RU at the report window.
            var names = new[] { "A", "B", "C", "D" };
            // With the default limits (blocking at or below 3, non-blocking at or above 13), A and
            // B block each other both ways. A and B block C (1 and 2), but C gives 20 towards
            // them. D towards C is 8, which is uncertain, while C towards D is 20.
            var responses = new double[,]
            {
                { 1, 2, 1, 20 },
                { 2, 1, 2, 20 },
                { 20, 20, 1, 20 },
                { 20, 20, 8, 1 },
            };
            var group = Group();
            var interactions = new List<Interaction>();
            // All 16 ordered pairs are built, including each antibody with itself; the diagonal
            // value 1 makes every antibody self-blocking.
            for (var i = 0; i < names.Length; i++)
            for (var j = 0; j < names.Length; j++)
            {
                // Each cell becomes a flat curve at 0, 5 and 10 s, inside the default window, so
                // only the cell value decides the category.
                var blocking = group.CalculateBlockingInfo(Flat(responses[i, j]));
                // The interaction key is the two names joined, for example "AC" for A first and C
                // second.
                interactions.Add(new Interaction(new InteractionIdentifier(Ab(names[i]), Ab(names[j])), blocking, new StringKey(names[i] + names[j])));
            }
            var antibodies = names.Select(n => new AntibodyData(Ab(n))).ToList();

            var results = Bin(EpitopeBinningParameters.DefaultParameters, antibodies, interactions, out var grouping);

            // Bins are compared as sorted, comma-joined name lists, so the order of bins and of
            // antibodies within a bin does not matter.
            Assert.Equal(new[] { "A,B", "C", "D" }, results.Bins.Select(b => string.Join(",", b.Select(a => a.Name).OrderBy(n => n))).OrderBy(s => s));
            Assert.Equal(results.GetAntibodyData(Ab("A")).BinId, results.GetAntibodyData(Ab("B")).BinId);
            // Within each group the bins are joined with "|": the A,B bin and the C bin form one
            // group, and D stays in a group of its own.
            Assert.Equal(new[] { "A,B|C", "D" }, grouping.Select(g => string.Join("|", g.Select(b => string.Join(",", b.Select(a => a.Name).OrderBy(n => n))))).OrderBy(s => s));
            var connections = BinChartModel.GetConnections(results).Select(c => Describe(results, c)).OrderBy(s => s);
            // A>C: A and B both block C while C blocks neither back, giving one-way and strong;
            // the A,B bin is named after A. D>C: D towards C is only uncertain and C towards D is
            // non-blocking, giving one-way and weak. A and B share a bin, so no connection joins
            // them.
            Assert.Equal(new[] { "A>C OneWay Strong", "D>C OneWay Weak" }, connections);
        }

        // ---- rules ----

        [Theory]
        [InlineData(3.0, B.Blocking)]
        [InlineData(-5.0, B.Blocking)]
        [InlineData(8.0, B.Uncertain)]
        [InlineData(13.0, B.NonBlocking)]
        [InlineData(double.NaN, B.NoData)]
        public void ResponseAtTheLimitsIsClassified(double response, B expected)
        {
            var group = Group();

            // The limits are inclusive: 3 still counts as blocking and 13 already counts as
            // non-blocking. Negative responses count as blocking, and NaN gives NoData.
            Assert.Equal(expected, group.CalculateBlockingInfo(Flat(response)));
        }

        [Fact]
        public void ResponseOutsideTheIntegrationWindowIsNoData()
        {
            var group = Group();

            // Both points lie at 50 and 60 s, past the default 0 to 10 s window, so the result is
            // NoData even though 1 RU would otherwise be blocking.
            Assert.Equal(B.NoData, group.CalculateBlockingInfo(new XyValues(new[] { 50f, 60f }, new[] { 1.0, 1.0 })));
        }

        [Theory]
        [InlineData(EpitopeBinningTreatUncertainAsOption.Uncertain, 2)]
        [InlineData(EpitopeBinningTreatUncertainAsOption.Blocking, 1)]
        [InlineData(EpitopeBinningTreatUncertainAsOption.NonBlocking, 2)]
        public void UncertainPairsShareABinOnlyWhenCountedAsBlocking(EpitopeBinningTreatUncertainAsOption option, int expectedBins)
        {
            // X and Y each block themselves, and the cross pairs are uncertain in both directions.
            // Only when uncertain is treated as blocking do they merge into one bin.
            var interactions = Pairs(("X", "X", B.Blocking), ("Y", "Y", B.Blocking), ("X", "Y", B.Uncertain), ("Y", "X", B.Uncertain));
            // Positional arguments: bin acceptance criteria, how to treat uncertain pairs, and
            // missing-data handling.
            var parameters = new EpitopeBinningParameters(EpitopeBinningBinAcceptanceCriteria.Bidirectional, option, EpitopeBinningMissingDataHandling.FillOutMissingDataAsSymmetric);

            Assert.Equal(expectedBins, new OptimizedEpitopeBinnerMk2(parameters).Bin(Antibodies("X", "Y"), interactions).Count);
        }

        [Theory]
        [InlineData(EpitopeBinningBinAcceptanceCriteria.Bidirectional, B.NonBlocking, 2)]
        [InlineData(EpitopeBinningBinAcceptanceCriteria.Unidirectional, B.NonBlocking, 1)]
        [InlineData(EpitopeBinningBinAcceptanceCriteria.Bidirectional, B.Blocking, 1)]
        public void OneWayBlockingSharesABinOnlyUnderUnidirectionalAcceptance(EpitopeBinningBinAcceptanceCriteria acceptance, B reverse, int expectedBins)
        {
            // X blocks Y and the reverse varies. With a non-blocking reverse, bidirectional
            // acceptance keeps two bins while unidirectional acceptance merges them; with blocking
            // both ways, bidirectional acceptance also merges them.
            var interactions = Pairs(("X", "X", B.Blocking), ("Y", "Y", B.Blocking), ("X", "Y", B.Blocking), ("Y", "X", reverse));
            var parameters = new EpitopeBinningParameters(acceptance, EpitopeBinningTreatUncertainAsOption.Uncertain, EpitopeBinningMissingDataHandling.FillOutMissingDataAsSymmetric);

            Assert.Equal(expectedBins, new OptimizedEpitopeBinnerMk2(parameters).Bin(Antibodies("X", "Y"), interactions).Count);
        }

        [Theory]
        [InlineData(B.Blocking, null, "X>Y OneWay Strong")]
        [InlineData(B.Blocking, B.Blocking, "X>Y TwoWay Strong")]
        [InlineData(B.Uncertain, null, "X>Y OneWay Weak")]
        [InlineData(B.Blocking, B.Uncertain, "X>Y OneWay Weak")]
        [InlineData(null, B.Uncertain, "Y>X OneWay Weak")]
        [InlineData(B.NonBlocking, B.NonBlocking, "")]
        public void ConnectionsBetweenBinsFollowTheBlockingDirections(B? forward, B? reverse, string expected)
        {
            // A null direction adds no interaction at all, so the pair has data in one direction
            // only.
            var interactions = new List<Interaction>();
            if (forward.HasValue) interactions.AddRange(Pairs(("X", "Y", forward.Value)));
            if (reverse.HasValue) interactions.AddRange(Pairs(("Y", "X", reverse.Value)));
            // The bins are given directly, one per antibody, so only the connection rules are
            // exercised and not the binner.
            var bins = new GroupingCollection<AntibodyIdentifier>(new[] { new[] { Ab("X") }, new[] { Ab("Y") } });
            var results = new EpitopeBinningResults(Antibodies("X", "Y"), interactions, bins);

            // Connections are joined with ";", so non-blocking both ways yields the empty string.
            // In these cases both directions blocking gives TwoWay, an uncertain direction lowers
            // the weight to Weak, and the arrow starts at the first antibody of the deciding
            // interaction.
            Assert.Equal(expected, string.Join(";", BinChartModel.GetConnections(results).Select(c => Describe(results, c))));
        }

        [Theory]
        [InlineData(true, "X")]
        [InlineData(false, "Y")]
        public void RemoveEmptyFilterKeepsAntibodiesWithDataOnItsSide(bool rows, string kept)
        {
            // The pair with X first has data, while the pair with Y first is NoData.
            var results = new EpitopeBinningResults(Antibodies("X", "Y"), Pairs(("X", "Y", B.Blocking), ("Y", "X", B.NoData)));

            // The filterer built with true keeps X, whose pair as first antibody has data. With
            // false it keeps Y, the second antibody of that same pair.
            var filtered = new EpitopeBinningHeatMapFilterer(rows).Filter(results, new[] { Ab("X"), Ab("Y") }, HeatMapFilterType.RemoveEmptyRowsAndColumns);

            Assert.Equal(new[] { kept }, filtered.Select(a => a.Name));
        }

        [Fact]
        public void HeatMapDragStartingLeftOfTheMapSelectsOnlyTheCellsUnderIt()
        {
            var names = new[] { "X", "Y", "Z" };
            // All nine ordered pairs of X, Y and Z are blocking and are keyed "XX", "XY" and so
            // on.
            var results = new EpitopeBinningResults(Antibodies(names), Pairs(names.SelectMany(r => names.Select(c => (r, c, B.Blocking))).ToArray()));
            var provider = new Results(results);
            // A real update module is used for the heat map; it is suspended while the model is
            // constructed and resumed afterwards.
            var updates = new HierarchicalUpdateModule("HeatMap.");
            updates.SuspendUpdates();
            // The model has no sorting, a filterer for rows (true) and one for columns (false),
            // and null as its last argument.
            var heatMap = new HeatMapModel(new HeatMapEntity(), provider, provider, updates,
                new NoSorting(), new EpitopeBinningHeatMapFilterer(true), new EpitopeBinningHeatMapFilterer(false), null);
            updates.ResumeUpdates();
            // NoUpdates makes every selection-side update call do nothing.
            var selection = new EpitopeBinningSelection(new NoUpdates(), provider, new SelectableCurves(), null, heatMap);

            // As the chart builds it for a drag from left of the map to the middle of the first
            // cell: the far edge is one past the last cell.
            selection.ClearAndSelectInHeatMap(new SelectionRectangle(-1, 0, 1, 1));

            // Of the nine keys, only "XX", the first row's first cell, is expected to be selected;
            // the negative start must not add other cells.
            Assert.Equal(new[] { "XX" }, names.SelectMany(r => names.Select(c => r + c)).Where(k => selection.IsSelected(new StringKey(k))));
        }

        [Fact]
        public void BinOutlineSquareMapsBackToItsInteraction()
        {
            // X and Z are placed in one bin, and only the pair with X first carries data.
            var results = new EpitopeBinningResults(Antibodies("X", "Z"), Pairs(("X", "Z", B.Blocking)),
                new GroupingCollection<AntibodyIdentifier>(new[] { new[] { Ab("X"), Ab("Z") } }));
            // The same axis maps position 0 to X and position 1 to Z, and serves for both rows and
            // columns.
            var axis = new TwoWayDictionary<int, AntibodyIdentifier>();
            axis.Add(0, Ab("X"));
            axis.Add(1, Ab("Z"));

            // There is one bin, so there is one outline. Min over (X, Y) tuples picks the point
            // with the smallest X, with ties broken by the smallest Y.
            var square = BinOutlineFinder.FindOutlines(results, new[] { Ab("X"), Ab("Z") }, new[] { Ab("X"), Ab("Z") }).Single().Shape.Min(p => (p.X, p.Y));

            // GetIdentifier turns that point back into the interaction at those axis positions,
            // expected here to be X first and Z second.
            Assert.Equal(new InteractionIdentifier(Ab("X"), Ab("Z")), BinOutlineFinder.GetIdentifier(square.X, square.Y, axis, axis));
        }

        // ---- helpers ----

        private static EpitopeBinningResults Bin(IEpitopeBinningParameters parameters, List<AntibodyData> antibodies, List<Interaction> interactions, out BinGroupingResults grouping)
        {
            // The order of EpitopeBinningResultMapper.UpdateResults: bin, group the bins, store the grouped bins.
            var bins = new OptimizedEpitopeBinnerMk2(parameters).Bin(antibodies, interactions);
            // BinGrouper is given a results object built with the ungrouped bins.
            grouping = new BinGrouper(parameters).GetGrouped(new EpitopeBinningResults(antibodies, interactions, bins));
            // The returned results carry the bins flattened in group order, so the bins of one
            // group sit next to each other.
            return new EpitopeBinningResults(antibodies, interactions, new GroupingCollection<AntibodyIdentifier>(grouping.SelectMany(g => g)));
        }

        private static string Describe(EpitopeBinningResults results, BinChartConnectionModel connection)
        {
            // A bin is labelled by its alphabetically first antibody, so the A,B bin reads "A".
            // Take(1) inside Join gives an empty string for a bin with no antibodies.
            string Name(int binId) => string.Join(",", results.AllAntibodyData.Where(a => a.BinId == binId).Select(a => a.Antibody.Name).OrderBy(n => n).Take(1));
            // Format: start bin, ">", stop bin, then direction and weight, for example "A>C OneWay
            // Strong".
            return $"{Name(connection.StartId)}>{Name(connection.StopId)} {connection.Direction} {connection.Weight}";
        }

        // Default limits: blocking at or below 3 RU, non-blocking at or above 13 RU, window 0 to 10 s.
        private static EpitopeBinningGroupModel Group() =>
            new EpitopeBinningGroupModel(EpitopeBinningGroupModel.CreateDefaultEntity(), null, new CurveGroupModel(new CurveGroupEntity("g", "g"), new ICurveModel[0]));

        /// <summary>
        /// Three equal points at 0, 5 and 10 s, all within the default window.
        /// </summary>
        private static XyValues Flat(double response) => new XyValues(new[] { 0f, 5f, 10f }, new[] { response, response, response });

        private static AntibodyIdentifier Ab(string name) => new AntibodyIdentifier(name);

        private static List<AntibodyData> Antibodies(params string[] names) => names.Select(n => new AntibodyData(Ab(n))).ToList();

        /// <summary>
        /// Serves one fixed results object, and returns the identifier's own Name as both the short
        /// and the full name.
        /// </summary>
        private sealed class Results : IEpitopeBinningResultsProvider, IAntibodyNameProvider
        {
            private readonly EpitopeBinningResults _results;
            public Results(EpitopeBinningResults results) => _results = results;
            public EpitopeBinningResults GetResults() => _results;
            public string GetName(AntibodyIdentifier id) => id.Name;
            public string GetFullName(AntibodyIdentifier id) => id.Name;
        }

        /// <summary>
        /// Every member does nothing, and CreateChild returns this same instance, so no update is
        /// ever registered or run.
        /// </summary>
        private sealed class NoUpdates : IUpdateModule
        {
            public void RegisterUpdateDependency(IEnumerable<Trigger> triggers, Updater updater, IEnumerable<Trigger> triggeredUpdates) { }
            public void DeregisterAllDependencies() { }
            public IUpdateModule CreateChild(string prefix) => this;
            public void Trigger(params Trigger[] updates) { }
            public void SuspendUpdates() { }
            public void ResumeUpdates() { }
            public void Dispose() { }
        }

        /// <summary>
        /// Each tuple becomes an interaction keyed by the joined names, for example ("X", "Y")
        /// becomes "XY", the key that the selection test checks.
        /// </summary>
        private static List<Interaction> Pairs(params (string First, string Second, B Blocking)[] pairs) =>
            pairs.Select(p => new Interaction(new InteractionIdentifier(Ab(p.First), Ab(p.Second)), p.Blocking, new StringKey(p.First + p.Second))).ToList();
    }
}
