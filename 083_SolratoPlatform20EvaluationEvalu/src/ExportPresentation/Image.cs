/*
 * ImageShape places an image, named by an ImageReference id, at a pixel rectangle; ImageReference
 * can only be constructed inside this assembly because its constructor is internal.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportPresentation
{
    public class ImageReference
    {
        public string Id { get; }

        internal ImageReference(string id)
        {
            Id = id;
        }
    }


    public class ImageShape
    {
        public int X { get; }
        public int Y { get; }
        public int Width { get; }
        public int Height { get; }

        public ImageReference Image { get; }

        /// <summary>
        /// Splits the Rectangle into its four numbers and forwards them.
        /// </summary>
        public ImageShape(System.Drawing.Rectangle extent, ImageReference image)
            : this(extent.X, extent.Y, extent.Width, extent.Height, image)
        {
        }

        public ImageShape(int x, int y, int width, int height, ImageReference image)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
            Image = image;
        }
    }
}
