namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportPresentation
{
    /// <inheritdoc cref="TableShapeColumn{T}" />
    public interface ITableShapeColumn<in T>
    {
        /// <inheritdoc cref="TableShapeColumn{T}.IsRowHeader" />
        bool IsRowHeader { get; }
        
        /// <inheritdoc cref="TableShapeColumn{T}.Width" />
        int Width { get; }
        
        /// <inheritdoc cref="TableShapeColumn{T}.HeaderContent" />
        PresentationParagraph HeaderContent();
        
        /// <inheritdoc cref="TableShapeColumn{T}.CellContent" />
        PresentationParagraph CellContent(T row);
    }
}
