/*
 * Read-only, disposable set of image view models with a Reset operation.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportImage
{
    public interface IImageViewModelCollection : IReadOnlyCollection<IImageViewModel>, IDisposable
    {
        void Reset();
    }
}
