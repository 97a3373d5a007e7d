using System.IO;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportPresentation
{
    /// <inheritdoc cref="PresentationSlide" />
    public interface IPresentationSlide
    {
        /// <inheritdoc cref="PresentationSlide.CreateImageReference(Stream)" />
        ImageReference CreateImageReference(Stream imageStream);

        /// <inheritdoc cref="PresentationSlide.Append(RectangularShape)" />
        void Append(RectangularShape shape);
        
        /// <inheritdoc cref="PresentationSlide.Append(LineShape)" />
        void Append(LineShape shape);
        
        /// <inheritdoc cref="PresentationSlide.Append(ImageShape)" />
        void Append(ImageShape shape);
        
        /// <inheritdoc cref="PresentationSlide.Append{T}(TableShape{T})" />
        void Append<T>(TableShape<T> shape);
        
        /// <inheritdoc cref="PresentationSlide.Append(ChartShape)" />
        void Append(ChartShape shape);
    }
}
