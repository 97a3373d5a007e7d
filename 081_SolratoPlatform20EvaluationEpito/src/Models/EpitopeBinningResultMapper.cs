/*
 * Turns the selected curve groups into epitope binning results. Each curve becomes an interaction
 * between a first and a second antibody, every new antibody gets the next number as its short
 * name, and the binning algorithm and bin grouper produce the bin collection. The constructor
 * registers UpdateResults with the update module, so the listed input triggers can run it. A pair
 * of antibodies that repeats is moved into a numbered duplicate category and given suffixed names.
 * New results are stored in the two assignable providers only when they differ from the stored
 * ones, or when the caller turns off the equality check.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Common.Formatting;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Algorithms;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Binning;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveInjection;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Sensorgram;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.UpdateHandling;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models
{
    public class EpitopeBinningResultMapper
    {
        private readonly IUpdateModule _updater;
        private readonly IBinningAlgorithm _epitopeBinner;

        public EpitopeBinningResultMapper(GroupingModel groupingModel,
            EpitopeBinningSensorgramModel sensorgram, AssignableEpitopeBinningResultsProvider resultProvider,
            AssignableBinGroupingProvider binGroupingProvider, IEpitopeBinningNameToCurvesMapper nameToCurvesMapper,
            IUpdateModule updater, EpitopeBinningAssignableInjectionsModel assignableInjections, IBinningAlgorithm epitopeBinner,
            IBinGrouper grouper)
        {
            GroupingModel = groupingModel;
            Sensorgram = sensorgram;
            ResultProvider = resultProvider;
            NameToCurvesMapper = nameToCurvesMapper;
            BinGroupingProvider = binGroupingProvider;
            _updater = updater;
            AssignableInjections = assignableInjections;
            _epitopeBinner = epitopeBinner;
            Grouper = grouper;

            // The first list holds the triggers that lead to UpdateResults; the second matches the
            // two triggers UpdateResults raises itself.
            updater.RegisterUpdateDependency(new List<Trigger>
            {
                UpdateTriggers.EpitopeBinningInitiate, 
                UpdateTriggers.EpitopeBinningGroupingChanged, 
                UpdateTriggers.SensorgramAlignmentChanged, 
                UpdateTriggers.EpitopeBinningBinSettingsChanged,
                UpdateTriggers.EpitopeBinningCurveExcluded
            }, UpdateResults, new List<Trigger>
            {
                UpdateTriggers.EpitopeBinningResultsChanged,
                UpdateTriggers.EpitopeBinningBinGroupingChanged
            });
        }

        public void UpdateResults()
        {
            // Only groups marked as selected take part, and identical results are neither stored
            // again nor announced.
            UpdateResults(GroupingModel.CurveGroups.Where(g => g.IsSelected), checkForResultEquality: true);
        }

        public void UpdateResults(IEnumerable<CurveGroupModel> curveGroups, bool checkForResultEquality)
        {
            // Clearing comes first and UpdateMetadata comes after all the curves are added, so the
            // mapper never mixes curves from an earlier run.
            NameToCurvesMapper.ClearAntibodyMaps();
            var combined = CreateInteractionsAndAntibodiesFromCurves(curveGroups);
            NameToCurvesMapper.UpdateMetadata();
            var interactions = combined.Interactions;
            var antibodyData = combined.AntibodyData;
            var collection = _epitopeBinner.Bin(antibodyData, interactions);

            // The grouper works on a preliminary result built from the raw bin collection. Its
            // groups are then flattened into the collection that is actually stored.
            var groups = Grouper.GetGrouped(new EpitopeBinningResults(antibodyData, interactions, collection));
            collection = new GroupingCollection<AntibodyIdentifier>(groups.SelectMany(group => group));
            var results = new EpitopeBinningResults(antibodyData, interactions, collection);

            // With checkForResultEquality false, results are always stored and triggers always
            // fire, even when nothing changed.
            if (checkForResultEquality && results.Equals(ResultProvider.GetResults()))
            {
                return;
            }

            // Both providers are updated before the triggers fire, so listeners read the new
            // values.
            ResultProvider.SetResults(results);
            BinGroupingProvider.SetResults(groups);
            _updater.Trigger(UpdateTriggers.EpitopeBinningResultsChanged, UpdateTriggers.EpitopeBinningBinGroupingChanged);
        }

        private DuplicateCategory CreateInteractionsAndAntibodiesFromCurves(
            IEnumerable<CurveGroupModel> curveGroups)
        {
            var duplicateCategories = new List<DuplicateCategory>();
            var existingInteractionIds = new HashSet<InteractionIdentifier>();
            var existingAntibodies = new HashSet<AntibodyIdentifier>();
            var abNumber = 1;
            // Sorting by run, cycle and flow channel makes duplicate suffixes and antibody numbers
            // the same on every run: the earliest curve keeps the plain names, and the earliest
            // antibody gets the number "1".
            foreach (var curveModel in curveGroups.SelectMany(g => g.Curves).OrderBy(c => c.CurveOrigin.RunNumber)
                                                  .ThenBy(c => c.CurveOrigin.CycleNumber).ThenBy(c => c.CurveOrigin.FlowChannel))
            {
                // When the primary antibody is the immobilized ligand, the ligand name is used,
                // with a placeholder if that name is missing.
                var firstAntibodyId = AssignableInjections.PrimaryAntibodyInjection.IsImmobilizedLigand
                    ? new AntibodyIdentifier(curveModel.LigandModel.ImmobilizationLigandName ?? "<Missing immobilized ligand>")
                    : new AntibodyIdentifier(InjectionExtensions.GetSolution(curveModel, AssignableInjections.PrimaryAntibodyInjection.TypeAndIndexAndSubInjection)!);

                var secondAntibodyId =
                    new AntibodyIdentifier(InjectionExtensions.GetSolution(curveModel, AssignableInjections.SecondaryAntibodyInjection.TypeAndIndexAndSubInjection)!);

                // This may replace both identifiers with suffixed names before they are registered
                // and used.
                var duplicateCategoryNumber = GetDuplicateCategoryAndSetNamesAccordingly(existingInteractionIds, ref firstAntibodyId, ref secondAntibodyId);

                NameToCurvesMapper.Add(firstAntibodyId.Name, secondAntibodyId.Name, curveModel);

                // Excluded curves get NoData instead of a calculated blocking response.
                var interaction = new Interaction(new InteractionIdentifier(firstAntibodyId, secondAntibodyId),
                    curveModel.Markers.Excluded
                        ? EpitopeBinningBlockResponse.NoData
                        : Sensorgram.CalculateBlockingInfo(curveModel), curveModel.CurveKey, curveModel.Markers);

                // A return value of k means a pair with suffix k, or the plain pair when k is 1,
                // already exists in category k-1. Adding at most one category therefore always
                // makes index k valid.
                CreateNewDuplicateCategoryIfNeeded(duplicateCategories, duplicateCategoryNumber);

                var dupCategory = duplicateCategories[duplicateCategoryNumber];
                dupCategory.Add(interaction);
                existingInteractionIds.Add(interaction.InteractionIdentifier);

                // The counter is passed through both calls. Example: with no antibodies yet, A
                // gets "1" and B gets "2", and the next new antibody gets "3".
                abNumber = AddAntibodyToCategoryIfNotAlreadyPresent(existingAntibodies, abNumber, firstAntibodyId, dupCategory);
                abNumber = AddAntibodyToCategoryIfNotAlreadyPresent(existingAntibodies, abNumber, secondAntibodyId, dupCategory);
            }

            // Interactions are ordered by category: all first occurrences, then all second copies,
            // and so on.
            var interactions =
                duplicateCategories
                    .SelectMany(category => category.Interactions);

            return new DuplicateCategory(
                duplicateCategories
                    .SelectMany(category => category.AntibodyData)
                    .Distinct(),
                interactions
            );
        }

        /// <summary>
        /// Adds the antibody only the first time it is seen, giving it the current number and
        /// returning the incremented counter. Otherwise the counter comes back unchanged.
        /// </summary>
        private static int AddAntibodyToCategoryIfNotAlreadyPresent(HashSet<AntibodyIdentifier> existingAntibodies, int abNumber, AntibodyIdentifier first,
             DuplicateCategory category)
        {
            if(!existingAntibodies.Contains(first))
            {
                category.Add(new AntibodyData(first, first.Name, (abNumber++).ToString(CultureInfo.InvariantCulture)));
                existingAntibodies.Add(first);
            }

            return abNumber;
        }

        private static void CreateNewDuplicateCategoryIfNeeded(List<DuplicateCategory> categories, int numbering)
        {
            if (categories.Count <= numbering)
            {
                categories.Add(new DuplicateCategory());
            }
        }

        /// <summary>
        /// If an interaction is duplicated, it is given a unique name 
        /// </summary>
        /// <returns>the number of how many duplicates a given interaction has, 0 if no duplicates. </returns>
        private static int GetDuplicateCategoryAndSetNamesAccordingly(HashSet<InteractionIdentifier> ids, ref AntibodyIdentifier first, ref AntibodyIdentifier second)
        {
            // Example: if (A, B) exists, the loop tries (A (2), B (2)); if that also exists, it
            // tries (A (3), B (3)) and returns 2. Suffixes are built from the original names, so
            // they never stack into "A (2) (3)".
            var firstOriginal = first;
            var secondOriginal = second;
            var duplicateNumber = 1;
            while (ids.Contains(new InteractionIdentifier(first, second)))
            {
                duplicateNumber++;
                first = new AntibodyIdentifier(Formatter.Invariant($"{firstOriginal.Name} ({duplicateNumber})"));
                second = new AntibodyIdentifier(Formatter.Invariant($"{secondOriginal.Name} ({duplicateNumber})"));
            }

            return duplicateNumber - 1;
        }

        public GroupingModel GroupingModel { get; }
        public EpitopeBinningSensorgramModel Sensorgram { get; }
        public AssignableEpitopeBinningResultsProvider ResultProvider { get; }
        public AssignableBinGroupingProvider BinGroupingProvider { get; }
        public IEpitopeBinningNameToCurvesMapper NameToCurvesMapper { get; }
        public EpitopeBinningAssignableInjectionsModel AssignableInjections { get;  }
        public IBinGrouper Grouper { get; }
        public IUpdateModule Updater { get;  }

        /// <summary>
        /// Holds the interactions and antibodies of one duplicate level; index 0 holds first
        /// occurrences. The same type also carries the combined result that
        /// CreateInteractionsAndAntibodiesFromCurves returns.
        /// </summary>
        private class DuplicateCategory
        {
            public List<Interaction> Interactions { get; } = new List<Interaction>();
            public List<AntibodyData> AntibodyData { get; } = new List<AntibodyData>();

            public DuplicateCategory() { }

            public DuplicateCategory(IEnumerable<AntibodyData> antibodyData, IEnumerable<Interaction> interactions)
            {
                Interactions.AddRange(interactions);
                AntibodyData.AddRange(antibodyData);
            }

            public void Add(Interaction interaction)
            {
                Interactions.Add(interaction);
            }

            public void Add(AntibodyData antibodyData)
            {
                AntibodyData.Add(antibodyData);
            }
        }
    }
}
