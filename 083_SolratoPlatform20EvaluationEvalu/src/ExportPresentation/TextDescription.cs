/*
 * Font description (typeface, size, colour, style) that can also measure how wide a string
 * renders. All instances share one Graphics made from a 1×1 bitmap, used only for MeasureString,
 * and a static lock serialises every measurement because a GDI+ Graphics object must not be used
 * from several threads at once.
 */
using System.Drawing;
using System.Drawing.Imaging;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportPresentation
{
    public class TextDescription
    {
        private static readonly Graphics FakeGraphicsForMeassurements = Graphics.FromImage(new Bitmap(1, 1));
        private static readonly object MeassurementLock = new object();
        private Font _font;

        public string TypeFace { get; }
        public int FontSize { get; }
        public Color Color { get; }
        public FontStyle Style { get; }

        public TextDescription(string typeFace, int fontSize, Color color) : this(typeFace, fontSize, color, FontStyle.Regular)
        {
        }

        public TextDescription(string typeFace, int fontSize, Color color, FontStyle style)
        {
            TypeFace = typeFace;
            FontSize = fontSize;
            Color = color;
            Style = style;
        }

        public float MeassureWidth(string text)
        {
            // The Font is created on the first measurement from TypeFace and FontSize, then reused
            // by this instance.
            if (_font == null)
            {
                _font = new Font(TypeFace, FontSize);
            }

            lock (MeassurementLock)
            {
                return FakeGraphicsForMeassurements.MeasureString(text, _font).Width;
            }
        }
    }
}
