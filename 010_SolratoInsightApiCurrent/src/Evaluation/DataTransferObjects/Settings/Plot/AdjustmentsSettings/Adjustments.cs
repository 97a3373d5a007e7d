/*
 * Groups the plot adjustments: four flags mark whether blank subtraction, molecular weight,
 * capture ligand and control adjustments are active, and two lists carry the per-entry settings
 * for blank subtraction and control adjustment.
 */
using System.Collections.Generic;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Plot.AdjustmentsSettings
{
  public class Adjustments
  {
    public bool IsActiveBlankSubtraction { get; set; }
    
    public bool IsActiveMolecularWeightAdjustment { get; set; }
    
    public bool IsActiveCaptureLigandAdjustment { get; set; }
    
    public bool IsActiveAdjustmentForControls { get; set; }

    public List<BlankSubtractionSettingsItem> BlankSubtractionSettings { get; set; }

    public List<AdjustmentForControlsSettings> AdjustmentForControlsSettings { get; set; }
  }
}
