/*
 * Adds to a run curve its injection markers with a visibility flag and an epitope binning section,
 * all part of the data contract.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects
{
    [DataContract]
    public class ReportCurveRunSensorgram : ReportCurveRun
    {        
        [DataMember]
        public List<ReportInjection> Injections { get; set; }

        [DataMember]
        public bool IsInjectionsVisible { get; set; }

        [DataMember]
        public ReportEpitopeBinning EpitopeBinning { get; set; }
    }
}
