/*
 * Compares a freshly built set of curve groups with the previous set. Intersect and Except match
 * groups through the models' own Equals and GetHashCode, which for CurveGroupModel means the group
 * key; the selection and changed-group lookups compare keys directly. For new keys A and B and old
 * keys B and C, A is new, C is removed and B is checked for changed curves.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models
{
    public static class GroupingUpdateStrategy
    {
        public static IEnumerable<ICurveGroupModel> GetChangedGroupModels(List<ICurveGroupModel> newGroups, List<ICurveGroupModel> oldGroups)
        {
            // Intersect yields the instances from newGroups, so each result carries the new
            // curves, which are then checked against the old group that has the same key.
            return newGroups.Intersect(oldGroups).Where(g =>
            {
                var oldGroup = oldGroups.FirstOrDefault(og => og.GroupKey.Equals(g.GroupKey));
                return g.AnyCurvesDiffer(oldGroup?.AllCurves);
            });
        }

        public static IEnumerable<ICurveGroupModel> GetNewGroupModels(List<ICurveGroupModel> newGroups, List<ICurveGroupModel> oldGroups)
        {
            return newGroups.Except(oldGroups);
        }

        public static void ApplySelection(List<ICurveGroupModel> newGroups, List<ICurveGroupModel> oldGroups)
        {
            foreach (var group in newGroups)
            {
                var oldGroup = oldGroups.FirstOrDefault(g => g.GroupKey.Equals(group.GroupKey));
                // A group stays selected only if a previous group with its key was selected; a
                // group with no previous match is deselected.
                group.IsSelected = oldGroup is { IsSelected: true };
            }
        }

        public static IEnumerable<ICurveGroupModel> GetRemovedGroupModels(List<ICurveGroupModel> newGroups, List<ICurveGroupModel> oldGroups)
        {
            return oldGroups.Except(newGroups);
        }

        public static bool AnyAddedOrRemovedGroups(List<ICurveGroupModel> newGroups, List<ICurveGroupModel> oldGroups)
        {
            return GetNewGroupModels(newGroups, oldGroups).Any() || GetRemovedGroupModels(newGroups, oldGroups).Any();
        }

        public static IEnumerable<ICurveModel> GetChangedCurvesInChangedGroups(List<ICurveGroupModel> newGroups, List<ICurveGroupModel> oldGroups)
        {
            return newGroups.SelectMany(g => g.AllCurves).NotIntersect(oldGroups.SelectMany(g => g.AllCurves));
        }

        public static IEnumerable<ICurveModel> GetChangedCurves(IEnumerable<ICurveModel> newCurves, IEnumerable<ICurveModel> oldCurves)
        {
            return newCurves.NotIntersect(oldCurves);
        }
    }
};
