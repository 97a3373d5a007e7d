/*
 * Holds the list of per-control entries used by the RMax adjustment for ligand decay.
 */
using System.Collections.Generic;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.KineticsAffinity
{
  public class AdjustRMaxForLigandDecaySettings
  {
    public List<AdjustmentForControl> AdjustmentForControls { get; set; }
  }
}
