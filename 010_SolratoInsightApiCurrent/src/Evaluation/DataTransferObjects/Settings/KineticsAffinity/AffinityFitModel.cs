/*
 * Settings for an affinity fit: the model name, the time, position and window at which a response
 * is calculated, and the list of initial fit parameter values.
 */
using System.Collections.Generic;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.KineticsAffinity
{
  public class AffinityFitModel
  {
    public string Model { get; set; }
    
        
    public double CalculateResponseAtPositionTime { get; set; }
    
    public EnumData CalculateResponseAtPosition { get; set; }
    
    public int CalculateResponseAtPositionWindow { get; set; }
    
    public List<FitParameter> InitialValues { get; set; }
  }
}
