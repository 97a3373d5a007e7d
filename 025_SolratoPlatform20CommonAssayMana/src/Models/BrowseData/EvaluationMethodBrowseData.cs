/*
 * Browse row for an evaluation method: EvaluationMethodId reads and writes the base Id, and its
 * label is fixed.
 */
using System;

namespace Solrato.Platform20.Common.AssayManagement.Models.BrowseData
{
    public class EvaluationMethodBrowseData : BrowseDataBase
    {
        public Guid EvaluationMethodId
        {
            get => Id;
            set => Id = value;
        }

        public override string TypeDisplayString => "Evaluation method";
    }
}
