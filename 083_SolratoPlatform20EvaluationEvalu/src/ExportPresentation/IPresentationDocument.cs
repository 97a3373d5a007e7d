using System;
using System.Drawing;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportPresentation
{
    /// <inheritdoc cref="PresentationDocument" />
    public interface IPresentationDocument : IDisposable
    {
        /// <inheritdoc cref="PresentationDocument.SlideExtent" />
        Rectangle SlideExtent { get; }

        /// <inheritdoc cref="PresentationDocument.AddSlide()" />
        IPresentationSlide AddSlide();

        /// <inheritdoc cref="PresentationDocument.AddSlide(Color)" />
        IPresentationSlide AddSlide(Color backgroundColor);
    }
}
