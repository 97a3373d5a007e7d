/*
 * Holds the boundary settings for curve groups (none, manual, control-based or binding level
 * screen cut-offs, or rankings) on top of a persisted BoundariesEntity, and rebuilds per-group
 * boundaries when the mode, groups, column or report point change. The current mode picks one
 * shared strategy from a static table. The strategy writes the entity's boundary list and the
 * in-memory cut-off and ranking maps back through SetBoundaries; every strategy except the none
 * strategy then refreshes the cached cut-off level per group. Three setting indexes select values
 * from fixed tables, and changing one recomputes per-curve binding behavior markers through the
 * binding level screen calculator. Curve-to-group lookups go through a cache that is cleared
 * whenever the groups are replaced.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.RankingCutOff;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Features;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking.GroupBoundaries;
using BoundaryEntity = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.BoundaryEntity;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking
{
    /// <summary>
    /// Implements IFeatureOwner so that the binding level screen cut-off mode is reported as a used
    /// plot feature.
    /// </summary>
    public class BoundariesSettings : IFeatureOwner
    {
        private readonly IDeviationsCalculator _deviationsCalculator;
        private readonly IBindingLevelScreenCalculator _bindingLevelScreenCalculator;

        /// <summary>
        /// Cut-off level per group, filled by UpdateCutOffLevel; NaN where a group has no boundary
        /// or its boundary has no response. Entries for groups that were removed are not cleared.
        /// </summary>
        private readonly Dictionary<CurveGroupModel, double> _boundaryLevels = new Dictionary<CurveGroupModel, double>();
        /// <summary>
        /// One cut-off boundary per group; only the cut-off strategies fill it, so it is empty in
        /// None and Ranking modes.
        /// </summary>
        private Dictionary<CurveGroupModel, IGroupBoundary> _boundaries = new Dictionary<CurveGroupModel, IGroupBoundary>();

        /// <summary>
        /// Ranking boundaries per group, keyed by ranking; only the ranking strategy fills it, so
        /// it is empty in every other mode.
        /// </summary>
        private Dictionary<CurveGroupModel, Dictionary<Ranking, IGroupBoundary>> _rankings =
            new Dictionary<CurveGroupModel, Dictionary<Ranking, IGroupBoundary>>();

        /// <summary>
        /// Keyed by object identity rather than curve equality, so two different curve objects with
        /// the same key get separate entries. A null group (a curve in no group) is cached as well.
        /// </summary>
        private readonly Dictionary<ICurveModel, CurveGroupModel> _groupCache =
            new Dictionary<ICurveModel, CurveGroupModel>(
                new EvaluationManagement.Common.ReferenceEqualityComparer<ICurveModel>());

        /// <summary>
        /// Set only by InitColumnAndReportPointKey and passed on unchanged to the strategies, so it
        /// is null until that call.
        /// </summary>
        private Func<ICurvePointSource> _reportPointSource;
        private BoundariesEntity Entity { get; }


        private ReportPointDataModelKey _currentReportPointKey;
        private IBoundaryCreationStrategy _boundaryCreationStrategy;

        /// <summary>
        /// The getter maps the stored DAL value on each read. The setter stores the new mode,
        /// switches strategy and rebuilds with fromEntity false, so the new mode starts from
        /// default boundaries rather than saved ones.
        /// </summary>
        public BoundariesMode BoundariesMode
        {
            get => Entity.BoundariesMode.MapByName<BoundariesMode>();
            internal set
            {
                Entity.BoundariesMode = value.MapByName<BoundariesModeDal>();
                UpdateBoundaryCreationStrategy();
                _boundaryCreationStrategy.UpdateBoundaries(this, false, _reportPointSource);
            }
        }

        public List<CurveGroupModel> Groups { get; private set; }
        public bool IsBindingLevelScreenCutOffFeatureAvailable { get; }
        public bool IsBindingLevelScreenCutOffUsed => BoundariesMode == BoundariesMode.CutOffBindingLevelScreen;
        public bool IsManualCutOffUsed => BoundariesMode == BoundariesMode.CutOffManual;
        public bool IsRankingUsed => BoundariesMode == BoundariesMode.Ranking;
        public bool IsControlBasedCutOffUsed => BoundariesMode == BoundariesMode.CutOffControlBased;

        /// <summary>
        /// The cache is cleared because it maps curves to the previous group objects. fromEntity
        /// decides whether saved boundaries are reused or replaced by defaults.
        /// </summary>
        public void SetGroups(IEnumerable<CurveGroupModel> groups, bool fromEntity)
        {
            // Copied into a new list so later changes to the caller's sequence do not affect the
            // groups.
            Groups = groups.ToList();
            _groupCache.Clear();
            _boundaryCreationStrategy.UpdateBoundaries(this, fromEntity, _reportPointSource);
        }

        /// <summary>
        /// Boundaries are not built here; that first happens in InitColumnAndReportPointKey or
        /// UpdateBoundaries. Entity must be assigned before UpdateBoundaryCreationStrategy, because
        /// that method reads the mode from the entity.
        /// </summary>
        public BoundariesSettings(IEnumerable<CurveGroupModel> groups,
            BoundariesEntity entity,
            IDeviationsCalculator deviationsCalculator,
            IBindingLevelScreenCalculator bindingLevelScreenCalculator,
            bool isBindingLevelScreenCutOffFeatureAvailable)
        {
            Entity = entity;
            Groups = groups.ToList();
            _deviationsCalculator = deviationsCalculator;
            _bindingLevelScreenCalculator = bindingLevelScreenCalculator;

            UpdateBoundaryCreationStrategy();
            IsBindingLevelScreenCutOffFeatureAvailable = isBindingLevelScreenCutOffFeatureAvailable;
        }

        /// <summary>
        /// Every setting index starts at 2, the middle of each five-entry table: slope 0.3, slow
        /// dissociation 6.0 and the R &gt; Rmax setting 10.0.
        /// </summary>
        public static BoundariesEntity CreateDefaultEntity()
        {
            return new BoundariesEntity
            {
                BoundariesMode = BoundariesModeDal.None,
                Boundaries = new List<BoundaryEntity>(),
                Rankings = new List<RankingEntity>(),
                SlopeSettingIndex = 2,
                SlowDissociationSettingIndex = 2,
                RLargerThanRmaxSettingIndex = 2
            };
        }

        /// <summary>
        /// Names the column that suits coloring in the current mode; Manual and None give an empty
        /// string.
        /// </summary>
        public string PreferredColorBySelection()
        {
            switch (BoundariesMode)
            {
                case BoundariesMode.CutOffBindingLevelScreen:
                    return BoundaryColumnType.BindingBehaviorMarker.ToDisplayName();
                case BoundariesMode.CutOffControlBased:
                case BoundariesMode.Ranking:
                    return InjectVariableType.Concentration.ToDisplayName();
                default:
                    return "";
            }
        }

        /// <summary>
        /// The key is passed to both calculators before the column, and markers are recomputed
        /// before the boundaries are rebuilt from the saved entity. This way the markers reflect
        /// the new column and key when the rebuild runs.
        /// </summary>
        public void InitColumnAndReportPointKey(ICurvePointSource column, ReportPointDataModelKey reportPointKey, Func<ICurvePointSource> reportPointSource)
        {
            _reportPointSource = reportPointSource;
            SetCurrentReportPointKey(reportPointKey);
            _deviationsCalculator.SetCurrentColumn(column);
            _bindingLevelScreenCalculator.SetColumn(column);

            UpdateBindingBehaviorMarkerValues();

            _boundaryCreationStrategy.UpdateBoundaries(this, true, _reportPointSource);
        }

        public void SetCurrentColumn(ICurvePointSource column)
        {
            SetCurrentColumn(column, true);
        }

        /// <summary>
        /// The deviations calculator always takes the column. Markers are recomputed only when the
        /// binding level screen calculator reports that it used the column. Boundaries are then
        /// rebuilt with defaults (fromEntity false) only if updateBoundaries is also true.
        /// </summary>
        public void SetCurrentColumn(ICurvePointSource column, bool updateBoundaries)
        {
            _deviationsCalculator.SetCurrentColumn(column);
            var columnUsedByBindingLevelScreenCalculator = _bindingLevelScreenCalculator.SetColumn(column);
            if (columnUsedByBindingLevelScreenCalculator)
            {
                UpdateBindingBehaviorMarkerValues();
            }

            if (columnUsedByBindingLevelScreenCalculator && updateBoundaries)
            {
                _boundaryCreationStrategy.UpdateBoundaries(this, false, _reportPointSource);
            }
        }

        /// <summary>
        /// Nothing is recalculated here; callers that need fresh markers or boundaries must trigger
        /// that afterwards, as InitColumnAndReportPointKey does.
        /// </summary>
        public void SetCurrentReportPointKey(ReportPointDataModelKey reportPointKey)
        {
            _deviationsCalculator.SetCurrentReportPointKey(reportPointKey);
            _bindingLevelScreenCalculator.SetCurrentReportPointKey(reportPointKey);
            _currentReportPointKey = reportPointKey;
        }

        /// <summary>
        /// Rebuilds with fromEntity true, reusing saved boundaries and creating defaults only for
        /// groups or rankings that lack them.
        /// </summary>
        public void UpdateBoundaries()
        {
            _boundaryCreationStrategy.UpdateBoundaries(this, true, _reportPointSource);
        }

        /// <summary>
        /// Returns null when the curve is in no group or when its group has no cut-off boundary,
        /// which is always the case in None and Ranking modes.
        /// </summary>
        public IGroupBoundary BoundaryFor(ICurveModel curve)
        {
            var group = GroupForCurve(curve);
            return group == null || !_boundaries.ContainsKey(group) ? null : _boundaries[group];
        }

        public IGroupBoundary BoundaryFor(CurveGroupModel group)
        {
            return !_boundaries.ContainsKey(group) ? null : _boundaries[group];
        }

        /// <summary>
        /// Unlike BoundaryFor, the indexer throws when the group has no entry, and the cast gives
        /// null when the group's boundary is of another type.
        /// </summary>
        public ControlBasedGroupBoundary ControlBasedBoundaryFor(CurveGroupModel group)
        {
            return _boundaries[group] as ControlBasedGroupBoundary;
        }

        public BindingLevelGroupBoundary BindingLevelBoundaryFor(CurveGroupModel group)
        {
            return _boundaries[group] as BindingLevelGroupBoundary;
        }

        /// <summary>
        /// Removes the ranking from every group's map, then removes its boundary entities and the
        /// ranking entity by id. _rankings must hold an entry for every group, which is only the
        /// case in Ranking mode.
        /// </summary>
        public void RemoveRanking(Ranking ranking)
        {
            Groups.ForEach(g => _rankings[g].Remove(ranking));
            Entity.Boundaries.RemoveAll(b => b.RankingId == ranking.Id);
            Entity.Rankings.RemoveAll(b => b.Id == ranking.Id);
        }

        /// <summary>
        /// Builds one boundary per group for the new ranking. CreateBoundary appends each new
        /// boundary entity to the local list, and that list is then added to the entity. This needs
        /// a ranking map for every group.
        /// </summary>
        public void AddRanking(string name, int value)
        {
            var boundaryEntities = new List<BoundaryEntity>();
            var entity = new RankingEntity
            {
                Name = name,
                Value = value,
                Id = FindUniqueId()
            };
            var ranking = new Ranking(entity);
            Groups.ForEach(
                g => { _rankings[g][ranking] = RankingsBoundariesStrategy.CreateBoundary(this, ranking, g, boundaryEntities); });
            Entity.Boundaries.AddRange(boundaryEntities);
            Entity.Rankings.Add(entity);
        }

        /// <summary>
        /// Linear search for the smallest unused non-negative id; for example, existing ids 0, 1
        /// and 3 give 2.
        /// </summary>
        private int FindUniqueId()
        {
            var id = 0;
            while (Entity.Rankings.Any(r => r.Id == id))
            {
                id++;
            }

            return id;
        }

        /// <summary>
        /// Joins the rankings of all groups; Distinct removes rankings that several groups share.
        /// </summary>
        public IEnumerable<Ranking> Rankings()
        {
            return _rankings.Values.SelectMany(p => p.Keys).Distinct();
        }

        public Dictionary<Ranking, IGroupBoundary> Rankings(CurveGroupModel group)
        {
            return _rankings[group];
        }

        /// <summary>
        /// Finds the highest-response ranking boundary that the curve's response exceeds. Example:
        /// boundaries A=10, B=5 and C=2 with a response of 6 give B with Above true. A response of
        /// 1 exceeds none, which gives the lowest entry C with Above false.
        /// </summary>
        internal TableCurveRanking TableRankings(ICurveModel curve, double curveResponse)
        {
            var group = GroupForCurve(curve);
            // In cut-off modes _rankings is empty, so the early return here also keeps the group
            // indexer below from throwing.
            if (group == null || _rankings == null || _rankings.Count == 0)
            {
                return new TableCurveRanking();
            }

            // Sorts by descending response. Boundaries with a null response sort first, so
            // LastOrDefault below picks the lowest non-null boundary, and the check that follows
            // ensures at least one exists.
            var rankingsBoundaries = _rankings[group].OrderBy(r => -r.Value.Response).ToList();
            if (rankingsBoundaries.All(r => !r.Value.Response.HasValue))
            {
                return new TableCurveRanking();
            }

            var above = rankingsBoundaries.FirstOrDefault(r => r.Value.Response < curveResponse && r.Value.Response.HasValue);
            // A default KeyValuePair has a null Key, which marks that no boundary lies below the
            // response.
            var isAbove = above.Key != null;
            return new TableCurveRanking
            {
                Above = isAbove,
                Ranking = isAbove ? above.Key : rankingsBoundaries.LastOrDefault().Key
            };
        }

        internal double? AverageResponseFor(CurveGroupModel group)
        {
            return _deviationsCalculator.AverageResponseFor(group);
        }

        /// <summary>
        /// Matches by CurveKey and takes the first group that contains the curve. The result, null
        /// included, is cached until SetGroups clears the cache.
        /// </summary>
        private CurveGroupModel GroupForCurve(ICurveModel curve)
        {
            if (!_groupCache.ContainsKey(curve))
            {
                _groupCache[curve] = Groups.FirstOrDefault(g => g.Curves.Select(c => c.CurveKey).Contains(curve.CurveKey));
            }

            return _groupCache[curve];
        }

        /// <summary>
        /// Replaces the entity's boundary list and both maps as a whole; callers pass freshly built
        /// collections (or the entity's own list when loading).
        /// </summary>
        private void SetBoundaries(List<BoundaryEntity> boundaryEntities, Dictionary<CurveGroupModel, IGroupBoundary> cutoffs,
            Dictionary<CurveGroupModel, Dictionary<Ranking, IGroupBoundary>> rankings)
        {
            Entity.Boundaries = boundaryEntities;
            _boundaries = cutoffs;
            _rankings = rankings;
        }

        /// <summary>
        /// Every BoundariesMode value shown here has an entry in the table; a value without one
        /// would make the lookup throw.
        /// </summary>
        private void UpdateBoundaryCreationStrategy()
        {
            _boundaryCreationStrategy = BoundaryCreationStrategies[BoundariesMode];
        }

        #region Cut Off with Binding Level Screening Settings

        #region Properties

        /// <summary>
        /// One stateless instance per mode, shared by all settings objects; each instance works
        /// only on the model passed to it.
        /// </summary>
        private static readonly ReadOnlyDictionary<BoundariesMode, IBoundaryCreationStrategy> BoundaryCreationStrategies = new ReadOnlyDictionary<BoundariesMode, IBoundaryCreationStrategy>(
            new Dictionary<BoundariesMode, IBoundaryCreationStrategy>
            {
                {BoundariesMode.None, new NoBoundariesStrategy()},
                {BoundariesMode.CutOffManual, new ManualBoundariesStrategy()},
                {BoundariesMode.CutOffControlBased, new ControlBasedBoundariesStrategy()},
                {BoundariesMode.CutOffBindingLevelScreen, new BindingLevelScreenBoundariesStrategy()},
                {BoundariesMode.Ranking, new RankingsBoundariesStrategy()}
            });

        #endregion

        #region Slope Range

        /// <summary>
        /// The getter resyncs the backing field from the entity on each read, so the entity stays
        /// the source of truth. The setter recomputes slope markers and then cut-off levels.
        /// </summary>
        public int SlopeSettingIndex
        {
            get
            {
                _slopeSettingIndex = Entity.SlopeSettingIndex;
                return _slopeSettingIndex;
            }
            set
            {
                Entity.SlopeSettingIndex = value;
                _slopeSettingIndex = value;
                UpdateBindingBehaviorMarkerSlope();
                UpdateCutOffLevel();
            }
        }

        private int _slopeSettingIndex;
        /// <summary>
        /// The index selects from the table; an index outside 0 to 4 throws.
        /// </summary>
        private double SlopeSetting => AvailableSlopeSettings[SlopeSettingIndex];

        private static ReadOnlyCollection<double> _availableSlopeSettings;

        private static ReadOnlyCollection<double> AvailableSlopeSettings =>
            _availableSlopeSettings ?? (_availableSlopeSettings = new ReadOnlyCollection<double>(
                new[] {0.8, 0.5, 0.3, 0.2, 0.1}));

        private static ReadOnlyCollection<int> _availableSlopeSettingIndexes;

        public static ReadOnlyCollection<int> AvailableSlopeSettingIndexes =>
            _availableSlopeSettingIndexes ?? (_availableSlopeSettingIndexes = CreateIndexArray(AvailableSlopeSettings));

        /// <summary>
        /// Produces the indexes 0 to Count-1; for the five-entry tables this is 0, 1, 2, 3, 4,
        /// which the public index lists expose.
        /// </summary>
        private static ReadOnlyCollection<int> CreateIndexArray(ReadOnlyCollection<double> valueArray)
        {
            var indexList = new List<int>();
            for (var i = 0; i < valueArray.Count; i++)
            {
                indexList.Add(i);
            }

            return indexList.AsReadOnly();
        }

        #endregion

        #region Slow dissociation

        /// <summary>
        /// Unlike the slope and R &gt; Rmax setters, this setter recomputes only its own marker and
        /// leaves the cut-off levels as they are.
        /// </summary>
        public int SlowDissociationSettingIndex
        {
            get
            {
                _slowDissociationSettingIndex = Entity.SlowDissociationSettingIndex;
                return _slowDissociationSettingIndex;
            }
            set
            {
                Entity.SlowDissociationSettingIndex = value;
                _slowDissociationSettingIndex = value;
                UpdateBindingBehaviorMarkerSlowDissociation();
            }
        }

        private int _slowDissociationSettingIndex;
        private double SlowDissociationSetting => AvailableSlowDissociationSettings[SlowDissociationSettingIndex];

        private static ReadOnlyCollection<double> _availableSlowDissociationSettings;

        private static ReadOnlyCollection<double> AvailableSlowDissociationSettings =>
            _availableSlowDissociationSettings ?? (_availableSlowDissociationSettings = new ReadOnlyCollection<double>(
                new[] {24.0, 15.0, 6.0, 3.0, 2.0}));

        private static ReadOnlyCollection<int> _availableSlowDissociationSettingIndices;

        public static ReadOnlyCollection<int> AvailableSlowDissociationSettingIndexes =>
            _availableSlowDissociationSettingIndices ?? (_availableSlowDissociationSettingIndices = CreateIndexArray(AvailableSlowDissociationSettings));

        #endregion

        #region RLargerThanRmax

        /// <summary>
        /// Stores the index, recomputes the R &gt; Rmax markers for every curve and refreshes the
        /// cut-off levels.
        /// </summary>
        public int RLargerThanRmaxSettingIndex
        {
            get
            {
                _rLargerThanRmaxSettingIndex = Entity.RLargerThanRmaxSettingIndex;
                return _rLargerThanRmaxSettingIndex;
            }
            set
            {
                Entity.RLargerThanRmaxSettingIndex = value;
                _rLargerThanRmaxSettingIndex = value;
                UpdateBindingBehaviorMarkerRLargerThanRmax();
                UpdateCutOffLevel();
            }
        }

        private int _rLargerThanRmaxSettingIndex;

        private double RLargerThanRmaxSetting => AvailableRmaxSettings[RLargerThanRmaxSettingIndex];

        private static ReadOnlyCollection<double> _availableRmaxSettings;

        private static ReadOnlyCollection<double> AvailableRmaxSettings =>
            _availableRmaxSettings ?? (_availableRmaxSettings = new ReadOnlyCollection<double>(
                new[] {50.0, 20.0, 10.0, 5.0, 0.0}));

        private static ReadOnlyCollection<int> _availableRmaxSettingIndexes;

        public static ReadOnlyCollection<int> AvailableRmaxSettingIndexes =>
            _availableRmaxSettingIndexes ?? (_availableRmaxSettingIndexes = CreateIndexArray(AvailableRmaxSettings));

        #endregion

        /// <summary>
        /// Clears all markers, recomputes the three kinds of marker, then refreshes the cut-off
        /// levels. Both InitColumnAndReportPointKey and a change to a used column go through this.
        /// </summary>
        public void UpdateBindingBehaviorMarkerValues()
        {
            _bindingLevelScreenCalculator.ClearBindingBehaviorMarkers();
            UpdateBindingBehaviorMarkerSlope();
            UpdateBindingBehaviorMarkerSlowDissociation();
            UpdateBindingBehaviorMarkerRLargerThanRmax();
            UpdateCutOffLevel();
        }

        public string Slope(ICurveModel curve)
        {
            return BindingLevelDataFor(curve).Slope;
        }

        /// <summary>
        /// The report point key is null until it has been set, and then the calculator receives a
        /// null injection model.
        /// </summary>
        private void UpdateBindingBehaviorMarkerSlope()
        {
            var slopeSetting = SlopeSetting;

            foreach (var curve in Groups.SelectMany(group => group.Curves))
            {
                BindingLevelDataFor(curve).CalculateBindingBehaviorMarkerSlope(_currentReportPointKey?.InjectionTypeAndIndexAndSubIndexModel, slopeSetting);
            }
        }

        /// <summary>
        /// Reads each group's boundary through BoundaryFor, so the levels follow whatever the last
        /// strategy built. In Ranking mode there are no cut-off boundaries, so every level is NaN.
        /// </summary>
        public void UpdateCutOffLevel()
        {
            foreach (var group in Groups)
            {
                var boundaryLevel = BoundaryFor(group)?.Response ?? double.NaN;
                _boundaryLevels[@group] = boundaryLevel;
            }
        }

        /// <summary>
        /// A curve in no group gives NaN. A group that was added after the last UpdateCutOffLevel
        /// has no entry, and the indexer throws.
        /// </summary>
        public double CutOffLevel(ICurveModel curve)
        {
            var group = GroupForCurve(curve);
            return group == null ? double.NaN : _boundaryLevels[group];
        }

        public string SlowDissociation(ICurveModel curve)
        {
            return BindingLevelDataFor(curve).SlowDissociation;
        }

        private void UpdateBindingBehaviorMarkerSlowDissociation()
        {
            var slowDissociationSetting = SlowDissociationSetting;

            foreach (var curve in Groups.SelectMany(group => group.Curves))
            {
                BindingLevelDataFor(curve).CalculateBindingBehaviorMarkerSlowDissociation(_currentReportPointKey?.InjectionTypeAndIndexAndSubIndexModel, slowDissociationSetting);
            }
        }

        public string RLargerThanRmax(ICurveModel curve)
        {
            return BindingLevelDataFor(curve).RLargerThanRmax;
        }

        private void UpdateBindingBehaviorMarkerRLargerThanRmax()
        {
            var rLargerThanRmaxSetting = RLargerThanRmaxSetting;

            foreach (var curve in Groups.SelectMany(group => group.Curves))
            {
                BindingLevelDataFor(curve).CalculateBindingBehaviorMarkerRLargerThanRmax(_currentReportPointKey?.InjectionTypeAndIndexAndSubIndexModel, rLargerThanRmaxSetting);
            }
        }

        public string BindingBehaviorMarker(ICurveModel curve)
        {
            return BindingLevelDataFor(curve).BindingBehaviorMarker;
        }

        private IBindingBehaviorMarkerData BindingLevelDataFor(ICurveModel curve)
        {
            return _bindingLevelScreenCalculator.BindingLevelDataFor(curve);
        }

        #endregion

        /// <summary>
        /// Reports the binding level screen cut-off feature only while that mode is selected; in
        /// every other mode the list is empty.
        /// </summary>
        public IEnumerable<Feature> GetUsedFeatures()
        {
            if (IsBindingLevelScreenCutOffUsed)
            {
                return new List<Feature>
                {
                    new PlotFeature(PlotFeatureValue.BoundariesBindingLevelScreenCutOff)
                };
            }

            return new List<Feature>();
        }

        #region CreateBoundaryStrategies

        /// <summary>
        /// Rebuilds a model's boundaries for one mode. fromEntity true reuses saved boundary
        /// entities; false builds defaults and replaces them.
        /// </summary>
        private interface IBoundaryCreationStrategy
        {
            void UpdateBoundaries(BoundariesSettings model, bool fromEntity, Func<ICurvePointSource> reportPointSource);
        }

        /// <summary>
        /// Clears the saved boundaries and both maps whatever fromEntity says, and leaves the
        /// cut-off levels unchanged.
        /// </summary>
        private class NoBoundariesStrategy : IBoundaryCreationStrategy
        {
            public void UpdateBoundaries(BoundariesSettings model, bool fromEntity, Func<ICurvePointSource> reportPointSource)
            {
                model.SetBoundaries(new List<BoundaryEntity>(),
                    new Dictionary<CurveGroupModel, IGroupBoundary>(),
                    new Dictionary<CurveGroupModel, Dictionary<Ranking, IGroupBoundary>>());
            }
        }

        /// <summary>
        /// Template for the three cut-off modes: subclasses supply the default entity for a group
        /// and the boundary object built from an entity.
        /// </summary>
        private abstract class CutOffBasedStrategy : IBoundaryCreationStrategy
        {
            public void UpdateBoundaries(BoundariesSettings model, bool fromEntity, Func<ICurvePointSource> reportPointSource)
            {
                // When loading, each group's saved entity is looked up by group key, and a group
                // with no saved entry gets a fresh default entity. Otherwise a fresh default entity
                // is made for every group, replacing all stored boundaries.
                var entities = model.Groups.Select(g => fromEntity
                        ? model.Entity.Boundaries.Find(e => e.GroupId.Equals(g.GroupKey)) ?? NewEntity(model, g)
                        : NewEntity(model, g))
                    .ToList();
                // Each group has exactly one entity in the list built above, so Find gets the one
                // matching its group key; the ranking map is set to empty.
                var boundaries = model.Groups.ToDictionary(g => g, //Key
                    // Value.
                    g => BoundaryForEntity(model, g, entities.Find(e => e.GroupId.Equals(g.GroupKey)),
                        reportPointSource));
                model.SetBoundaries(entities, boundaries, new Dictionary<CurveGroupModel, Dictionary<Ranking, IGroupBoundary>>());
                model.UpdateCutOffLevel();
            }

            protected abstract BoundaryEntity NewEntity(BoundariesSettings model, CurveGroupModel group);

            protected abstract IGroupBoundary BoundaryForEntity(BoundariesSettings model, CurveGroupModel group, BoundaryEntity entity,
                Func<ICurvePointSource> reportPointSource);
        }

        private class ManualBoundariesStrategy : CutOffBasedStrategy
        {
            /// <summary>
            /// A new manual cut-off starts at the group's average response, or 0 when no average is
            /// available.
            /// </summary>
            protected override BoundaryEntity NewEntity(BoundariesSettings model, CurveGroupModel group)
            {
                return new BoundaryEntity
                {
                    GroupId = @group.GroupKey,
                    Value = model.AverageResponseFor(@group) ?? 0,
                    ValueType = BoundaryValueTypeDal.Response
                };
            }

            protected override IGroupBoundary BoundaryForEntity(BoundariesSettings model, CurveGroupModel group, BoundaryEntity entity,
                Func<ICurvePointSource> reportPointSource)
            {
                return new ResponseGroupBoundary(entity);
            }
        }

        private class ControlBasedBoundariesStrategy : CutOffBasedStrategy
        {
            /// <summary>
            /// New control-based boundaries are placed this many standard deviations from the
            /// selected control.
            /// </summary>
            private const int DefaultDeviations = 3;

            /// <summary>
            /// Selects the first control available to the group, or the default value when the
            /// group has none.
            /// </summary>
            protected override BoundaryEntity NewEntity(BoundariesSettings model, CurveGroupModel group)
            {
                return new BoundaryEntity
                {
                    GroupId = @group.GroupKey,
                    ValueType = BoundaryValueTypeDal.StandardDeviation,
                    Value = DefaultDeviations,
                    SelectedControl = model._deviationsCalculator.ControlsAvailableFor(@group).FirstOrDefault()
                };
            }

            protected override IGroupBoundary BoundaryForEntity(BoundariesSettings model, CurveGroupModel group, BoundaryEntity entity,
                Func<ICurvePointSource> reportPointSource)
            {
                return new ControlBasedGroupBoundary(@group, entity, model._deviationsCalculator);
            }
        }

        private class BindingLevelScreenBoundariesStrategy : CutOffBasedStrategy
        {
            /// <summary>
            /// The default boundary value is 10.0, stored with the value type for the percentage
            /// without a binding behavior marker above the cut-off.
            /// </summary>
            protected override BoundaryEntity NewEntity(BoundariesSettings model, CurveGroupModel group)
            {
                return new BoundaryEntity
                {
                    GroupId = @group.GroupKey,
                    ValueType = BoundaryValueTypeDal.PercentWithoutBindingBehaviorMarkerAboveCutOff,
                    Value = 10.0
                };
            }

            protected override IGroupBoundary BoundaryForEntity(BoundariesSettings model, CurveGroupModel group, BoundaryEntity entity,
                Func<ICurvePointSource> reportPointSource)
            {
                // The cast requires the calculator to be a PlotBindingLevelScreenCalculator; any
                // other implementation throws here.
                return new BindingLevelGroupBoundary(@group, entity, (PlotBindingLevelScreenCalculator)model._bindingLevelScreenCalculator, reportPointSource);
            }
        }

        private class RankingsBoundariesStrategy : IBoundaryCreationStrategy
        {
            /// <summary>
            /// Builds the ranking maps from saved entities or from scratch, then refreshes cut-off
            /// levels; the cut-off map is always left empty.
            /// </summary>
            public void UpdateBoundaries(BoundariesSettings model, bool fromEntity, Func<ICurvePointSource> reportPointSource)
            {
                if (fromEntity)
                {
                    CreateBoundariesFromEntities(model);
                }
                else
                {
                    CreateNewBoundaries(model);
                }

                model.UpdateCutOffLevel();
            }

            private static void CreateBoundariesFromEntities(BoundariesSettings model)
            {
                // This is the entity's own list, so boundaries created below for missing entries
                // are appended to the saved entity directly.
                var boundaryEntities = model.Entity.Boundaries;
                
                // Rankings are rebuilt from the saved entities, and each group gets one boundary
                // per ranking; a group with no saved entry for a ranking gets a new boundary.
                var aviableRankings = model.Entity.Rankings.Select(e => new Ranking(e)).ToList();
                var cutoffs = model.Groups.ToDictionary(g => g,
                    g => aviableRankings.ToDictionary(r => r,
                        ranking => BoundaryFromEntity(model, ranking, g, boundaryEntities)));
                
                model.SetBoundaries(boundaryEntities, new Dictionary<CurveGroupModel, IGroupBoundary>(), cutoffs);
            }

            private static IGroupBoundary BoundaryFromEntity(BoundariesSettings model, Ranking ranking, CurveGroupModel group, List<BoundaryEntity> boundaryEntities)
            {
                // A saved boundary matches on both group key and ranking id.
                var entity = boundaryEntities.Find(e => e.GroupId.Equals(group.GroupKey) && e.RankingId.Equals(ranking.Id));
                return entity == null ? CreateBoundary(model, ranking, group, boundaryEntities) : new ResponseGroupBoundary(entity);
            }

            private static void CreateNewBoundaries(BoundariesSettings model)
            {
                var boundaryEntities = new List<BoundaryEntity>();
                var aviableRankings = CreateRankings(model);
                var cutoffs = model.Groups.ToDictionary(g => g,
                    g => aviableRankings.ToDictionary(r => r,
                        ranking => CreateBoundary(model, ranking, g, boundaryEntities)));
                model.SetBoundaries(boundaryEntities, new Dictionary<CurveGroupModel, IGroupBoundary>(), cutoffs);
            }

            /// <summary>
            /// The new entity carries only ranking and group ids. The boundary's starting response
            /// is the average of the control whose name is the ranking's name, within this group.
            /// </summary>
            public static IGroupBoundary CreateBoundary(BoundariesSettings model, Ranking ranking, CurveGroupModel group, ICollection<BoundaryEntity> boundaries)
            {
                var boundaryEntity = new BoundaryEntity
                {
                    RankingId = ranking.Id,
                    GroupId = group.GroupKey
                };
                boundaries.Add(boundaryEntity);
                return new ResponseGroupBoundary(boundaryEntity)
                {
                    Response = model._deviationsCalculator.ControlAverageFor(@group, ranking.Name)
                };
            }

            /// <summary>
            /// Rankings are the distinct control names across all groups, sorted by ascending
            /// control average in the first group. Ids run from 0 and values from 1: controls X
            /// (average 4) and Y (average 1) give Y id 0 value 1, and X id 1 value 2.
            /// </summary>
            private static IEnumerable<Ranking> CreateRankings(BoundariesSettings model)
            {
                var rankingEntities = model.Groups
                    .SelectMany(model._deviationsCalculator.ControlsAvailableFor)
                    .Distinct()
                    .OrderBy(c => model._deviationsCalculator.ControlAverageFor(model.Groups.First(), c))
                    .Select(c => new RankingEntity {Name = c}).ToList();

                for (var i = 0; i < rankingEntities.Count; i++)
                {
                    rankingEntities[i].Id = i;
                    rankingEntities[i].Value = i + 1;
                }

                // Replaces every saved ranking, so rankings added by hand are lost on a fresh
                // rebuild.
                model.Entity.Rankings = rankingEntities;

                return rankingEntities.Select(e => new Ranking(e)).ToList();
            }
        }

        #endregion

        #region Classes

        /// <summary>
        /// A new instance has a null Ranking and Above false; TableRankings returns that for curves
        /// with no usable ranking boundary.
        /// </summary>
        internal class TableCurveRanking
        {
            public Ranking Ranking { get; set; }
            public bool Above { get; set; }
        }

        #endregion
    }
}
