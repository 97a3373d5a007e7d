/*
 * Identity and provenance of one evaluation: name, id, version, status, database location, path,
 * last modifier and software. EvaluationId is a Guid that stays Guid.Empty until set, and
 * DateModified is an unparsed string.
 */
using System;
 // ReSharper disable CheckNamespace

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.EvalProperties
{
    public class EvaluationInfo
    {
        public string Name { get; set; }
        public Guid EvaluationId { get; set; }
        public string Version { get; set; }
        public string Status { get; set; }
        public string DatabaseServerName { get; set; }
        public string DatabaseId { get; set; }
        public string Path { get; set; }
        public string ModifiedBy { get; set; }
        public string IdentityName { get; set; }
        public string DateModified { get; set; }
        public string SoftwareVersion { get; set; }
        public string SoftwareName { get; set; }
    }
}
