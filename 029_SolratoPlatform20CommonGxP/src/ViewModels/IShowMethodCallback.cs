/*
 * Opens a run or evaluation method by published procedure id and version, or a run method by run
 * id.
 */
using System;

namespace Solrato.Platform20.Common.GxP.ViewModels
{
    public interface IShowMethodCallback
    {
        void ShowRunMethod(Guid publishedProcedureId, int version);
        void ShowEvaluationMethod(Guid publishedProcedureId, int version);
        void ShowRunMethod(Guid runId);
    }
}
