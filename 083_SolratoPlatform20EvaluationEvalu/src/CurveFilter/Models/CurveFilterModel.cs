/*
 * Keeps the included curves of an evaluation as cached curve models, splits the stored filter
 * section entities into general and injection section models, and yields the curves that pass
 * every blocking section, sorted by cycle, channel, flow cell and sensorgram type. The constructor
 * and each external-change update follow one order: reload curves, rebuild section models from
 * Entity, then decide flow-cell hiding and recompute injection item relevance. Entity holds the
 * lasting state and section models are rebuilt from it, so adding or removing a section must
 * change both. CreateDefaultEntity builds a fresh entity laid out per run and per injection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.FilterSections;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models
{
    public class CurveFilterModel : ICurveFilterModel
    {
        #region Private members

        /// <summary>
        /// Supplies the included curves, the solvent-corrected flag, the runs and the user-defined
        /// variable keys per injection; it is also handed to each cycle section model.
        /// </summary>
        private readonly ICurveFilterDataProvider _curveFilterData;
        /// <summary>
        /// Yields the joined injection list walked when user-defined variable sections are synced
        /// after variable edits.
        /// </summary>
        private readonly IInjectionAssignmentsProvider _injectionAssignmentsProvider;
        /// <summary>
        /// Passed into every new CurveModel built from curve data.
        /// </summary>
        private readonly MarkerModel _markerModel;

        /// <summary>
        /// Section models for entities not flagged as injection sections; a new list is assigned on
        /// each UpdateFilters.
        /// </summary>
        private List<CurveFilterSectionModel> _curveFilterSections;
        /// <summary>
        /// Section models for entities flagged as injection sections; replaced on each
        /// UpdateFilters, and edited in place when user-defined variable sections are added or
        /// removed.
        /// </summary>
        private List<CurveFilterSectionModel> _injectionCurveFilterSections;
        /// <summary>
        /// Cached result of FilteredCurves; null means it must be recomputed, and FilterChanged
        /// resets it to null.
        /// </summary>
        private IEnumerable<ICurveModel> _filteredCurves;
        /// <summary>
        /// Maps each curve key to its model within the current load; cleared before every reload,
        /// so models are reused only among duplicate keys of one load and CurveFor finds only
        /// curves currently included.
        /// </summary>
        private readonly Dictionary<IKey, ICurveModel> _curveKeyToCurveModelMap = new Dictionary<IKey, ICurveModel>();

        #endregion

        #region Constructors

        /// <summary>
        /// Order matters: Entity must be set before UpdateFilters reads its sections, and curves
        /// must be loaded first because every section model is built against Curves.
        /// </summary>
        public CurveFilterModel(ICurveFilterDataProvider curveFilterData, IInjectionAssignmentsProvider injectionAssignmentsProvider, MarkerModel markerModel, CurveFilterEntity entity)
        {
            _curveFilterData = curveFilterData;
            _injectionAssignmentsProvider = injectionAssignmentsProvider;
            _markerModel = markerModel;
            Entity = entity;
            UpdateCurvesFromEvaluationData();
            UpdateFilters();
        }

        #endregion

        #region Properties

        /// <summary>
        /// A new list is assigned on each reload rather than the old one being edited, so read-only
        /// views taken earlier keep showing the old curves.
        /// </summary>
        private List<ICurveModel> Curves { get; set; }

        /// <summary>
        /// Setting this does not rebuild the section models; they follow the new entity only after
        /// the next update that calls UpdateFilters.
        /// </summary>
        public CurveFilterEntity Entity { get; set; }

        public ReadOnlyCollection<CurveFilterSectionModel> CurveFilterSections
        {
            // The wrapper stays bound to the list current when it was taken; after UpdateFilters
            // assigns a new list, an earlier wrapper still shows the old sections.
            get { return _curveFilterSections.AsReadOnly(); }
        }

        public ReadOnlyCollection<CurveFilterSectionModel> InjectionCurveFilterSections
        {
            get { return _injectionCurveFilterSections.AsReadOnly(); }
        }

        /// <summary>
        /// Takes a new value on every FilterChanged call, which includes each curve reload.
        /// </summary>
        public Guid FilterChangedId { get; private set; }

        public ReadOnlyCollection<CurveFilterSectionModel> AllCurveFilterSections
        {
            get
            {
                // A new list is built on every get, general sections first and injection sections
                // after; this order decides which section GetCurveFilterSectionModelPrivate meets
                // first.
                var list = new List<CurveFilterSectionModel>();
                list.AddRange(_curveFilterSections);
                list.AddRange(_injectionCurveFilterSections);

                return list.AsReadOnly();
            }
        }

        /// <summary>
        /// Counts all included curves, not the filtered ones.
        /// </summary>
        public int AllCurvesCount
        {
            get { return Curves.Count; }
        }

        public ReadOnlyCollection<ICurveModel> AllCurves
        {
            get { return Curves.AsReadOnly(); }
        }

        public IEnumerable<ICurveModel> FilteredCurves
        {
            // Computed on the first read after FilterChanged and reused until FilterChanged clears
            // it; the filtering runs at that first read, while the deferred OrderBy sort is redone
            // each time the cached sequence is enumerated.
            get { return _filteredCurves ?? (_filteredCurves = GetFilteredCurves(AllCurveFilterSections, Curves)); }
            // Lets derived classes place a result directly; the next FilterChanged discards it.
            protected set { _filteredCurves = value; }
        }

        /// <summary>
        /// Sections that block no curves are skipped; the rest are applied one after another
        /// starting from curveModels, each pass materialized with ToList. Example: with S1 and S2
        /// blocking and S3 not, S2 filters the output of S1 and S3 is never asked. With no blocking
        /// section the result is curveModels in sorted order, the list itself left unchanged. The
        /// sort is stable, so curves equal on all four keys keep their filtered order.
        /// </summary>
        private static IOrderedEnumerable<ICurveModel> GetFilteredCurves(
            ReadOnlyCollection<CurveFilterSectionModel> curveFilterSectionModels, List<ICurveModel> curveModels)
        {
            return curveFilterSectionModels
                .Where(f => f.IsBlockingAnyCurves)
                .Aggregate(curveModels, (c, f) => f.FilterCurves(c).ToList())
                .OrderBy(c => c.CurveOrigin.CycleNumber)
                .ThenBy(c => c.CurveOrigin.FlowChannel)
                .ThenBy(c => c.CurveOrigin.FlowCell)
                .ThenBy(c => c.CurveOrigin.SensorgramType);
        }

        #endregion

        /// <summary>
        /// Each call yields a new Guid, so a caller that stored the previous FilterChangedId can
        /// compare it to learn that the filter result has to be read again.
        /// </summary>
        public void FilterChanged()
        {
            _filteredCurves = null;
            FilterChangedId = Guid.NewGuid();
        }

        public static CurveFilterEntity CreateDefaultEntity(
            ICurveFilterDataProvider curveFilterData,
            IInjectionAssignmentsProvider injectionAssignmentsProvider,
            IEnumerable<CurveFilterSectionItemKeyEntity> analysisStepPurposePreselectedFilterSectionItemKeys,
            IEnumerable<CurveFilterSectionItemKeyEntity> controlTypePreselectFilterSectionItemKeys)
        {
            // Only curveFilterData is checked here; it is read for the solvent-corrected flag, the
            // runs and the variable keys per injection.
            if (curveFilterData == null) throw new ArgumentNullException("curveFilterData");

            // The order in which sections are added here becomes the order of
            // Entity.FilterSectionEntities and so of the lists built in UpdateFilters.
            var entity = new CurveFilterEntity();

            entity.FilterSectionEntities.Add(AnalysisStepPurposeFilterSectionModel.CreateDefaultEntity(analysisStepPurposePreselectedFilterSectionItemKeys));
            entity.FilterSectionEntities.Add(AnalysisStepNameFilterSectionModel.CreateDefaultEntity());
            entity.FilterSectionEntities.Add(TemperatureFilterSectionModel.CreateDefaultEntity());
            // Preselects exactly one curve type: Corr when the provider reports solvent-corrected
            // curves, otherwise RefSub.
            var sensorgramTypeEntities =
                (curveFilterData.HasSolventCorrectedCurves
                    ? new[] {SensorgramTypeDal.Corr}
                    : new[] {SensorgramTypeDal.RefSub}).Select(
                    n => new CurveFilterSectionItemEnumKeyEntity(n));
            entity.FilterSectionEntities.Add(CurveTypeFilterSectionModel.CreateDefaultEntity(sensorgramTypeEntities));
            entity.FilterSectionEntities.Add(FlowCellFilterSectionModel.CreateDefaultEntity());
            entity.FilterSectionEntities.Add(RunFilterSectionModel.CreateDefaultEntity());
            entity.FilterSectionEntities.Add(ChannelFilterSectionModel.CreateDefaultEntity());
            // One cycle section per run, in the order the provider lists runs; with no runs none
            // is added.
            entity.FilterSectionEntities.AddRange(CreateCycleFilterSectionPerRun(curveFilterData.Runs));
            entity.FilterSectionEntities.Add(ImmobilizedLigandFilterSectionModel.CreateDefaultEntity());
            // Injection-dependent sections come last, as one block per joined injection.
            entity.FilterSectionEntities.AddRange(CreateInjectionDependentFilterSections(
                        curveFilterData,
                        injectionAssignmentsProvider,
                        controlTypePreselectFilterSectionItemKeys));

            return entity;
        }

        private static IEnumerable<CurveFilterSectionEntity> CreateCycleFilterSectionPerRun(IEnumerable<Guid> runs)
        {
            // ToList runs the factory once per run now instead of on each enumeration of the
            // result.
            return runs.Select(CycleFilterSectionModel.CreateDefaultEntity).ToList();
        }

        private static IEnumerable<CurveFilterSectionEntity> CreateInjectionDependentFilterSections(
            ICurveFilterDataProvider curveFilterData, IInjectionAssignmentsProvider injectionAssignmentsProvider,
            IEnumerable<CurveFilterSectionItemKeyEntity> controlTypePreselectFilterSectionItemKeys)
        {
            // Materialized once because the same keys go to three control-type sections for every
            // injection; the list also serves as the IReadOnlyCollection the helper takes.
            var controlTypePreselectFilterSectionItemNameList = controlTypePreselectFilterSectionItemKeys.ToList();

            var filterSections = new List<CurveFilterSectionEntity>();
            // Each joined injection is reduced to a type and index before its sections are made.
            foreach (InjectionTypeAndIndexAndSubInjectionModel injectionTypeAndIndexAndSubInjection in injectionAssignmentsProvider.AllInjectionsJoined)
            {
                var injectionTypeAndIndex = injectionTypeAndIndexAndSubInjection.ToTypeAndIndexIgnoreNamedSubInjection();
                AddInjectionDependentFilterSections(
                    curveFilterData, controlTypePreselectFilterSectionItemNameList, filterSections, injectionTypeAndIndex);
            }

            return filterSections;
        }

        private static void AddInjectionDependentFilterSections(ICurveFilterDataProvider curveFilterData,
                                                                IReadOnlyCollection<CurveFilterSectionItemKeyEntity>
                                                                    controlTypePreselectFilterSectionItemNameList,
                                                                List<CurveFilterSectionEntity> filterSections,
                                                                InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            // Appends the same 23 fixed sections for each injection, then one per user-defined
            // variable of it. Example: two injections, the first with three variables and the
            // second with none, give 26 plus 23, so 49 sections. Each type added here needs a case
            // in the factory UpdateFilters routes its entity to, or the rebuild throws
            // ArgumentOutOfRangeException.
            filterSections.Add(SolutionAFilterSectionModel.CreateDefaultEntity(injectionTypeAndIndex));
            filterSections.Add(SolutionFilterSectionModel.CreateDefaultEntity(injectionTypeAndIndex));
            filterSections.Add(ControlTypeFilterSectionModel.CreateDefaultEntity(injectionTypeAndIndex,
                                                                                 controlTypePreselectFilterSectionItemNameList));
            filterSections.Add(ControlTypeAFilterSectionModel.CreateDefaultEntity(injectionTypeAndIndex,
                                                                                  controlTypePreselectFilterSectionItemNameList));
            filterSections.Add(AbaFlankingSolutionFilterSectionModel.CreateDefaultEntity(injectionTypeAndIndex));
            filterSections.Add(ConcentrationAFilterSectionModel.CreateDefaultEntity(injectionTypeAndIndex));
            filterSections.Add(ContactTimeAFilterSectionModel.CreateDefaultEntity(injectionTypeAndIndex));
            filterSections.Add(MolecularWeightAFilterSectionModel.CreateDefaultEntity(injectionTypeAndIndex));
            filterSections.Add(ControlTypeBFilterSectionModel.CreateDefaultEntity(injectionTypeAndIndex,
                                                                                  controlTypePreselectFilterSectionItemNameList));
            filterSections.Add(SolutionBFilterSectionModel.CreateDefaultEntity(injectionTypeAndIndex));
            filterSections.Add(ConcentrationBFilterSectionModel.CreateDefaultEntity(injectionTypeAndIndex));
            filterSections.Add(ContactTimeBFilterSectionModel.CreateDefaultEntity(injectionTypeAndIndex));
            filterSections.Add(MolecularWeightBFilterSectionModel.CreateDefaultEntity(injectionTypeAndIndex));
            filterSections.Add(ConcentrationFilterSectionModel.CreateDefaultEntity(injectionTypeAndIndex));
            filterSections.Add(ContactTimeFilterSectionModel.CreateDefaultEntity(injectionTypeAndIndex));
            filterSections.Add(AbaPreAnalyteContactTimeFilterSectionModel.CreateDefaultEntity(injectionTypeAndIndex));
            filterSections.Add(FlowRateFilterSectionModel.CreateDefaultEntity(injectionTypeAndIndex));
            filterSections.Add(MolecularWeightFilterSectionModel.CreateDefaultEntity(injectionTypeAndIndex));
            filterSections.Add(DissociationTimeFilterSectionModel.CreateDefaultEntity(injectionTypeAndIndex));
            filterSections.Add(LigandFilterSectionModel.CreateDefaultEntity(injectionTypeAndIndex));
            filterSections.Add(MixSolutionSectionModel.CreateDefaultEntity(injectionTypeAndIndex));
            filterSections.Add(MixFractionSectionModel.CreateDefaultEntity(injectionTypeAndIndex));
            filterSections.Add(DilutionSectionModel.CreateDefaultEntity(injectionTypeAndIndex));
            filterSections.AddRange(CreateUserDefinedVariablesFilterSections(curveFilterData, injectionTypeAndIndex));
        }

        /// <summary>
        /// One section per variable key the provider reports for this injection, with that key's
        /// IsNumericalValue flag passed to the factory; with no variables the result is empty.
        /// </summary>
        private static IEnumerable<CurveFilterSectionEntity> CreateUserDefinedVariablesFilterSections(ICurveFilterDataProvider curveFilterData,
                                                                                                      InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            var filterSections = new List<CurveFilterSectionEntity>();
            foreach (var keyAndType in curveFilterData.UserDefinedVariableKeysAndTypesOfInjectionTypeAndIndex(injectionTypeAndIndex))
            {
                CurveFilterSectionEntity sectionEntity = UserDefinedVariableFilterSectionModel.CreateDefaultEntity(
                    injectionTypeAndIndex, keyAndType.Key, keyAndType.IsNumericalValue);
                filterSections.Add(sectionEntity);
            }

            return filterSections;
        }

        /// <summary>
        /// The variable sync runs first so that the refresh below rebuilds models from an entity
        /// that already holds the added and lacks the removed variable sections.
        /// </summary>
        public void UpdateAfterVariableEdits()
        {
            UpdateForAddedOrRemovedUserDefinedVariables();
            UpdateForExternalChanges();
        }

        /// <summary>
        /// Report point edits need only the full refresh of curves and section models.
        /// </summary>
        public void UpdateAfterReportPointDefinitionEdits()
        {
            UpdateForExternalChanges();
        }

        /// <summary>
        /// When the curve type or channel include setting changed, the stored items of the
        /// curve-type and flow-cell sections are emptied before the refresh, so those two sections
        /// are rebuilt from no stored items.
        /// </summary>
        public void UpdateAfterEvaluationRunPropertiesChanged(bool isCurveTypeOrChannelIncludeChanged)
        {
            if (isCurveTypeOrChannelIncludeChanged)
            {
                ResetCurveTypeFilterSection();
                ResetFlowCellFilterSection();
            }

            UpdateForExternalChanges();
        }

        /// <summary>
        /// Added solvent-corrected curves need the same full refresh; the preselected curve type
        /// set in CreateDefaultEntity is not revisited here.
        /// </summary>
        public void UpdateForSolventCorrectionCurvesAdded()
        {
            UpdateForExternalChanges();
        }

        /// <summary>
        /// Reloads curves, lets the current section models update their items against them, then
        /// rebuilds every section model from Entity; the reload calls FilterChanged, so
        /// FilteredCurves is recomputed on its next read.
        /// </summary>
        private void UpdateForExternalChanges()
        {
            UpdateCurvesFromEvaluationData();
            UpdateFilterSectionsToReflectCurveDataEdits();
            UpdateFilters();
        }

        private void UpdateFilterSectionsToReflectCurveDataEdits()
        {
            // These are the models from before the rebuild; UpdateFilters replaces them right
            // after this step.
            foreach (var filterSectionModel in CurveFilterSections)
            {
                filterSectionModel.UpdateFilterSectionItems(Curves);
            }
            foreach (var filterSectionModel in InjectionCurveFilterSections)
            {
                filterSectionModel.UpdateFilterSectionItems(Curves);
            }
        }

        private void UpdateFilters()
        {
            // Each entity goes to exactly one of two factories by its injection flag; a type that
            // factory does not handle throws ArgumentOutOfRangeException.
            _curveFilterSections = Entity.FilterSectionEntities.Where(e => !e.IsInjectionCurveFilterSectionEntity).Select(entity => CreateCurveFilterSection(entity, Curves)).ToList();
            _injectionCurveFilterSections = Entity.FilterSectionEntities.Where(e => e.IsInjectionCurveFilterSectionEntity).Select(entity => CreateInjectionFilterSection(entity, Curves)).ToList();
            // Both steps act on the models just built: hiding is decided against the new sections,
            // and relevance needs the general section list already in place.
            HideFlowCellSectionWhenCurveTypeSectionIsAvailableAndSufficient();
            UpdateInjectionFilterSectionItemsRelevance();
        }

        private void UpdateCurvesFromEvaluationData()
        {
            // Cleared first so keys of curves no longer included stop resolving in CurveFor and
            // every included curve gets a new model.
            ClearCurveModelCache();
            // ToList forces the lazy find-or-create now, filling the map before anything reads it.
            Curves = FindOrCreateCurveModels(_curveFilterData.IncludedCurves).ToList();
            // New curve models make any cached filter result stale.
            FilterChanged();
        }

        private void ClearCurveModelCache()
        {
            _curveKeyToCurveModelMap.Clear();
        }

        private void HideFlowCellSectionWhenCurveTypeSectionIsAvailableAndSufficient()
        {
            // Either section may be missing, in which case nothing is changed.
            var curveTypeSectionModel = _curveFilterSections.FirstOrDefault(fs => fs.CurveFilterSectionType == CurveFilterSectionType.CurveTypeFilterSection);
            var flowCellSectionModel = _curveFilterSections.FirstOrDefault(fs => fs.CurveFilterSectionType == CurveFilterSectionType.FlowCellFilterSection);

            // Example: a flow-cell section with 2 items and a curve-type section with 3 gives a
            // flow-cell section hidden exactly when the curve-type section is available for
            // filtering. With 4 flow-cell items nothing is set and the new model keeps its own
            // IsHidden value.
            if (curveTypeSectionModel != null && 
                flowCellSectionModel != null && 
                flowCellSectionModel.FilterSectionItems.Count <= curveTypeSectionModel.FilterSectionItems.Count)
            {
                flowCellSectionModel.IsHidden = curveTypeSectionModel.IsAvailableForFiltering;
            }
        }

        private void ResetCurveTypeFilterSection()
        {
            // First throws InvalidOperationException when the entity has no curve-type section.
            // The entity's items are cleared, not the model's, because UpdateFilters rebuilds the
            // model from the entity.
            Entity.FilterSectionEntities.First(fs => fs.CurveFilterSectionType == CurveFilterSectionType.CurveTypeFilterSection).FilterSectionItems.Clear();
        }

        private void ResetFlowCellFilterSection()
        {
            // Same as for the curve-type section, and it also throws when the flow-cell section is
            // absent.
            Entity.FilterSectionEntities.First(fs => fs.CurveFilterSectionType == CurveFilterSectionType.FlowCellFilterSection).FilterSectionItems.Clear();
        }

        /// <summary>
        /// For each joined injection, sections are added for variable keys that have none, then
        /// sections are removed whose key the provider no longer reports.
        /// </summary>
        private void UpdateForAddedOrRemovedUserDefinedVariables()
        {
            foreach (var injectionTypeAndIndexAndSubInjection in _injectionAssignmentsProvider.AllInjectionsJoined)
            {
                var injectionTypeAndIndex = injectionTypeAndIndexAndSubInjection.ToTypeAndIndexIgnoreNamedSubInjection();
                var userDefinedVariableKeysAndTypes = _curveFilterData.UserDefinedVariableKeysAndTypesOfInjectionTypeAndIndex(injectionTypeAndIndex);
                var userDefinedVariableKeysWithoutFilterSection = UserDefinedVariableKeysWithoutFilterSection(
                    userDefinedVariableKeysAndTypes, injectionTypeAndIndex).ToList();
                AddUserDefinedVariableFilterSections(userDefinedVariableKeysWithoutFilterSection, injectionTypeAndIndex);

                // Snapshot of the lazy query over the live injection list, taken before any
                // section is removed from that list.
                var userDefinedVariableFilterSections = GetUserDefinedVariableFilterSectionModels(injectionTypeAndIndex).ToList();
                var userDefinedVariableFilterSectionsToRemove = GetUserDefinedVariableFilterSectionsToRemove(userDefinedVariableFilterSections, injectionTypeAndIndex).ToList();
                RemoveUserDefinedVariableFilterSections(userDefinedVariableFilterSectionsToRemove);
            }
        }

        /// <summary>
        /// Each reported key is checked against the sections in the injection list as it is at that
        /// moment, queried afresh per key.
        /// </summary>
        private IEnumerable<UserDefinedVariableKeyAndType> UserDefinedVariableKeysWithoutFilterSection(
            IEnumerable<UserDefinedVariableKeyAndType> userDefinedVariableKeysAndTypes, InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            var userDefinedVariableKeysWithoutFilterSection = new List<UserDefinedVariableKeyAndType>();
            foreach (var userDefinedVariableKeyAndType in userDefinedVariableKeysAndTypes)
            {
                // This match uses both the variable key and the injection type and index.
                if (!GetUserDefinedVariableFilterSectionModels(injectionTypeAndIndex).Any(f => f.UserDefinedVariableKey.Equals(userDefinedVariableKeyAndType.Key)))
                {
                    userDefinedVariableKeysWithoutFilterSection.Add(userDefinedVariableKeyAndType);
                }
            }

            return userDefinedVariableKeysWithoutFilterSection;
        }

        /// <summary>
        /// The entity goes into Entity so the section survives the model rebuild in UpdateFilters;
        /// the model goes into the live injection list so the removal pass for this injection sees
        /// it and keeps it.
        /// </summary>
        private void AddUserDefinedVariableFilterSections(IEnumerable<UserDefinedVariableKeyAndType> userDefinedVariableKeysAndTypes, InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            foreach (var keyAndType in userDefinedVariableKeysAndTypes)
            {
                var userDefinedVariableFilterSectionEntity = UserDefinedVariableFilterSectionModel.CreateDefaultEntity(injectionTypeAndIndex, keyAndType.Key, keyAndType.IsNumericalValue);
                var userDefinedVariableFilterSectionModel = new UserDefinedVariableFilterSectionModel(userDefinedVariableFilterSectionEntity, Curves);
                // Items are filled against the current Curves at once, before the full refresh
                // that follows.
                userDefinedVariableFilterSectionModel.UpdateFilterSectionItems(Curves);
                Entity.FilterSectionEntities.Add(userDefinedVariableFilterSectionEntity);
                _injectionCurveFilterSections.Add(userDefinedVariableFilterSectionModel);
            }
        }

        /// <summary>
        /// Lazy: each enumeration reads the injection list as it stands then, keeping only
        /// user-defined variable sections of this exact injection.
        /// </summary>
        private IEnumerable<UserDefinedVariableFilterSectionModel> GetUserDefinedVariableFilterSectionModels(InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            return InjectionCurveFilterSections.Where(f => f is UserDefinedVariableFilterSectionModel)
                .Cast<UserDefinedVariableFilterSectionModel>()
                .Where(f => f.InjectionTypeAndIndex.Equals(injectionTypeAndIndex));
        }

        /// <summary>
        /// Asks the provider again for every section and returns those whose key is not among the
        /// current keys. Example: provider keys k1 and k2 with sections for k1 and k3 returns only
        /// the k3 section.
        /// </summary>
        private IEnumerable<UserDefinedVariableFilterSectionModel> GetUserDefinedVariableFilterSectionsToRemove(IEnumerable<UserDefinedVariableFilterSectionModel> userDefinedVariableFilterSections, InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            var userDefinedVariableFilterSectionsToRemove = new List<UserDefinedVariableFilterSectionModel>();
            foreach (var userDefinedVariableFilterSection in userDefinedVariableFilterSections)
            {
                if (!_curveFilterData.UserDefinedVariableKeysAndTypesOfInjectionTypeAndIndex(injectionTypeAndIndex).Select(keyAndType => keyAndType.Key).Contains(userDefinedVariableFilterSection.UserDefinedVariableKey))
                {
                    userDefinedVariableFilterSectionsToRemove.Add(userDefinedVariableFilterSection);
                }
            }

            return userDefinedVariableFilterSectionsToRemove;
        }

        private void RemoveUserDefinedVariableFilterSections(IEnumerable<UserDefinedVariableFilterSectionModel> filterSectionsToRemove)
        {
            foreach (var filterSection in filterSectionsToRemove)
            {
                // Both the model and its entity are removed; leaving the entity would bring the
                // section back at the next UpdateFilters.
                _injectionCurveFilterSections.Remove(filterSection);
                Entity.FilterSectionEntities.Remove(filterSection.Entity);
            }
        }

        /// <summary>
        /// Relevance is judged against the curves passed by the blocking general sections only, so
        /// injection sections do not narrow each other; the list is computed fresh here rather than
        /// taken from FilteredCurves.
        /// </summary>
        public void UpdateInjectionFilterSectionItemsRelevance()
        {
            var curves = GetFilteredCurves(_curveFilterSections.AsReadOnly(), Curves).ToList();

            foreach (var curveFilterSectionModel in InjectionCurveFilterSections)
            {
                curveFilterSectionModel.UpdateFilterSectionItemsRelevanceForCurves(curves);
            }
        }

        public CurveFilterSectionModel GetCurveFilterSectionModel(CurveFilterSectionType curveFilterSectionType)
        {
            // Null injection and key are passed; general sections are matched on their type alone.
            return GetCurveFilterSectionModelPrivate(curveFilterSectionType, null, null);
        }

        public CurveFilterSectionModel GetInjectionCurveFilterSectionModel(CurveFilterSectionType curveFilterSectionType, InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            return GetCurveFilterSectionModelPrivate(curveFilterSectionType, injectionTypeAndIndex, null);
        }

        public CurveFilterSectionModel GetUserDefinedVariableInjectionCurveFilterSectionModel(InjectionTypeAndIndexModel injectionTypeAndIndex, string userDefinedVariableKey)
        {
            return GetCurveFilterSectionModelPrivate(CurveFilterSectionType.UserDefinedVariableFilterSection, injectionTypeAndIndex, userDefinedVariableKey);
        }

        /// <summary>
        /// Walks general sections, then injection sections, returning the first match or null. An
        /// injection section model is judged only by IsEqualInjectionIndexAndType and, for the
        /// user-defined variable type, by its key; it never reaches the plain type check below.
        /// Where several sections share a type, as with one cycle section per run, only the first
        /// is reachable here.
        /// </summary>
        private CurveFilterSectionModel GetCurveFilterSectionModelPrivate(CurveFilterSectionType curveFilterSectionType, InjectionTypeAndIndexModel injectionTypeAndIndex, string userDefinedVariableKey)
        {
            foreach (var curveFilterSectionModel in AllCurveFilterSections)
            {
                var injectionCurveFilterSectionModel = curveFilterSectionModel as InjectionCurveFilterSectionModel;
                if (injectionCurveFilterSectionModel != null)
                {
                    if (!injectionCurveFilterSectionModel.IsEqualInjectionIndexAndType(injectionTypeAndIndex, curveFilterSectionType))
                    {
                        continue;
                    }

                    if (curveFilterSectionType.Equals(CurveFilterSectionType.UserDefinedVariableFilterSection))
                    {
                        // The cast relies on CreateInjectionFilterSection and
                        // AddUserDefinedVariableFilterSections building only
                        // UserDefinedVariableFilterSectionModel for this type.
                        var userDefinedVariableFilterSectionModel = (UserDefinedVariableFilterSectionModel)injectionCurveFilterSectionModel;
                        if (!userDefinedVariableFilterSectionModel.UserDefinedVariableKey.Equals(userDefinedVariableKey))
                        {
                            continue;
                        }

                        return injectionCurveFilterSectionModel;
                    }
                    
                    return injectionCurveFilterSectionModel;

                }

                if (curveFilterSectionModel.CurveFilterSectionType == curveFilterSectionType)
                {
                    return curveFilterSectionModel;
                }
            }

            return null;
        }

        /// <summary>
        /// The cycle section alone takes the data provider instead of the curve list, which is why
        /// this factory is an instance method.
        /// </summary>
        private CurveFilterSectionModel CreateCurveFilterSection(CurveFilterSectionEntity entity, List<ICurveModel> curveModels)
        {
            switch (entity.CurveFilterSectionType)
            {
                case CurveFilterSectionType.RunFilterSection:
                    return new RunFilterSectionModel(entity, curveModels);
                case CurveFilterSectionType.ChannelFilterSection:
                    return new ChannelFilterSectionModel(entity, curveModels);
                case CurveFilterSectionType.CycleFilterSection:
                    return new CycleFilterSectionModel(entity, _curveFilterData);
                case CurveFilterSectionType.AnalysisStepPurposeFilterSection:
                    return new AnalysisStepPurposeFilterSectionModel(entity, curveModels);
                case CurveFilterSectionType.AnalysisStepNameFilterSection:
                    return new AnalysisStepNameFilterSectionModel(entity, curveModels);
                case CurveFilterSectionType.CurveTypeFilterSection:
                    return new CurveTypeFilterSectionModel(entity, curveModels);
                case CurveFilterSectionType.FlowCellFilterSection:
                    return new FlowCellFilterSectionModel(entity, curveModels);
                case CurveFilterSectionType.TemperatureFilterSection:
                    return new TemperatureFilterSectionModel(entity, curveModels);
                case CurveFilterSectionType.ImmobilizedLigandFilterSection:
                    return new ImmobilizedLigandFilterSectionModel(entity, curveModels);
                default:
                    throw new ArgumentOutOfRangeException("entity");
            }
        }

        /// <summary>
        /// Every model here needs only the entity and the curves, so this factory is static.
        /// </summary>
        private static CurveFilterSectionModel CreateInjectionFilterSection(CurveFilterSectionEntity entity, List<ICurveModel> curveModels)
        {
            switch (entity.CurveFilterSectionType)
            {
                case CurveFilterSectionType.ControlTypeFilterSection:
                    return new ControlTypeFilterSectionModel(entity, curveModels);
                case CurveFilterSectionType.SolutionFilterSection:
                    return new SolutionFilterSectionModel(entity, curveModels);
                case CurveFilterSectionType.ConcentrationFilterSection:
                    return new ConcentrationFilterSectionModel(entity, curveModels);
                case CurveFilterSectionType.ContactTimeFilterSection:
                    return new ContactTimeFilterSectionModel(entity, curveModels);
                case CurveFilterSectionType.DissociationTimeFilterSection:
                    return new DissociationTimeFilterSectionModel(entity, curveModels);
                case CurveFilterSectionType.FlowRateFilterSection:
                    return new FlowRateFilterSectionModel(entity, curveModels);
                case CurveFilterSectionType.MolecularWeightFilterSection:
                    return new MolecularWeightFilterSectionModel(entity, curveModels);
                case CurveFilterSectionType.LigandFilterSection:
                    return new LigandFilterSectionModel(entity, curveModels);
                case CurveFilterSectionType.AbaFlankingSolutionFilterSection:
                    return new AbaFlankingSolutionFilterSectionModel(entity, curveModels);
                case CurveFilterSectionType.AbaPreAnalyteContactTimeFilterSection:
                    return new AbaPreAnalyteContactTimeFilterSectionModel(entity, curveModels);
                case CurveFilterSectionType.UserDefinedVariableFilterSection:
                    return new UserDefinedVariableFilterSectionModel(entity, curveModels);
                case CurveFilterSectionType.MixSolutionFilterSection:
                    return new MixSolutionSectionModel(entity, curveModels);
                case CurveFilterSectionType.MixFractionFilterSection:
                    return new MixFractionSectionModel(entity, curveModels);
                case CurveFilterSectionType.DilutionFilterSection:
                    return new DilutionSectionModel(entity, curveModels);
                case CurveFilterSectionType.SolutionAFilterSection:
                    return new SolutionAFilterSectionModel(entity, curveModels);
                case CurveFilterSectionType.ConcentrationAFilterSection:
                    return new ConcentrationAFilterSectionModel(entity, curveModels);
                case CurveFilterSectionType.MolecularWeightAFilterSection:
                    return new MolecularWeightAFilterSectionModel(entity, curveModels);
                case CurveFilterSectionType.ContactTimeAFilterSection:
                    return new ContactTimeAFilterSectionModel(entity, curveModels);
                case CurveFilterSectionType.ControlTypeAFilterSection:
                    return new ControlTypeAFilterSectionModel(entity, curveModels);
                case CurveFilterSectionType.ControlTypeBFilterSection:
                    return new ControlTypeBFilterSectionModel(entity, curveModels);
                case CurveFilterSectionType.ContactTimeBFilterSection:
                    return new ContactTimeBFilterSectionModel(entity, curveModels);
                case CurveFilterSectionType.SolutionBFilterSection:
                    return new SolutionBFilterSectionModel(entity, curveModels);
                case CurveFilterSectionType.ConcentrationBFilterSection:
                    return new ConcentrationBFilterSectionModel(entity, curveModels);
                case CurveFilterSectionType.MolecularWeightBFilterSection:
                    return new MolecularWeightBFilterSectionModel(entity, curveModels);
                default:
                    throw new ArgumentOutOfRangeException("entity");
            }
        }

        public IEnumerable<ICurveModel> CurvesFor(IEnumerable<IKey> curveKeys)
        {
            // Lazy: each key is looked up when the result is enumerated, so a reload in between
            // changes what it yields, and unknown keys give null entries.
            return curveKeys.Select(CurveFor);
        }

        public ICurveModel CurveFor(IKey curveKey)
        {
            // Returns null for a key not in the current load.
            if (_curveKeyToCurveModelMap.ContainsKey(curveKey))
            {
                return _curveKeyToCurveModelMap[curveKey];
            }

            return null;
        }

        private IEnumerable<ICurveModel> FindOrCreateCurveModels(IEnumerable<ICurveDataModel> curves)
        {
            // Lazy; only the ToList in UpdateCurvesFromEvaluationData makes the map fill.
            return curves.Select(FindOrCreateCurveModel);
        }

        private ICurveModel FindOrCreateCurveModel(ICurveDataModel c)
        {
            // A key already met in this load returns its cached model, so duplicate keys share one
            // instance; otherwise the data is wrapped with the marker model and cached.
            var curveKey = c.CurveKey;
            if (_curveKeyToCurveModelMap.ContainsKey(curveKey))
            {
                return _curveKeyToCurveModelMap[curveKey];
            }

            var newCurveModel = new CurveModel(c, _markerModel);
            _curveKeyToCurveModelMap[curveKey] = newCurveModel;

            return newCurveModel;
        }
    }
}
