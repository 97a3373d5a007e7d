/*
 * Root of a serializable run summary: a list of assay step summaries, which the constructor
 * creates empty.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.Common.MethodBuilderModel.MethodSummary
{
    [DataContract]
    public class RunMethodSummary
    {
        [DataMember]
        public List<AssayStepSummary> AssayStepSummaries { get; set; }

        public RunMethodSummary()
        {
            AssayStepSummaries = new List<AssayStepSummary>();
        }
    }
}
