/*
 * Prerun state that adds string-to-int tables for report point ids in a curve and for cycle data
 * ids.
 */
using System.Collections.Generic;
namespace Solrato.Platform20.Control.MethodRun.InstrumentCommands
{
  internal class AProgPrerunState : CommandBlockPrerunState
  {
    internal Dictionary<string, int> UsedReportPointIdsInCurve;
    internal Dictionary<string, int> UsedCycleDataIds;
  }
}
