/*
 * Carries the outcome of saving an evaluation: whether it succeeded and the chosen name, folder
 * and description. The outcome is fixed at construction, while the EvaluationLocation stays
 * mutable.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Common.AssayManagement.Business.AssayManager
{
    public class SaveEvaluationDialogResult
    {
        public bool Successful { get; private set; }
        public EvaluationLocation Location { get; private set; }

        public SaveEvaluationDialogResult(bool successful, EvaluationLocation location)
        {
            Successful = successful;
            Location = location;
        }
    }

    public class EvaluationLocation
    {
        public string Name { get; set; }
        public Guid FolderId { get; set; }
        public string Description { get; set; }

        public EvaluationLocation()
        {
        }
    }
}
