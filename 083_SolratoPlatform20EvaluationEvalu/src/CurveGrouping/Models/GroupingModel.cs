using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.FilterSections;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.GroupingChoiceDisablingDeterminator;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models
{
    /// <summary>
    /// Class modelling a grouping.  A grouping is a template that sorts curves into groups
    /// according to a set of rules called grouping choices.  Each grouping choice indicates
    /// a single piece of information from the full grouping key - a grouping key that a
    /// curve can produce based on a full configuration of grouping choices.  The grouping
    /// key is produced by concatenating together the grouping choice information for all
    /// choices that are included.
    /// To use a grouping choice, set its IsIncluded property to true.
    /// </summary>
    public class GroupingModel : IGroupingModelCallback
    {
        private IUserDefinedVariableProvider _userDefinedVariableProvider;
        private IAssignableInjections _assignableInjections;
        private CurveFilterModel _curveFilter;
        private IInjectionGroupingChoiceDisablingDeterminator _injectionGroupingChoiceDisablingDeterminator;

        protected const string GroupingKeySeparator = "; ";

        // Want both of these, but still have a list in the grouping entity that needs all choice entities included, no matter which flags are enabled.
        private List<GroupingChoiceModel> _groupingChoicesBackingField;
        private List<GroupingChoiceModel> _includedGroupingChoicesToDisplay;

        // May be many curves in an injection.  We want to be able to quickly find the curve group in which a curve exists.  This
        // dictionary contains mappings to this information, but it is only initialized upon first use.
        private Dictionary<IKey, CurveGroupModel> _curveKeyToCurveGroupDictionary;

        private IEnumerable<CurveGroupModel> _curveGroups;

        /// <summary>
        /// The entity that should be used to initialize a grouping model.
        /// </summary>
        protected GroupingEntity Entity { get; private set; }

        /// <summary>
        /// The menu structure presented to the user as the capability for controlling a curve grouping.
        /// This menu structure also contains all the underlying grouping model configuration for all grouping choices.
        /// </summary>
        public ReadOnlyCollection<GroupingChoiceModel> GroupingChoices
        {
            get { return _groupingChoicesBackingField.AsReadOnly(); }
        }

        /// <summary>
        /// Gets the grouping choices, of all grouping choices in the menu model, that are currently included.
        /// </summary>
        public List<GroupingChoiceModel> IncludedGroupingChoices
        {
            // Return a new list so we don't encourage client to use add or remove.
            get { return GroupingChoices.Where(g => g.IsIncluded).ToList(); }
        }

        /// <summary>
        /// Sets CurveGroupModel IsSelected based on Entity.IsCurveGroupKeySelected.
        /// </summary>
        protected void SetGroupSelection()
        {
            foreach (var group in CurveGroups)
            {
                // These could be in CurveGroup, but this is the only place it's used, and I don't
                // want to pass the grouping entity to it.
                group.IsSelected = Entity.IsCurveGroupKeySelected.ContainsKey(group.GroupKey) && Entity.IsCurveGroupKeySelected[group.GroupKey];
            }
        }

        /// <summary>
        /// The set of curve groups that result from using the curve model's grouping key and
        /// the collection of curves.  This set is a function of the curves to be grouped, and
        /// of the underlying grouping choice model properties that control whether a
        /// grouping choice is included in the grouping.
        /// </summary>
        public virtual IEnumerable<CurveGroupModel> CurveGroups
        {
            // The groups are built once and cached until ResetGroups or IncludedChanged clears
            // them. ToList evaluates the deferred GroupBy right away, while
            // _includedGroupingChoicesToDisplay still matches the current inclusion state.
            get { return _curveGroups ?? (_curveGroups = CreateCurveGroups().ToList()); }
        }

        /// <summary>
        /// Set of curves to group.
        /// </summary>
        public IList<ICurveModel> Curves { get; private set; }

        /// <summary>
        /// Get all curves in the run.
        /// </summary>
        public IList<ICurveModel> AllCurvesInRun
        {
            get
            {
                return _curveFilter.AllCurves;
            }
        }

        /// <summary>
        /// Create a curve grouping model based on the specified database entity.
        /// </summary>
        public static GroupingModel Create(GroupingEntity entity,
                                           IUserDefinedVariableProvider userDefinedVariableProvider,
                                           CurveFilterModel curveFilter,
                                           IEnumerable<ICurveModel> curves,
                                           IAssignableInjections assignableInjections)
        {
            var injectionGroupingChoiceDisablingDeterminator = new InjectionGroupingChoiceDisablingDeterminator();
            var method = new GroupingModel(entity, userDefinedVariableProvider, curveFilter, curves, assignableInjections, injectionGroupingChoiceDisablingDeterminator);
            // Selection is applied after construction. Reading CurveGroups here builds and caches
            // the groups from the choices as they stand at that point.
            method.SetGroupSelection();
            return method;
        }

        public static GroupingModel CreateWithExternalChoiceDisabling(GroupingEntity entity,
                                           IUserDefinedVariableProvider userDefinedVariableProvider,
                                           CurveFilterModel curveFilter,
                                           IEnumerable<ICurveModel> curves,
                                           IAssignableInjections assignableInjections,
                                           IInjectionGroupingChoiceDisablingDeterminator injectionGroupingChoiceDisablingDeterminator)
        {
            var method = new GroupingModel(entity, userDefinedVariableProvider, curveFilter, curves, assignableInjections, injectionGroupingChoiceDisablingDeterminator);
            method.SetGroupSelection();
            return method;
        }

        private readonly List<GroupingChoiceType> _alwaysEnabledNonInjectionDependentGroupingChoiceTypes =
            new List<GroupingChoiceType>();

        /// <summary>
        /// Create a grouping model based on the specified database entity.
        /// </summary>
        protected GroupingModel(GroupingEntity entity,
                                IUserDefinedVariableProvider userDefinedVariableProvider,
                                CurveFilterModel curveFilter,
                                IEnumerable<ICurveModel> curves,
                                IAssignableInjections assignableInjections,
                                IInjectionGroupingChoiceDisablingDeterminator injectionGroupingChoiceDisablingDeterminator)
        {
            _userDefinedVariableProvider = userDefinedVariableProvider;
            _assignableInjections = assignableInjections;
            _curveFilter = curveFilter;
            _injectionGroupingChoiceDisablingDeterminator = injectionGroupingChoiceDisablingDeterminator;

            Entity = entity;
            Curves = curves.ToList();

            // Choices are created from the entity before UpdateGroupingChoices, which adds and
            // removes choices against this list.
            _groupingChoicesBackingField = Entity.GroupingChoices.Select(CreateGroupingChoice).ToList();

            UpdateGroupingChoices();
        }

        /// <summary>
        /// Parameterless constructor is used by clone method.
        /// </summary>
        private GroupingModel()
        {
        }

        /// <summary>
        /// Set curves.  This clears the groups model.
        /// </summary>
        public virtual void SetCurves(IEnumerable<ICurveModel> newCurves)
        {
            // Unlike the constructor, this stores a read-only list. ResetGroups then drops both
            // caches and refreshes the choices for the new curves.
            Curves = newCurves.ToList().AsReadOnly();
            ResetGroups();
        }

        /// <summary>
        /// Clears the groups model.
        /// </summary>
        public void ResetGroups()
        {
            // Both caches are cleared together, so a later GetGroup cannot return a group from the
            // old curves.
            _curveGroups = null;
            _curveKeyToCurveGroupDictionary = null;
            UpdateGroupingChoices();
        }

        public static GroupingEntity CreateDefaultEntity(IUserDefinedVariableProvider userDefinedVariableProvider,
                                                         List<InjectionGroupingType> injectionGroupingTypes)
        {
            return GroupingEntityCreator.CreateDefaultEntity(userDefinedVariableProvider, injectionGroupingTypes);
        }

        /// <summary>
        /// Based on the specified grouping choice database entity, create a grouping choice model of proper type.
        /// </summary>
        protected virtual GroupingChoiceModel CreateGroupingChoice(GroupingChoiceEntity entity)
        {
            return GroupingChoiceModelFactory.CreateGroupingChoice(entity, _assignableInjections, this);
        }

        private void UpdateGroupingChoices()
        {
            // Added and removed variables are dealt with first, so the enabled-state pass only
            // sees the current set of choices.
            UpdateForAddedOrRemovedUserDefinedVariables();

            UpdateGroupingChoicesEnabledState();
        }

        private void UpdateForAddedOrRemovedUserDefinedVariables()
        {
            IEnumerable<string> userDefinedVariableKeys = _userDefinedVariableProvider.AvailableUserDefinedVariableKeys();

            IEnumerable<string> userDefinedVariableKeysWithoutChoice = UserDefinedVariableKeysWithoutGroupingChoice(userDefinedVariableKeys);
            AddUserDefinedVariableGroupingChoices(userDefinedVariableKeysWithoutChoice);

            IEnumerable<UserDefinedVariableGroupingChoiceModel> userDefinedVariableGroupingChoices = GetUserDefinedVariableGroupingChoices();
            IEnumerable<UserDefinedVariableGroupingChoiceModel> userDefinedVariableGroupingChoicesToRemove =
                GetUserDefinedVariableGroupingChoicesToRemove(userDefinedVariableGroupingChoices);

            RemoveGroupingChoices(userDefinedVariableGroupingChoicesToRemove);
        }

        private IEnumerable<string> UserDefinedVariableKeysWithoutGroupingChoice(IEnumerable<string> userDefinedVariableKeys)
        {
            var userDefinedVariableKeysWithoutChoice = new List<string>();
            foreach (string userDefinedVariableKey in userDefinedVariableKeys)
            {
                // Keys are matched by string Equals, which is ordinal and case-sensitive.
                if (!GroupingChoices.Where(g => g is UserDefinedVariableGroupingChoiceModel).Cast<UserDefinedVariableGroupingChoiceModel>().Any(g => g.UserDefinedVariableKey.Equals(userDefinedVariableKey)))
                {
                    userDefinedVariableKeysWithoutChoice.Add(userDefinedVariableKey);
                }
            }

            return userDefinedVariableKeysWithoutChoice;
        }

        private void AddUserDefinedVariableGroupingChoices(IEnumerable<string> userDefinedVariableKeys)
        {
            // With no injection grouping types, no choices are added for new variables. Removal of
            // stale ones still runs afterwards.
            if (Entity.InjectionGroupingTypes == null)
            {
                return;
            }

            foreach (string userDefinedVariableKey in userDefinedVariableKeys)
            {
                // Each new variable key gets one choice per injection grouping type. For example,
                // 2 new keys and 3 types give 6 new choices, all created not included.
                foreach (InjectionGroupingType injectionGroupingType in Entity.InjectionGroupingTypes)
                {
                    UserDefinedVariableGroupingChoiceEntity userDefinedVariableGroupingChoiceEntity = UserDefinedVariableGroupingChoiceModel.CreateDefaultEntity(false, injectionGroupingType, userDefinedVariableKey);
                    UserDefinedVariableGroupingChoiceModel userDefinedVariableGroupingChoiceModel = new UserDefinedVariableGroupingChoiceModel(userDefinedVariableGroupingChoiceEntity, _assignableInjections, this);

                    // Adding twice to two different lists, but this list must contain all choices needed for serialization, and I don't want to make a conversion.
                    Entity.GroupingChoices.Add(userDefinedVariableGroupingChoiceEntity);
                    _groupingChoicesBackingField.Add(userDefinedVariableGroupingChoiceModel);
                }
            }
        }

        private IEnumerable<UserDefinedVariableGroupingChoiceModel> GetUserDefinedVariableGroupingChoices()
        {
            return GroupingChoices.Where(f => f is UserDefinedVariableGroupingChoiceModel).Cast<UserDefinedVariableGroupingChoiceModel>();
        }

        private IEnumerable<UserDefinedVariableGroupingChoiceModel> GetUserDefinedVariableGroupingChoicesToRemove(IEnumerable<UserDefinedVariableGroupingChoiceModel> userDefinedVariableGroupingChoices)
        {
            var userDefinedVariableGroupingChoicesToRemove = new List<UserDefinedVariableGroupingChoiceModel>();
            foreach (UserDefinedVariableGroupingChoiceModel userDefinedVariableGroupingChoice in userDefinedVariableGroupingChoices)
            {
                // The provider is queried again for each choice. A choice is dropped when its key
                // is no longer among the available keys.
                if (!_userDefinedVariableProvider.AvailableUserDefinedVariableKeys().Contains(userDefinedVariableGroupingChoice.UserDefinedVariableKey))
                {
                    userDefinedVariableGroupingChoicesToRemove.Add(userDefinedVariableGroupingChoice);
                }
            }

            return userDefinedVariableGroupingChoicesToRemove;
        }

        private void RemoveGroupingChoices(IEnumerable<UserDefinedVariableGroupingChoiceModel> groupingChoicesToRemove)
        {
            foreach (var groupingChoice in groupingChoicesToRemove)
            {
                _groupingChoicesBackingField.Remove(groupingChoice);
                Entity.GroupingChoices.Remove(groupingChoice.Entity);
            }
        }

        // Injection related grouping choice logic.
        private void UpdateGroupingChoicesEnabledState()
        {
            foreach (var groupingChoice in GroupingChoices)
            {
                // Every other choice starts out enabled and is then narrowed down below. A
                // non-injection choice with no matching filter section therefore stays enabled.
                groupingChoice.IsEnabled = true;

                var injectionGroupingChoiceModel = groupingChoice as InjectionGroupingChoiceModel;
                if (injectionGroupingChoiceModel != null)
                {
                    // The determinator is asked first. Only a choice it leaves enabled goes on to
                    // the filter-section check.
                    if (_injectionGroupingChoiceDisablingDeterminator.IsInjectionGroupingChoiceSubjectForDisabling(GroupingChoices, _assignableInjections,
                                                                                             injectionGroupingChoiceModel))
                    {
                        injectionGroupingChoiceModel.IsEnabled = false;
                    }

                    if (injectionGroupingChoiceModel.IsEnabled)
                    {
                        CurveFilterSectionModel curveFilterSection = GetInjectionCurveFilterSection(injectionGroupingChoiceModel);

                        if (curveFilterSection != null)
                        {
                            // An injection choice stays enabled only if its filter section has
                            // items that matter for filtering. If the section is missing, the
                            // choice is disabled.
                            injectionGroupingChoiceModel.IsEnabled = curveFilterSection.HasFilterSectionItemsRelevantForFiltering;
                        }
                        else
                        {
                            groupingChoice.IsEnabled = false;
                        }
                    }
                }
                else
                {
                    // Choices listed here stay enabled whatever the filter holds.
                    if (_alwaysEnabledNonInjectionDependentGroupingChoiceTypes.Contains(groupingChoice.ChoiceType))
                    {
                        continue;
                    }
                    CurveFilterSectionModel curveFilterSection = GetCurveFilterSection(groupingChoice);
                    if (curveFilterSection != null)
                    {
                        // Choices whose type has no filter section keep the enabled state set
                        // above.
                        groupingChoice.IsEnabled = curveFilterSection.HasFilterSectionItemsRelevantForFiltering;
                    }
                }
            }
        }

        private CurveFilterSectionModel GetInjectionCurveFilterSection(
            InjectionGroupingChoiceModel injectionGroupingChoiceModel)
        {
            CurveFilterSectionType curveFilterSectionType = ConvertInjectionGroupingChoiceToCurveFilterSectionType(injectionGroupingChoiceModel.ChoiceType);
            InjectionTypeAndIndexModel injectionTypeAndIndex = injectionGroupingChoiceModel.InjectionTypeAndIndex;
            CurveFilterSectionModel curveFilterSection;
            // A user-defined-variable injection choice finds its section by the variable key as
            // well as the injection. The cast holds only while that choice type is produced solely
            // by UserDefinedVariableGroupingChoiceModel.
            if (injectionGroupingChoiceModel.ChoiceType.Equals(GroupingChoiceType.UserDefinedVariableGroupingChoice))
            {
                string userDefinedVariableKey = ((UserDefinedVariableGroupingChoiceModel)injectionGroupingChoiceModel).UserDefinedVariableKey;
                curveFilterSection = _curveFilter.GetUserDefinedVariableInjectionCurveFilterSectionModel(injectionTypeAndIndex, userDefinedVariableKey);
            }
            else
            {
                curveFilterSection = _curveFilter.GetInjectionCurveFilterSectionModel(curveFilterSectionType, injectionTypeAndIndex);
            }

            return curveFilterSection;
        }

        private CurveFilterSectionModel GetCurveFilterSection(
            GroupingChoiceModel groupingChoiceModel)
        {
            if (IsConvertableInjectionGroupingChoiceToCurveFilterSectionType(groupingChoiceModel.ChoiceType))
            {
                CurveFilterSectionType curveFilterSectionType = ConvertInjectionGroupingChoiceToCurveFilterSectionType(groupingChoiceModel.ChoiceType);
                return _curveFilter.GetCurveFilterSectionModel(curveFilterSectionType);
            }
            return null;
        }

        private static bool IsConvertableInjectionGroupingChoiceToCurveFilterSectionType(GroupingChoiceType groupingChoiceType)
        {
            return InjectionGroupingChoiceTypeToCurveFilterSectionTypeConverter.IsConvertableInjectionGroupingChoiceToCurveFilterSectionType(groupingChoiceType);
        }

        private static CurveFilterSectionType ConvertInjectionGroupingChoiceToCurveFilterSectionType(GroupingChoiceType groupingChoiceType)
        {
            return InjectionGroupingChoiceTypeToCurveFilterSectionTypeConverter.ConvertInjectionGroupingChoiceToCurveFilterSectionType(groupingChoiceType);
        }

        // This is only used internally for CurveGroups.
        protected virtual IEnumerable<CurveGroupModel> CreateCurveGroups()
        {
            // Null curves give no groups at all, while an empty list gives an empty grouping.
            if (Curves == null)
            {
                return Enumerable.Empty<CurveGroupModel>();
            }

            // If the user has selected one or more grouping choices,
            if (IncludedGroupingChoices.Any())
            {
                // This list must be filled before the grouping below runs, because GetGroupingKey
                // reads it. If every included choice is constant across the curves, the list stays
                // empty and all curves fall into a single "All" group.
                _includedGroupingChoicesToDisplay = new List<GroupingChoiceModel>();
                foreach (var groupingChoice in IncludedGroupingChoices)
                {
                    var localGroupingChoice = groupingChoice;
                    // A choice that gives the same key for every curve cannot tell curves apart,
                    // so it is left out of the displayed key. The one exception is when it is the
                    // only included choice. For example, with two included choices where one
                    // yields "A" for all three curves and the other yields "1", "2", "1", only the
                    // second is kept, giving groups "1" and "2".
                    if (Curves.Select(localGroupingChoice.GetGroupingKey).Distinct().Count() > 1
                        || IncludedGroupingChoices.Count == 1)
                    {
                        _includedGroupingChoicesToDisplay.Add(groupingChoice);
                    }
                }

                // Return actual groups.
                return Curves.GroupBy(GetGroupingKey).Select(KeyCurveGroup);
            }
            else
            {
                // Just form a grouping for all of them that shows all.
                return Curves.Select(CreateCurveGroupWithSingleCurve);
            }
        }

        // For groups with multiple curves.
        protected CurveGroupModel KeyCurveGroup(IGrouping<string, ICurveModel> curveGroup)
        {
            // The long name is taken from the group's first curve. All curves in a group share the
            // short key, but their long keys are not compared.
            string longGroupingKey = GetLongGroupingKey(curveGroup.First());

            return CreateGroup(curveGroup.Key, longGroupingKey, curveGroup.ToList());
        }

        // For the single curve groups that have only one curve.
        protected static CurveGroupModel CreateCurveGroupWithSingleCurve(ICurveModel curve)
        {
            // With no choice included, each curve forms its own group, and its curve info serves
            // as both the short name and the long name.
            string curveInfo = CurveIdentifierStringProvider.SemicolonCurveInfo(curve);
            return CreateGroup(curveInfo, curveInfo, new List<ICurveModel> {curve});
        }

        private static CurveGroupModel CreateGroup(string groupName, string longGroupName, IEnumerable<ICurveModel> curves)
        {
            return new CurveGroupModel(new CurveGroupEntity(groupName, longGroupName), curves);
        }

        // For a single curve.
        // Loops through each grouping choice and calls its GetGroupingKey method.
        private string GetGroupingKey(ICurveModel curve)
        {
            // Parts are joined in the order of the displayed choices, for example "x; y" for two
            // choices yielding "x" and "y".
            var groupingKey = string.Join(GroupingKeySeparator, _includedGroupingChoicesToDisplay.Select(g => g.GetGroupingKey(curve)));

            // Ignoring an empty grouping key results in there being no group displayed for the plot.
            if (string.IsNullOrEmpty(groupingKey))
            {
                // Substituting "All" keeps a group name for the plot when no choice contributes to
                // the key.
                return "All";
            }
            return groupingKey;
        }

        // Returns the same as GetGroupingKey, but built from each grouping choice's long grouping key.
        private string GetLongGroupingKey(ICurveModel curve)
        {
            var groupingKey = string.Join(GroupingKeySeparator, _includedGroupingChoicesToDisplay.Select(g => g.GetLongGroupingKey(curve)));

            // Ignoring an empty grouping key results in there being no group displayed for the plot.
            if (string.IsNullOrEmpty(groupingKey))
            {
                // The same substitution keeps the long name in step with the short one.
                return "All";
            }
            return groupingKey;
        }

        // Everything is immutable except for GroupingChoiceModels.  When adding or removing
        // grouping choices from this model, eventually the model entity is the one that needs
        // editing.  The clone therefore shares the list of all the choices included in the entity.
        public virtual object ShallowClone()
        {
            // The clone shares the entity, the curves and the choice list by reference, so adding
            // or removing a choice through either model changes both. Reading CurveGroups here
            // builds the groups before copying, so the clone starts with the same group objects.
            // The curve-key lookup is not copied; the clone builds its own on first GetGroup.
            return new GroupingModel
            {
                _userDefinedVariableProvider = _userDefinedVariableProvider,
                _assignableInjections = _assignableInjections,
                _curveFilter = _curveFilter,
                _injectionGroupingChoiceDisablingDeterminator = _injectionGroupingChoiceDisablingDeterminator,
                Entity = Entity,
                Curves = Curves,
                _groupingChoicesBackingField = _groupingChoicesBackingField,
                _includedGroupingChoicesToDisplay = _includedGroupingChoicesToDisplay,
                _curveGroups = CurveGroups
            };
        }

        // Let this dependency slide, since this class manages the curve groups so tightly.
        // GroupingChoiceModel is the class that actually manages inclusion as a field.
        public virtual void IncludedChanged()
        {
            // Only the caches are cleared. The choice list and the enabled states are left as they
            // are, unlike in ResetGroups.
            _curveGroups = null;
            _curveKeyToCurveGroupDictionary = null;
        }

        /// <summary>
        /// Gets the group for the specified curve key, or null if the specified curve is not included in any group.
        /// </summary>
        public CurveGroupModel GetGroup(IKey curveKey)
        {
            // The lookup is built lazily from CurveGroups, which may build the groups as well. It
            // is set to null wherever the groups are reset, so it never outlives them.
            if (_curveKeyToCurveGroupDictionary == null)
            {
                _curveKeyToCurveGroupDictionary = CreateCurveGroupDictionary(CurveGroups);
            }

            CurveGroupModel curveGroup;
            // A curve that is not in Curves, or any curve when Curves is null, has no group, and
            // null is returned.
            if (!_curveKeyToCurveGroupDictionary.TryGetValue(curveKey, out curveGroup))
            {
                return null;
            }

            return curveGroup;
        }

        private static Dictionary<IKey, CurveGroupModel> CreateCurveGroupDictionary(IEnumerable<CurveGroupModel> curveGroups)
        {
            var curveKeyToCurveGroupDictionary = new Dictionary<IKey, CurveGroupModel>();
            foreach (var curveGroup in curveGroups)
            {
                foreach (var curve in curveGroup.AllCurves)
                {
                    // Dictionary.Add throws on a duplicate key, so each curve key must appear in
                    // only one group. GroupBy and the one-curve-per-group path both keep to this
                    // as long as Curves holds no duplicate curve keys.
                    curveKeyToCurveGroupDictionary.Add(curve.CurveKey, curveGroup);
                }
            }

            return curveKeyToCurveGroupDictionary;
        }
    }
}
