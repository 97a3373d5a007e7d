/*
 * Lays out and draws the headers along one axis of a table, and turns clicks on that header strip
 * into header indices. Only headers in the transformer's visible range are handled, from its min
 * index up to but not including its max. GetDesiredSize measures the widest visible header text to
 * decide how thick the strip should be. Draw stores the target rectangle and paints each header as
 * a white cell with its text. A horizontal axis draws its headers in a coordinate system rotated
 * by -90 degrees, so the text runs vertically. OnClick maps a position back to an absolute index
 * by adding the start of the visible range.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Solrato.Platform20.Evaluation.EpitopeBinningPresentation.HeatMapInterface;
using Solrato.Platform20.Common.JalviRo.Api;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel
{
    internal class TableAxis
    {
        /// <summary>
        /// Bounds that GetFontSize clamps to, in device-independent units.
        /// </summary>
        private const Double MinTableHeaderFontSize = 8d;
        private const Double MaxTableHeaderFontSize = 15d;
        /// <summary>
        /// Fraction of the header cell's width used as a left inset; the same fraction is also
        /// taken off the text's maximum width.
        /// </summary>
        private const Double HeaderPaddingFactorWidth = 0.1;
        private const Double HeaderPaddingFactorHeight = 0.0;
        /// <summary>
        /// Share of the available size across the axis that a header strip may take; GetDesiredSize
        /// clamps it against HeaderMinSize and HeaderMaxSize.
        /// </summary>
        private const Double HeaderSizeFactor = 0.25;
        private const Double HeaderMinSize = 90d;
        private const Double HeaderMaxSize = 300d;
        /// <summary>
        /// The widest text is multiplied by this factor, with at least 10 units added, to leave
        /// room around it.
        /// </summary>
        private const double TextMarginFactor = 1.2;

        public ITableAxis TableAxisData
        {
            get;
        }

        /// <summary>
        /// Set on every Draw to the rectangle that was last drawn into.
        /// </summary>
        public Rect HeaderRetangle
        {
            get; set;
        }

        public TableAxis(ITableAxis tableAxisData, Boolean horizontal)
        {
            TableAxisData = tableAxisData;
            Horizontal = horizontal;
        }

        public void Draw(DrawingContext context, SquareEnforcingTableAxisTransformer transformer, ITextFactory textFactory, Rect finalRectangle)
        {
            HeaderRetangle = finalRectangle;

            DrawHeaders(context, transformer, textFactory, finalRectangle);
        }

        /// <summary>
        /// Expects a position relative to the header strip and divides it by the cell size. For
        /// example, a cell width of 20, HorizontalMin 5 and X 45 give 45/20 = 2, and 2 + 5 = 7.
        /// Nothing is reported while the visible range is empty.
        /// </summary>
        public void OnClick(Point position, SquareEnforcingTableAxisTransformer transformer)
        {
            Size cellSize = transformer.CellSize;
            int offset = Horizontal ? transformer.HorizontalMin : transformer.VerticalMin;

            if ((Horizontal ? transformer.HorizontalMax : transformer.VerticalMax) - offset <= 0)
                return;
            // The (int) cast truncates toward zero, so any point inside a cell maps to that cell.
            int index = Horizontal ? (int)(position.X / cellSize.Width) : (int)(position.Y / cellSize.Height);
            index = index + offset;
            TableAxisData.HeaderClicked(index);
        }

        public Boolean Horizontal
        {
            get;
        }

        /// <summary>
        /// Returns the header strip's thickness, or 0 to hide it. For a horizontal axis with an
        /// available height of 400 and a widest text of 50: dimension = 100, textMaxWidth = max(60,
        /// 60) = 60, actual = max(90, 100) = 100, and the clamped value is min(300, 100, 60) = 60.
        /// The result is min(100, 60) = 60, which is at least 30, so it is kept.
        /// </summary>
        public double GetDesiredSize(Size sizeAvailable, SquareEnforcingTableAxisTransformer transformer, ITextFactory textFactory)
        {
            if (TableAxisData == null || TableAxisData.NumHeaders == 0)
            {
                return 0;
            }
            // The font size is always derived from the cell height, for both orientations.
            Double desiredFontSize = GetFontSize(transformer.CellSize.Height);
            int min = Horizontal ? transformer.HorizontalMin : transformer.VerticalMin;
            int max = Horizontal ? transformer.HorizontalMax : transformer.VerticalMax;
            // Enumerable.Range needs max >= min. If max equals min the sequence is empty and Max
            // throws.
            double maxTextSize = Enumerable.Range(min, max - min)
                                               .Select(i => TableAxisData.GetText(i))
                                               .Max(text => textFactory.FormattedText(text, desiredFontSize).Width);

            double dimension = (Horizontal ? sizeAvailable.Height : sizeAvailable.Width) * HeaderSizeFactor;
            double textMaxWidth = Math.Max(maxTextSize * TextMarginFactor, maxTextSize + 10);
            double actual = Math.Max(HeaderMinSize, dimension);
            var unboundedDimension = Math.Min(HeaderMaxSize, Math.Min(actual, textMaxWidth));
            unboundedDimension = double.IsInfinity(unboundedDimension) ? 0 : unboundedDimension;

            var result = Math.Min(dimension, unboundedDimension);
            // A result below 30 survives only if it still fits the widest text. For example, an
            // available height of 80 gives dimension 20; with text 50 wide, 20 < 30 and 20 < 50,
            // so 0 is returned.
            return result >= 30 || result >= maxTextSize
                ? result
                : 0;

        }

        /// <summary>
        /// Scales the font to two thirds of the height, clamped to 8..15. Height 18 gives 12,
        /// height 6 gives 8, and height 30 gives 15.
        /// </summary>
        private static double GetFontSize(double height)
        {
            return Math.Min(MaxTableHeaderFontSize, Math.Max(height / 1.5, MinTableHeaderFontSize));
        }

        /// <summary>
        /// Stacks one header cell per visible index at y = (i - min) * cell height in local
        /// coordinates. For a horizontal axis, the rotation turns that stack into columns along x.
        /// </summary>
        private void DrawHeaders(DrawingContext context, SquareEnforcingTableAxisTransformer transformer, ITextFactory textFactory, Rect finalRectangle)
        {
            Size headerRenderAreaSize = GetHeaderRenderAreaSize(transformer, finalRectangle.Size);
            int min = Horizontal ? transformer.HorizontalMin : transformer.VerticalMin;
            int max = Horizontal ? transformer.HorizontalMax : transformer.VerticalMax;

            // Must be paired with ResetTransform after the loop, or the rotation would stay
            // applied to later drawing on this context.
            SetTransform(context, finalRectangle);

            for (int i = min; i < max; i++)
            {
                CreateHeader(context, textFactory, TableAxisData.GetText(i),
                    new Rect(new Point(0, (i - min) * headerRenderAreaSize.Height), headerRenderAreaSize));
            }

            ResetTransform(context);
        }

        private void SetTransform(DrawingContext context, Rect finalRectangle)
        {
            if (Horizontal)
            {
                // Later pushes apply first, so a point (x, y) is translated to (x - H, y) and then
                // rotated to (y, H - x), where H is the rectangle's height. Text therefore reads
                // bottom to top, and local y becomes x.
                context.PushTransform(new RotateTransform(-90, 0, 0));
                context.PushTransform(new TranslateTransform(-finalRectangle.Height, 0));
            }
        }

        private void ResetTransform(DrawingContext context)
        {
            if (Horizontal)
            {
                // Pops exactly the two transforms pushed by SetTransform for a horizontal axis.
                context.Pop();
                context.Pop();
            }
        }

        private static void CreateHeader(DrawingContext context, ITextFactory textFactory, string tobj, Rect renderArea)
        {
            // The white fill with no pen covers whatever lies beneath the cell before the text is
            // drawn.
            context.DrawRectangle(Brushes.White, null, renderArea);

            DrawText(textFactory, tobj, renderArea, context);
        }

        /// <summary>
        /// Sizes the font from the padded height, insets the text by 10% of the width, limits it to
        /// the remaining width and centers it vertically. For a 100x20 area: font = max(20/1.5, 8)
        /// = 13.3, MaxTextWidth = 90, and the text starts 10 units in.
        /// </summary>
        private static void DrawText(ITextFactory textFactory, string text, Rect renderArea, DrawingContext context)
        {
            double actualHeight = renderArea.Height - renderArea.Height * HeaderPaddingFactorHeight;
            FormattedText formattedText = textFactory.FormattedText(text, GetFontSize(actualHeight));
            formattedText.MaxTextWidth = renderArea.Width - renderArea.Width * HeaderPaddingFactorWidth;
            formattedText.MaxTextHeight = actualHeight;
            Point topLeft = renderArea.TopLeft + new Vector(renderArea.Width * HeaderPaddingFactorWidth, renderArea.Height / 2d - formattedText.Height / 2d);

            context.DrawText(formattedText, topLeft);

        }

        /// <summary>
        /// A vertical axis uses the full strip width by one cell height. A horizontal axis swaps
        /// these: the length is the rectangle's height, which lies along x after rotation, and the
        /// thickness is one cell width.
        /// </summary>
        private Size GetHeaderRenderAreaSize(SquareEnforcingTableAxisTransformer transformer, Size size)
        {
            Size cellSize = transformer.CellSize;

            if (!Horizontal)
            {
                return new Size(size.Width, cellSize.Height);
            }

            return new Size(size.Height, cellSize.Width);
        }
    }
}
