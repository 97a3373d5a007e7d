/*
 * Table variant for kinetics and affinity results that adds a serialized list of acceptance
 * states, empty at start, to a base table created with a name.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects
{
    [DataContract]
    public class ReportTableKineticsAffinity : ReportTable
    {
        [DataMember]
        public List<AcceptanceState> AcceptanceStates { get; set; } = new List<AcceptanceState>();

        public ReportTableKineticsAffinity(string name) : base(name)
        {
        }
    }
}
