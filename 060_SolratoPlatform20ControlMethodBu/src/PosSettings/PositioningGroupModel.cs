/*
 * Models a positioning group for the method builder and the pieces around it. A subgroup model
 * builds a command label from its group type and holds a shared value that points at its parent
 * group. A colour struct decides whether a default well colour is shown next to a list of control
 * types. The group model exposes pooling, direction and vial affinity as values read from and
 * written to the group, and each change reruns positioning. Up and down moves go to a mover, and a
 * context pairs the group model with a dialog service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Comparer;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Patterns.Values;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Control.Common.Components.Microplate;
using Solrato.Platform20.Control.MethodBuilderModel.Factories;

namespace Solrato.Platform20.Control.MethodBuilderModel.PosSettings
{
    /// <summary>
    /// The parent group sits behind a shared IValue, so SetNewGroup changes what ParentGroup
    /// returns for anything reading that same value.
    /// </summary>
    public sealed class PositioningSubgroupModel
    {
        public PositioningSubgroupModel(IValue<PositioningGroup> group, PositionGroupType groupType, 
            string commandName, string stepName, CommandType commandType)
        {
            Group = group ?? throw new ArgumentNullException(nameof(group));
            GroupType = groupType;
            // The label is prefix, then name, then suffix. For example, WashSolution with
            // commandName "Load" gives "Wash solution for Load", and FlankingSolutionPredip gives
            // "Flanking solution for Load (Predip)".
            CommandName = Prefix(groupType, commandType) + commandName + Suffix(groupType);
            StepName = $"Step {stepName}";
            // A null or empty stepName is kept as it is, so StepName is never left as a bare "Step
            // ".
            if (string.IsNullOrEmpty(stepName)) {
                StepName = stepName;
            }
        }
        private IValue<PositioningGroup> Group { get; }
        public PositionGroupType GroupType { get; }
        public string CommandName { get; }
        public string StepName { get; }
        /// <summary>
        /// This reads the current value on each access rather than caching the group.
        /// </summary>
        public PositioningGroup ParentGroup => Group.GetValue();

        public void SetNewGroup(PositioningGroup group)
        {
            Group.SetValue(group);
        }
        
        /// <summary>
        /// Only the types listed here get a prefix. MixSolutionPredip and GeneralPredip fall to the
        /// default case and get no prefix, only a suffix.
        /// </summary>
        private static string Prefix(PositionGroupType GroupType, CommandType commandType)
        {
            switch (GroupType)
            {
                case PositionGroupType.FlankingSolution:
                case PositionGroupType.FlankingSolutionPredip:
                    return "Flanking solution for ";
                case PositionGroupType.MixPosition:
                    return "Mix position for ";
                case PositionGroupType.MixSolution:
                    return "Mixing solution for ";
                case PositionGroupType.WashSolution:
                    return "Wash solution for ";
                case PositionGroupType.ElutionSolution:
                    return "Eluent solution for ";
                case PositionGroupType.DepositionSolution:
                    return "Deposition solution for ";
                case PositionGroupType.ReturnPosition:
                    return "Target position for ";
                case PositionGroupType.General:
                    return "";
                default:
                    return "";
            }
        }
        
        /// <summary>
        /// The two predip kinds get different suffixes, so "Load" under MixSolutionPredip becomes
        /// "Load (Predip mix solution)".
        /// </summary>
        private static string Suffix(PositionGroupType GroupType)
        {
            switch (GroupType)
            {
                case PositionGroupType.GeneralPredip:
                case PositionGroupType.FlankingSolutionPredip:
                    return " (Predip)";
                case PositionGroupType.MixSolutionPredip:
                    return " (Predip mix solution)";
                default:
                    return "";
            }
        }
    }

    public readonly partial struct GroupColors: IEquatable<GroupColors>
    {
        /// <summary>
        /// With a colour alone there are no control types, so ShowDefault is true and ControlTypes
        /// is empty.
        /// </summary>
        public GroupColors(WellColor color): this(color, Enumerable.Empty<MethodRunInjectionControlType>())
        {
        }

        private IEnumerable<MethodRunInjectionControlType> AllControlTypes { get; }
        public WellColor DefaultColor { get; }
        /// <summary>
        /// The default colour is shown when no control types are given, or when None is among
        /// them.
        /// </summary>
        public bool ShowDefault => AllControlTypes.Any() == false ||
                                   AllControlTypes.Contains(MethodRunInjectionControlType.None);
        /// <summary>
        /// None is left out here because ShowDefault already stands for it.
        /// </summary>
        public IEnumerable<MethodRunInjectionControlType> ControlTypes => AllControlTypes.Where(
            c => c != MethodRunInjectionControlType.None);

        public override bool Equals(object obj)
        {
            return obj is GroupColors colors && Equals(colors);
        }

        /// <summary>
        /// Equality compares DefaultColor and the non-None control types in order. Two values
        /// that differ only in whether None is present compare equal, even though their
        /// ShowDefault may differ.
        /// </summary>
        public bool Equals(GroupColors other)
        {
            return DefaultColor == other.DefaultColor &&
                   ControlTypes.SequenceEqual(other.ControlTypes);
        }

        public override int GetHashCode()
        {
            // The hash combines DefaultColor with the filtered ControlTypes sequence, the same
            // data that Equals compares. Values that differ only by None therefore hash alike,
            // which keeps hashing consistent with equality.
            var hashCode = 767219264;
            hashCode = hashCode * -1521134295 + DefaultColor.GetHashCode();
            hashCode = CollectionHashCodes.GetHashCodeForSequence(ControlTypes, hashCode, -1521134295);
            return hashCode;
        }

        public static bool operator ==(GroupColors left, GroupColors right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(GroupColors left, GroupColors right)
        {
            return !(left == right);
        }
    }

    /// <summary>
    /// Each property change made through this model ends in a repositioning run, and moves among
    /// sibling groups go through the mover.
    /// </summary>
    public sealed class PositioningGroupModel: IPositionGroupPriorityChanger
    {
        public PositioningGroupModel(PositioningGroup group, GroupColors colors,
            IPositioningGroupMover mover, IPositioningSettingsModel settingsModel,
            IRepositioner repositioner, IEnumerable<PositioningSubgroupModel> subgroups)
        {
            Group = group ?? throw new ArgumentNullException(nameof(group));
            Mover = mover ?? throw new ArgumentNullException(nameof(mover));
            SettingsModel = settingsModel ?? throw new ArgumentNullException(nameof(settingsModel));
            ColorIndicator = colors;
            Repositioner = repositioner ?? throw new ArgumentNullException(nameof(repositioner));
            
            // The subgroups are copied once into a list, so later changes to the caller's sequence
            // do not reach Subgroups. A null sequence throws here.
            Subgroups = subgroups?.ToList() ?? throw new ArgumentNullException(nameof(subgroups));
            
            // Each value reads and writes one property of the group through the given lambdas.
            // Each one's listener calls OnChange, so setting pooling, direction or vial affinity
            // starts a positioning run.
            IsPooled = RepositoryValue.Create(group, g => g.PoolingAllowed, (g, v) => g.PoolingAllowed = v)
                .WithListener(OnChange);

            PositioningDirection = RepositoryValue.Create(group, g => g.PositioningDirection,
                    (g, v) => g.PositioningDirection = v).WithListener(OnChange);

            VialAffinity = RepositoryValue.Create(group, g => g.VialAffinity, (g, v) => g.VialAffinity = v)
                .WithListener(OnChange);
        }

        public PositioningGroup Group { get; }
        private IPositioningGroupMover Mover { get; }
        private IRepositioner Repositioner { get; }
        public IPositioningSettingsModel SettingsModel { get; }
        
        public IValue<bool> IsPooled { get; }
        public IValue<PositioningDirection> PositioningDirection { get; }
        public IValue<VialAffinity> VialAffinity { get; }
        public IEnumerable<PositioningSubgroupModel> Subgroups { get; }
        
        
        public GroupColors ColorIndicator { get; }
        /// <summary>
        /// Each of these three methods passes Group to the mover and returns the mover's
        /// MovesPossible result unchanged.
        /// </summary>
        public MovesPossible GetAvailableMoves() => Mover.GetAvailableMoves(Group);

        public MovesPossible MoveDown() => Mover.MoveDown(Group);

        public MovesPossible MoveUp() => Mover.MoveUp(Group);

        /// <summary>
        /// The new value is ignored. Whichever of the three values changed, the whole layout is
        /// rerun through the repositioner.
        /// </summary>
        private void OnChange<T>(T _) => Repositioner.RunPositioning();
    }

    /// <summary>
    /// This holds the group model and dialog service as one non-null pair. Both constructor
    /// arguments are checked and throw when null.
    /// </summary>
    public sealed class PositioningGroupViewModelContext
    {
        public PositioningGroupViewModelContext(PositioningGroupModel positioningModel,
            IDialogService dialogService)
        {
            PositioningModel = positioningModel ?? throw new ArgumentNullException(nameof(positioningModel));
            DialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
        }
        
        public PositioningGroupModel PositioningModel { get; }
        public IDialogService DialogService { get; }
    }
}
