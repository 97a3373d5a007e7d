/*
 * Run source data held as two flat lists, curves and runs, both created empty by the constructor.
 * RunId and RunNumber appear on both sides.
 */
using System.Collections.Generic;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.RunSourceData
{
    public class RunData
    {
        public RunData()
        {
            Curves = new List<RunCurve>();
            Runs = new List<Run>();
        }
        public List<RunCurve> Curves { get; set; }
        public List<Run> Runs { get; set; }
    }
}
