/*
 * A model named by string, plus its list of FitParameter initial values.
 */
using System.Collections.Generic;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.KineticsAffinity
{
    public class KineticsFitModel
    {
        public string Model { get; set; }
        public List<FitParameter> InitialValues { get; set; }
    }
}
