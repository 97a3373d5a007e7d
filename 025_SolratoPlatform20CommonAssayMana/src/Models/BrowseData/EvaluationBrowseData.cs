/*
 * Browse row for an evaluation, keyed by the shared Id through EvaluationId and carrying version
 * and GxP flags. The GxP flag alone picks between the regulated and the plain evaluation label.
 */
using System;
using Solrato.Platform20.Common.AssayManagement.Interfaces;

namespace Solrato.Platform20.Common.AssayManagement.Models.BrowseData
{
    public class EvaluationBrowseData : BrowseDataBase
    {
        public Guid EvaluationId
        {
            get => Id;
            set => Id = value;
        }

        public int? EvaluationVersion { get; set; }

        public bool IsReadOnlyVersion { get; set; }

        public bool IsDraftVersion { get; set; }

        public bool IsGxPEvaluation { get; set; }

        public ArtifactStatus ArtifactStatus { get; set; }

        public override string TypeDisplayString => IsGxPEvaluation ? "Regulated evaluation" : "Evaluation";
    }
}
