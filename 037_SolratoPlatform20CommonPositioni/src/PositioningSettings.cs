/*
 * Keeps the settings used to place solutions into plate positions, along with a list of named
 * positioning groups. Each GroupFor method looks up a group by its GroupId and, if none is found,
 * creates one with a fixed pooling flag, direction and group type. CreateGroup appends the new
 * group to Groups and gives it an index one above the highest existing index of the same type. A
 * group's order is its 1-based position in Groups, cached by PrecomputeGroupOrders. GetGroupOrder
 * reads only that cache, so the cache has to be rebuilt after Groups changes (for example after
 * MoveGroupFirst).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Resources.Attributes;
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Common.Positioning
{
    public class PositioningSettings
    {
        /// <summary>
        /// Maps each group to its 1-based position in Groups as of the last PrecomputeGroupOrders
        /// call, using the key equality that PositioningGroup defines.
        /// </summary>
        private readonly Dictionary<PositioningGroup, int> _groupOrder = new Dictionary<PositioningGroup, int>();
        public PositioningSettings()
        {
            // With this default strategy MaximizeTrayUsage is false.
            FullPlateStrategy = FullPlateStrategy.ContinueWithSamePlatePositionInNextTray;
            PreventSplitOfConcentrationSeries = false;
            Groups = new List<PositioningGroup>();
            PlateDefinitions = new List<PlateDefinition>();
            LigandGroupNumber = 0;
        }

        [CompareIgnore]
        public int LigandGroupNumber { get; set; }

        /// <summary>
        /// Group types that GroupForCommand places starting from BottomLeft; every other type
        /// starts from BottomRight.
        /// </summary>
        static readonly List<PositioningGroupType> BottomLeftTypes = new List<PositioningGroupType>
        {
            PositioningGroupType.AbaSolution,
            PositioningGroupType.Analyte,
            PositioningGroupType.General,
            PositioningGroupType.SingleCycleKinetics,
            PositioningGroupType.ImmobilizationWash,
            PositioningGroupType.Ligand,
            PositioningGroupType.ImmobilizationInjection,
            PositioningGroupType.DualA,
            PositioningGroupType.DualB
        };
        /// <summary>
        /// Group types whose groups, when created by GroupForCommand, allow pooling.
        /// </summary>
        static readonly List<PositioningGroupType> PooledTypes = new List<PositioningGroupType>
        {
            PositioningGroupType.Wash,
            PositioningGroupType.Capture,
            PositioningGroupType.Regeneration,
            PositioningGroupType.Enhancement,
            PositioningGroupType.ImmobilizationWash,
            PositioningGroupType.ImmobilizationInjection
        };
        /// <summary>
        /// Group types that share one "&lt;commandType&gt;DefaultGroup" per command type instead of
        /// getting a new group on every call. SolventCorrection is shared here, but it is not
        /// pooled and starts from BottomRight.
        /// </summary>
        static readonly List<PositioningGroupType> DefaultGroupedGroupTypes = new List<PositioningGroupType>
        {
            PositioningGroupType.Wash,
            PositioningGroupType.Capture,
            PositioningGroupType.Regeneration,
            PositioningGroupType.Enhancement,
            PositioningGroupType.SolventCorrection
        };

        public FullPlateStrategy FullPlateStrategy { get; set; }
        public bool PreventSplitOfConcentrationSeries { get; set; }
        public List<PositioningGroup> Groups { get; set; } 
        public List<PlateDefinition> PlateDefinitions { get; set; }
        public int DefinedNumberOfTrays { get; set; }
        public PositioningVialRowDirection VialRowDirection { get; set; }
        public PositioningMode PositioningMode { get; set; }
        public List<Positions.HotelPosition> ExcludedPositions { get; set; } = new List<Positions.HotelPosition>();
        public bool PositionSeriesInDifferentRowsOrColumns { get; set; }
        /// <summary>
        /// True only for ContinueWithOtherPlateInSameTray.
        /// </summary>
        public bool MaximizeTrayUsage => FullPlateStrategy == FullPlateStrategy.ContinueWithOtherPlateInSameTray;

        /// <summary>
        /// Mix wells use "MixWells": not pooled, TopRight, EmptyMix. Otherwise the group is
        /// "MixSolutionWells": pooled, TopLeft, MixWith.
        /// </summary>
        public PositioningGroup GroupForMix(bool isMixWell)
        {
            var group = FindGroup(isMixWell ? "MixWells" : "MixSolutionWells");
            return group ?? CreateGroup(isMixWell ? "MixWells" : "MixSolutionWells",
                                                    !isMixWell,
                                                    isMixWell ? PositioningDirection.TopRight : PositioningDirection.TopLeft,
                                                    isMixWell ? PositioningGroupType.EmptyMix : PositioningGroupType.MixWith);
        }

        public PositioningGroup GroupForImmobilizationMixWell()
        {
            return FindGroup("MixWell") ??
                   CreateGroup("MixWell", false, PositioningDirection.BottomLeft, PositioningGroupType.EmptyMix);
        }

        /// <summary>
        /// With commandType "X" and type Wash, every call returns the same "XDefaultGroup". With
        /// type Analyte and nameAndIdentifier "A1", every call creates another "NewGroupA1", and
        /// FindGroup then returns the first of these.
        /// </summary>
        public PositioningGroup GroupForCommand(string commandType, string nameAndIdentifier, PositioningGroupType groupType)
        {
            var identifier = DefaultGroupedGroupTypes.Contains(groupType)
                                      ? commandType + "DefaultGroup"
                                      : "NewGroup" + nameAndIdentifier;

            if (DefaultGroupedGroupTypes.Contains(groupType))
            {
                var group = FindGroup(identifier);
                if(group != null)
                    return group;
            }

            return CreateGroup(identifier,
                PooledTypes.Contains(groupType),
                BottomLeftTypes.Contains(groupType) ? PositioningDirection.BottomLeft : PositioningDirection.BottomRight,
                groupType);
        }

        /// <summary>
        /// All ligand calls share the single "Ligand0" group. Each other solution gets its own
        /// pooled group named after the solution, and the null check applies only on that path.
        /// </summary>
        public PositioningGroup GroupForImmobilizationCommand(string solutionName, bool isLigand)
        {
            if (isLigand)
            {
                return FindGroup("Ligand0") ??
                       CreateGroup("Ligand0", false, PositioningDirection.BottomLeft, PositioningGroupType.Ligand);
            }

            if (solutionName == null)
            {
                throw new ArgumentNullException("solutionName");
            }

            return FindGroup(solutionName) ??
                   CreateGroup(solutionName, true, PositioningDirection.BottomLeft, PositioningGroupType.ImmobilizationInjection);
        }

        public PositioningGroup GroupForFlankingSolution()
        {
            var group = FindGroup("FlankingSolutionGroup");

            return group ?? CreateGroup("FlankingSolutionGroup", true, PositioningDirection.BottomRight, PositioningGroupType.AbaFlankingSolution);
        }

        /// <summary>
        /// Returns the first group whose GroupId equals name exactly. A null name returns null
        /// instead of being compared.
        /// </summary>
        public PositioningGroup FindGroup(string name)
        {
            return name == null ? null : Groups.FirstOrDefault(g => g.GroupId.Equals(name));
        }

        public PositioningGroup CreateGroup(string name, bool poolingAllowed, PositioningDirection direction, PositioningGroupType groupType)
        {
            var group = new PositioningGroup(name, groupType) { PoolingAllowed = poolingAllowed, PositioningDirection = direction, GroupIndex = GetGroupIndex(groupType) };
            Groups.Add(group);
            return group;
        }

        /// <summary>
        /// If the existing Analyte groups have indexes 0 and 2, a new Analyte group gets 3. If a
        /// type has no groups yet, its first group gets 0.
        /// </summary>
        private int GetGroupIndex(PositioningGroupType groupType)
        {
            var groups = Groups.FindAll(g => g.GroupType == groupType);
            return groups.Count == 0 ? 0 : groups.Max(g => g.GroupIndex) + 1;
        }

        /// <summary>
        /// If the group is not in the list, Remove does nothing and the group is still inserted at
        /// the front.
        /// </summary>
        public void MoveGroupFirst(PositioningGroup positionGroup)
        {
            Groups.Remove(positionGroup);
            Groups.Insert(0, positionGroup);
        }

        #region Optimization
        /// <summary>
        /// Gives the groups orders 1 through Groups.Count in list order.
        /// </summary>
        public void PrecomputeGroupOrders()
        {
            _groupOrder.Clear();
            for (var i = 0; i < Groups.Count; i++)
            {
                _groupOrder.Add(Groups[i], i + 1);
            }
        }

        /// <summary>
        /// A group not in the cache sorts after all cached groups, at Groups.Count + 1.
        /// </summary>
        internal int GetGroupOrder(PositioningGroup group)
        {
            if (_groupOrder.TryGetValue(group, out var order))
            {
                return order;
            }

            return Groups.Count + 1;
        }
        #endregion
    }
}
