namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// Internal interface for annotation: the drawing passes and axis members the chart uses.
    /// </summary>
    internal interface IAnnotationInternal : IAnnotation, IDrawingElement, IDrawingAxisElement
    {
    }
}
