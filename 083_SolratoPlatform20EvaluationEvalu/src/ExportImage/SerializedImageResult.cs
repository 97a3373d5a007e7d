/*
 * Holds a PNG stream with the rendered element's width and height rounded to whole pixels, as
 * produced by SerializeImageWithSize.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportImage
{
    using System.IO;

    public class SerializedImageResult
    {
        public SerializedImageResult(MemoryStream imageStream, int width, int height)
        {
            ImageStream = imageStream;
            Width = width;
            Height = height;
        }

        public MemoryStream ImageStream { get; }

        public int Width { get; }

        public int Height { get; }
    }
}
