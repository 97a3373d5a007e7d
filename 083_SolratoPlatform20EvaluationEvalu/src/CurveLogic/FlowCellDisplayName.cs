/*
 * Maps each FlowCellType to its short display label, such as "2-1" for TwoSubtractedWithOne.
 * Subtracted cells always put the higher-numbered cell first. Lookup uses the dictionary indexer,
 * so a FlowCellType value missing from the map throws KeyNotFoundException rather than returning a
 * default.
 */
using System.Collections.Generic;

using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic
{
   public static class FlowCellDisplayName
   {
      private static readonly Dictionary<FlowCellType, string> Map =
         new Dictionary<FlowCellType, string>
         {
            {FlowCellType.One, "1"},
            {FlowCellType.Two, "2"},
            {FlowCellType.TwoSubtractedWithOne, "2-1"},
            {FlowCellType.Three, "3"},
            {FlowCellType.Four, "4"},
            {FlowCellType.FourSubtractedWithThree, "4-3"},
            // for consistency and readability we want the same order in both case as in 4-3
            {FlowCellType.ThreeSubtractedWithOne, "3-1"},
            {FlowCellType.FourSubtractedWithOne, "4-1"}
         };

      public static string ToDisplayName(FlowCellType flowCell)
      {
         return Map[flowCell];
      }
   }
}
