/*
 * Builds DrawingVisual objects that draw chart point labels from a LabelStyle supplying text,
 * typeface, size, brush, margin, placement and orientation. Each GetGeometryVisual overload
 * follows one path: GetFormattedText makes a FormattedText whose alignment comes from
 * GetTextAlignment, GetUpdatedCoordinates shifts the anchor off the point by the margin side
 * matching the placement, and a translate plus a rotate transform chosen from orientation and
 * placement position the text before it is drawn. The overloads differ in how many labels they
 * take and whether labels share one visual; one trims text to a width and one drops crowded
 * horizontal labels. No state is kept between calls.
 */
namespace Mimera.GALSATIX.Chart.PointLabels
{
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Media;

    /// <summary>
    ///     This class creates the visuals for the plot points labels
    /// </summary>
    internal static class LabelGeometry
    {
        /// <summary>
        /// Draws one label with the given labelText (not labelStyle.Text) at pt. If labelStyle is
        /// null the visual is still opened and closed, so the caller gets an empty visual rather
        /// than null.
        /// </summary>
        public static DrawingVisual GetGeometryVisual(LabelStyle labelStyle, Point pt, string labelText)
        {
            DrawingVisual drawingVisual = new DrawingVisual();
            // Only this overload sets these text options on the visual; they are inherited
            // properties, so the text drawn into this visual picks them up, while the other
            // overloads keep the defaults.
            drawingVisual.SetValue(TextOptions.TextRenderingModeProperty, TextRenderingMode.ClearType);
            drawingVisual.SetValue(TextOptions.TextFormattingModeProperty, TextFormattingMode.Display);

            // Content drawn through this context becomes the visual's drawing only when Close is
            // called below, and every Push must be matched by a Pop before that.
            DrawingContext drawingContext = drawingVisual.RenderOpen();

            if(labelStyle != null)
            {
                FormattedText formattedText = LabelGeometry.GetFormattedText(labelStyle, labelText);

                // The anchor is pt moved by one margin side, e.g. Top placement, pt (100, 50) and
                // Margin.Top 8 give (100, 42).
                Point labelCoordinates = LabelGeometry.GetUpdatedCoordinates(labelStyle, pt);

                double heightTranslation,
                       widthTranslation;

                // Offsets default to 0, so the rotation centre is the anchor itself unless a
                // branch sets them to half the text size, which is the centre of the text box.
                double rotationOffsetX = 0;
                double rotationOffsetY = 0;
                double rotationAngle = 0;
                // Chooses a shift and a rotation angle from orientation and placement; the shift
                // is applied after the rotation because of the order of the pushes below.
                switch(labelStyle.LabelOrientation)
                {
                    // Horizontal labels are never rotated; only the shift depends on placement.
                    case LabelOrientationAngle.Horizontal:

                        // Top, Bottom and Center centre the text box on the anchor: with width 40
                        // and height 12 at anchor (100, 42) the text covers (80, 36) to (120, 48).
                        if(labelStyle.LabelPlacement != LabelPlacementPosition.Left
                                 && labelStyle.LabelPlacement != LabelPlacementPosition.Right)
                        {
                            widthTranslation = (-1) * (formattedText.Width / 2);
                            heightTranslation = (-1) * (formattedText.Height / 2);

                            rotationAngle = 0;
                        }
                        else
                        {
                            // Left and Right
                            widthTranslation = 0;
                            // For Left and Right only the vertical centre moves: Right placement
                            // is left-aligned so the text starts at the anchor, Left placement is
                            // right-aligned by GetTextAlignment so it ends there, and either way
                            // the margin gap to the point is kept.
                            heightTranslation = (-1) * (formattedText.Height / 2);

                            rotationAngle = 0;
                        }

                        break;
                    // Vertical labels are turned by -90 degrees, so they read from bottom to top.
                    case LabelOrientationAngle.Vertical:
                        if(labelStyle.LabelPlacement == LabelPlacementPosition.Center
                                 || labelStyle.LabelPlacement == LabelPlacementPosition.Left
                                 || labelStyle.LabelPlacement == LabelPlacementPosition.Right)
                        {
                            // Center, Left and Right rotate about the text box centre and then
                            // shift left by half the width. For a left-aligned box 40 wide and 12
                            // tall at anchor (100, 50), the rotated box is 12 wide and 40 tall
                            // centred at (120, 56); the shift moves that centre to (100, 56).
                            widthTranslation = (-1) * (formattedText.Width / 2);
                            heightTranslation = 0;

                            rotationOffsetX = (formattedText.Width / 2);
                            rotationOffsetY = (formattedText.Height / 2);
                            rotationAngle = -90;
                        }
                        else
                        {
                            // Top and Bottom
                            widthTranslation = (-1) * (formattedText.Height / 2);
                            // Top and Bottom rotate about the anchor itself: a left-aligned Top
                            // label starts at the anchor and runs upward, a right-aligned Bottom
                            // label ends at the anchor and hangs below it. Shifting left by half
                            // the text height centres the rotated strip, whose width equals that
                            // height, on the anchor's x.
                            heightTranslation = 0;

                            rotationAngle = -90;
                        }

                        break;
                    // Any other orientation keeps rotationAngle at 0, so the rotate transform
                    // changes nothing and the text is only shifted left by half its width with its
                    // top edge at the anchor's y.
                    default:
                        widthTranslation = (-1) * (formattedText.Width / 2);
                        heightTranslation = 0;

                        rotationOffsetX = (formattedText.Width / 2);
                        rotationOffsetY = (formattedText.Height / 2);
                        break;
                }

                // The translate is pushed first and the rotate second, so drawn coordinates are
                // rotated first and then translated; swapping the pushes would rotate the shift
                // vector as well, turning the horizontal shift of a vertical label into a vertical
                // one.
                drawingContext.PushTransform(new TranslateTransform(widthTranslation, heightTranslation));
                drawingContext.PushTransform(new RotateTransform(rotationAngle, labelCoordinates.X + rotationOffsetX, labelCoordinates.Y + rotationOffsetY));

                // With TextAlignment Left the anchor is the text's top-left corner; with Right it
                // is the top-right corner.
                drawingContext.DrawText(formattedText, labelCoordinates);

                // Two pops undo the two pushes in reverse order so the context is balanced before
                // Close.
                drawingContext.Pop();
                drawingContext.Pop();
            }

            // Closing commits the drawing to the visual; it runs even when nothing was drawn.
            drawingContext.Close();

            return drawingVisual;
        }

        /// <summary>
        /// Same placement rules as the overload above, but the text always comes from
        /// labelStyle.Text and the visual keeps the default text rendering options.
        /// </summary>
        public static DrawingVisual GetGeometryVisual(LabelStyle labelStyle, Point pt)
        {
            DrawingVisual drawingVisual = new DrawingVisual();
            DrawingContext drawingContext = drawingVisual.RenderOpen();

            double rotationAngle = 0;

            if(labelStyle != null)
            {
                // A null labelStyle.Text yields an empty FormattedText, so the measurements below
                // still have values.
                FormattedText formattedText = LabelGeometry.GetFormattedText(labelStyle);

                Point labelCoordinates = GetUpdatedCoordinates(labelStyle, pt);

                double heightTranslation,
                       widthTranslation;

                double rotationOffsetX = 0;
                double rotationOffsetY = 0;
                // Same orientation cases as the first overload; see there for where each shift and
                // rotation puts the text.
                switch(labelStyle.LabelOrientation)
                {
                    case LabelOrientationAngle.Horizontal:

                        if(labelStyle.LabelPlacement != LabelPlacementPosition.Left
                                 && labelStyle.LabelPlacement != LabelPlacementPosition.Right)
                        {
                            widthTranslation = (-1) * (formattedText.Width / 2);
                            heightTranslation = (-1) * (formattedText.Height / 2);

                            rotationAngle = 0;
                        }
                        else
                        {
                            // Left and Right
                            widthTranslation = 0;
                            heightTranslation = (-1) * (formattedText.Height / 2);

                            rotationAngle = 0;
                        }

                        break;
                    case LabelOrientationAngle.Vertical:
                        if(labelStyle.LabelPlacement == LabelPlacementPosition.Center
                                 || labelStyle.LabelPlacement == LabelPlacementPosition.Left
                                 || labelStyle.LabelPlacement == LabelPlacementPosition.Right)
                        {
                            widthTranslation = (-1) * (formattedText.Width / 2);
                            heightTranslation = 0;

                            rotationOffsetX = (formattedText.Width / 2);
                            rotationOffsetY = (formattedText.Height / 2);
                            rotationAngle = -90;
                        }
                        else
                        {
                            // Top and Bottom
                            widthTranslation = (-1) * (formattedText.Height / 2);
                            heightTranslation = 0;

                            rotationAngle = -90;
                        }

                        break;
                    default:
                        widthTranslation = (-1) * (formattedText.Width / 2);
                        heightTranslation = 0;

                        rotationOffsetX = (formattedText.Width / 2);
                        rotationOffsetY = (formattedText.Height / 2);
                        break;
                }

                drawingContext.PushTransform(new TranslateTransform(widthTranslation, heightTranslation));
                drawingContext.PushTransform(new RotateTransform(rotationAngle, labelCoordinates.X + rotationOffsetX, labelCoordinates.Y + rotationOffsetY));

                drawingContext.DrawText(formattedText, labelCoordinates);

                drawingContext.Pop();
                drawingContext.Pop();
            }

            drawingContext.Close();

            return drawingVisual;
        }

        /// <summary>
        /// Draws labelStyle.Text at pt, first shortening it with a trailing ellipsis when its width
        /// reaches maxWidth. isTextWidthTrimmed reports whether shortening happened; it is reset to
        /// false at the start, so a null labelStyle leaves it false and returns an empty visual.
        /// </summary>
        public static DrawingVisual GetGeometryVisual(LabelStyle labelStyle, Point pt, double maxWidth, ref bool isTextWidthTrimmed)
        {
            DrawingVisual drawingVisual = new DrawingVisual();
            DrawingContext drawingContext = drawingVisual.RenderOpen();

            double rotationAngle = 0;

            isTextWidthTrimmed = false;
            if(labelStyle != null)
            {
                FormattedText formattedText = LabelGeometry.GetFormattedText(labelStyle);

                // The test uses >=, so text exactly maxWidth wide is shortened too.
                if(formattedText.Width >= maxWidth)
                {
                    // The number of characters to keep is estimated from the width of this fixed
                    // sample string measured in the label's own font, not from the label's real
                    // characters.
                    FormattedText dotFormattedText = new FormattedText("M...", CultureInfo.InvariantCulture, FlowDirection.LeftToRight, labelStyle.LabelTypeface, labelStyle.FontSize, labelStyle.LabelBrush)
                    {
                        TextAlignment = GetTextAlignment(labelStyle)
                    };
                    // maxWidth 50 and a sample 20 wide keep floor(50 / 20) = 2 characters, so the
                    // label becomes its first two characters followed by an ellipsis.
                    int noOfWord = (int)System.Math.Floor((maxWidth / dotFormattedText.Width));
                    dotFormattedText = null;
                    string trimmedTextString = "";

                    // When no character fits, only the ellipsis is shown if maxWidth is over 10;
                    // otherwise the label becomes the empty string and nothing visible is drawn.
                    if(noOfWord > 0)
                    {
                        trimmedTextString = formattedText.Text.Substring(0, noOfWord) + "...";
                    }
                    else if(maxWidth > 10)
                    {
                        trimmedTextString = "...";
                    }

                    // The shortened string is measured again with the same style and alignment, so
                    // the centring below uses the shortened width rather than the original one.
                    formattedText = new FormattedText(trimmedTextString, CultureInfo.InvariantCulture, FlowDirection.LeftToRight, labelStyle.LabelTypeface, labelStyle.FontSize, labelStyle.LabelBrush)
                    {
                        TextAlignment = GetTextAlignment(labelStyle)
                    };

                    // Set whenever the shortening branch runs, including when the result is empty.
                    isTextWidthTrimmed = true;
                }

                // Placement and rotation from here on match the first overload, applied to the
                // possibly shortened text.
                Point labelCoordinates = LabelGeometry.GetUpdatedCoordinates(labelStyle, pt);

                double heightTranslation,
                       widthTranslation;

                double rotationOffsetX = 0;
                double rotationOffsetY = 0;
                switch(labelStyle.LabelOrientation)
                {
                    case LabelOrientationAngle.Horizontal:

                        if(labelStyle.LabelPlacement != LabelPlacementPosition.Left
                                 && labelStyle.LabelPlacement != LabelPlacementPosition.Right)
                        {
                            widthTranslation = (-1) * (formattedText.Width / 2);
                            heightTranslation = (-1) * (formattedText.Height / 2);

                            rotationAngle = 0;
                        }
                        else
                        {
                            // Left and Right
                            widthTranslation = 0;
                            heightTranslation = (-1) * (formattedText.Height / 2);

                            rotationAngle = 0;
                        }

                        break;
                    case LabelOrientationAngle.Vertical:
                        if(labelStyle.LabelPlacement == LabelPlacementPosition.Center
                                 || labelStyle.LabelPlacement == LabelPlacementPosition.Left
                                 || labelStyle.LabelPlacement == LabelPlacementPosition.Right)
                        {
                            widthTranslation = (-1) * (formattedText.Width / 2);
                            heightTranslation = 0;

                            rotationOffsetX = (formattedText.Width / 2);
                            rotationOffsetY = (formattedText.Height / 2);
                            rotationAngle = -90;
                        }
                        else
                        {
                            // Top and Bottom
                            widthTranslation = (-1) * (formattedText.Height / 2);
                            heightTranslation = 0;

                            rotationAngle = -90;
                        }

                        break;
                    default:
                        widthTranslation = (-1) * (formattedText.Width / 2);
                        heightTranslation = 0;

                        rotationOffsetX = (formattedText.Width / 2);
                        rotationOffsetY = (formattedText.Height / 2);
                        break;
                }

                drawingContext.PushTransform(new TranslateTransform(widthTranslation, heightTranslation));
                drawingContext.PushTransform(new RotateTransform(rotationAngle, labelCoordinates.X + rotationOffsetX, labelCoordinates.Y + rotationOffsetY));

                drawingContext.DrawText(formattedText, labelCoordinates);

                drawingContext.Pop();
                drawingContext.Pop();
            }

            drawingContext.Close();

            return drawingVisual;
        }

        /// <summary>
        /// Draws labelStyle.Text once at every point, all into one shared visual; the visual is
        /// empty if labelStyle or points is null.
        /// </summary>
        public static DrawingVisual GetGeometryVisual(LabelStyle labelStyle, IList<Point> points, IList<string> labelTexts = null)
        {
            DrawingVisual drawingVisual = new DrawingVisual();
            DrawingContext drawingContext = drawingVisual.RenderOpen();

            if(labelStyle != null && points != null)
            {
                foreach(Point pointItr in points)
                {
                    FormattedText formattedText = LabelGeometry.GetFormattedText(labelStyle, labelStyle.Text);

                    Point labelCoordinates = GetUpdatedCoordinates(labelStyle, pointItr);

                    double heightTranslation,
                           widthTranslation;

                    double rotationOffsetX = 0;
                    double rotationOffsetY = 0;
                    double rotationAngle = 0;
                    switch(labelStyle.LabelOrientation)
                    {
                        case LabelOrientationAngle.Horizontal:

                            if(labelStyle.LabelPlacement != LabelPlacementPosition.Left
                                     && labelStyle.LabelPlacement != LabelPlacementPosition.Right)
                            {
                                widthTranslation = (-1) * (formattedText.Width / 2);
                                heightTranslation = (-1) * (formattedText.Height / 2);

                                rotationAngle = 0;
                            }
                            else
                            {
                                // Left and Right
                                widthTranslation = 0;
                                heightTranslation = (-1) * (formattedText.Height / 2);

                                rotationAngle = 0;
                            }

                            break;
                        case LabelOrientationAngle.Vertical:
                            if(labelStyle.LabelPlacement == LabelPlacementPosition.Center
                                     || labelStyle.LabelPlacement == LabelPlacementPosition.Left
                                     || labelStyle.LabelPlacement == LabelPlacementPosition.Right)
                            {
                                widthTranslation = (-1) * (formattedText.Width / 2);
                                heightTranslation = 0;

                                rotationOffsetX = (formattedText.Width / 2);
                                rotationOffsetY = (formattedText.Height / 2);
                                rotationAngle = -90;
                            }
                            else
                            {
                                // Top and Bottom
                                widthTranslation = (-1) * (formattedText.Height / 2);
                                heightTranslation = 0;

                                rotationAngle = -90;
                            }

                            break;
                        default:
                            widthTranslation = (-1) * (formattedText.Width / 2);
                            heightTranslation = 0;

                            rotationOffsetX = (formattedText.Width / 2);
                            rotationOffsetY = (formattedText.Height / 2);
                            break;
                    }

                    // Each label's transforms are pushed and popped inside the loop, so no shift
                    // or rotation carries over from one point to the next.
                    drawingContext.PushTransform(new TranslateTransform(widthTranslation, heightTranslation));
                    drawingContext.PushTransform(new RotateTransform(rotationAngle, labelCoordinates.X + rotationOffsetX, labelCoordinates.Y + rotationOffsetY));

                    drawingContext.DrawText(formattedText, labelCoordinates);

                    drawingContext.Pop();
                    drawingContext.Pop();
                }
            }

            drawingContext.Close();

            return drawingVisual;
        }

        /// <summary>
        /// Draws labels for several series into one visual. listPoints and labelTexts are parallel:
        /// series i uses labelTexts[i], and its k-th text is placed at points[k], so labelTexts
        /// needs an entry for every series and each text list must be no longer than its point
        /// list; points beyond the text count get no label.
        /// </summary>
        public static DrawingVisual GetGeometryVisual(LabelStyle labelStyle, IList<IList<Point>> listPoints
                                                      , IList<IList<string>> labelTexts)
        {
            DrawingVisual drawingVisual = new DrawingVisual();
            DrawingContext drawingContext = drawingVisual.RenderOpen();

            if(labelStyle != null && listPoints != null)
            {
                int index = 0;
                foreach(IList<Point> points in listPoints)
                {
                    // Builds the formatted texts for this series up front; index advances once per
                    // series to keep each text list paired with its point list.
                    List<FormattedText> formattedTexts = LabelGeometry.GetFormattedText(labelStyle, points, labelTexts[index++]);

                    int textIndex = 0;
                    foreach(FormattedText formattedText in formattedTexts)
                    {
                        // textIndex pairs the k-th formatted text with the k-th point of the same
                        // series.
                        Point labelCoordinates = GetUpdatedCoordinates(labelStyle, points[textIndex++]);

                        double heightTranslation,
                               widthTranslation;

                        double rotationOffsetX = 0;
                        double rotationOffsetY = 0;
                        double rotationAngle = 0;
                        switch(labelStyle.LabelOrientation)
                        {
                            case LabelOrientationAngle.Horizontal:

                                if(labelStyle.LabelPlacement != LabelPlacementPosition.Left
                                        && labelStyle.LabelPlacement != LabelPlacementPosition.Right)
                                {
                                    widthTranslation = (-1) * (formattedText.Width / 2);
                                    heightTranslation = (-1) * (formattedText.Height / 2);

                                    rotationAngle = 0;
                                }
                                else
                                {
                                    // Left and Right
                                    widthTranslation = 0;
                                    heightTranslation = (-1) * (formattedText.Height / 2);

                                    rotationAngle = 0;
                                }

                                break;
                            case LabelOrientationAngle.Vertical:
                                if(labelStyle.LabelPlacement == LabelPlacementPosition.Center
                                        || labelStyle.LabelPlacement == LabelPlacementPosition.Left
                                        || labelStyle.LabelPlacement == LabelPlacementPosition.Right)
                                {
                                    widthTranslation = (-1) * (formattedText.Width / 2);
                                    heightTranslation = 0;

                                    rotationOffsetX = (formattedText.Width / 2);
                                    rotationOffsetY = (formattedText.Height / 2);
                                    rotationAngle = -90;
                                }
                                else
                                {
                                    // Top and Bottom
                                    widthTranslation = (-1) * (formattedText.Height / 2);
                                    heightTranslation = 0;

                                    rotationAngle = -90;
                                }

                                break;
                            default:
                                widthTranslation = (-1) * (formattedText.Width / 2);
                                heightTranslation = 0;

                                rotationOffsetX = (formattedText.Width / 2);
                                rotationOffsetY = (formattedText.Height / 2);
                                break;
                        }

                        drawingContext.PushTransform(new TranslateTransform(widthTranslation, heightTranslation));
                        drawingContext.PushTransform(new RotateTransform(rotationAngle, labelCoordinates.X + rotationOffsetX, labelCoordinates.Y + rotationOffsetY));

                        drawingContext.DrawText(formattedText, labelCoordinates);

                        drawingContext.Pop();
                        drawingContext.Pop();
                    }
                }
            }

            drawingContext.Close();

            return drawingVisual;
        }

        /// <summary>
        /// Draws each dictionary entry with its own style into its own visual, returned in the
        /// dictionary's enumeration order; an empty dictionary gives an empty list. Each label's
        /// text is its style's Text.
        /// </summary>
        public static IList<DrawingVisual> GetGeometryVisual(Dictionary<Point, LabelStyle> pointsDict
                                                             , Dictionary<Point, PointMinMax> availableLimit)
        {
            List<DrawingVisual> visuals = new List<DrawingVisual>();

            if(pointsDict.Count != 0)
            {
                foreach(var pairs in pointsDict)
                {
                    // A new visual and context per entry, so each entry ends up as a separate
                    // visual in the returned list.
                    DrawingVisual drawingVisual = new DrawingVisual();
                    DrawingContext drawingContext = drawingVisual.RenderOpen();

                    Point point = pairs.Key;
                    LabelStyle labelStyle = pairs.Value;
                    Point labelCoordinates = GetUpdatedCoordinates(labelStyle, point);

                    FormattedText formattedText = LabelGeometry.GetFormattedText(labelStyle);

                    double heightTranslation,
                           widthTranslation;

                    double rotationOffsetX = 0;
                    double rotationOffsetY = 0;
                    double rotationAngle = 0;
                    // The same orientation and placement rules as the switch in the earlier
                    // overloads, written as if/else with a switch on placement for vertical
                    // labels; any orientation other than Horizontal or Vertical falls to the
                    // unrotated else branch.
                    if(labelStyle.LabelOrientation == LabelOrientationAngle.Horizontal)
                    {
                        if(labelStyle.LabelPlacement != LabelPlacementPosition.Left
                                 && labelStyle.LabelPlacement != LabelPlacementPosition.Right)
                        {
                            widthTranslation = (-1) * (formattedText.Width / 2);
                            heightTranslation = (-1) * (formattedText.Height / 2);

                            rotationAngle = 0;
                        }
                        else
                        {
                            // Left and Right
                            widthTranslation = 0;
                            heightTranslation = (-1) * (formattedText.Height / 2);

                            rotationAngle = 0;
                        }
                    }
                    else if(labelStyle.LabelOrientation == LabelOrientationAngle.Vertical)
                    {
                        switch(labelStyle.LabelPlacement)
                        {
                            case LabelPlacementPosition.Center:
                            case LabelPlacementPosition.Left:
                            case LabelPlacementPosition.Right:
                                widthTranslation = (-1) * (formattedText.Width / 2);
                                heightTranslation = 0;

                                rotationOffsetX = (formattedText.Width / 2);
                                rotationOffsetY = (formattedText.Height / 2);
                                rotationAngle = -90;
                                break;
                            default:
                                // Top and Bottom
                                widthTranslation = (-1) * (formattedText.Height / 2);
                                heightTranslation = 0;

                                rotationAngle = -90;
                                break;
                        }
                    }
                    else
                    {
                        widthTranslation = (-1) * (formattedText.Width / 2);
                        heightTranslation = 0;

                        rotationOffsetX = (formattedText.Width / 2);
                        rotationOffsetY = (formattedText.Height / 2);
                    }

                    drawingContext.PushTransform(new TranslateTransform(widthTranslation, heightTranslation));
                    drawingContext.PushTransform(new RotateTransform(rotationAngle, labelCoordinates.X + rotationOffsetX, labelCoordinates.Y + rotationOffsetY));
                    drawingContext.DrawText(formattedText, labelCoordinates);
                    drawingContext.Pop();
                    drawingContext.Pop();
                    // Close is inside the loop because every entry owns its own context.
                    drawingContext.Close();

                    visuals.Add(drawingVisual);
                }
            }

            return visuals;
        }

        /// <summary>
        /// Draws one label per entry of pointsDict, each in its own visual, with the entry's value
        /// as text and the shared labelStyle for placement. Horizontal labels that crowd the
        /// previously kept label are dropped; for each kept label its index in key order is
        /// appended to labelList, which is not cleared first.
        /// </summary>
        public static List<DrawingVisual> GetGeometryVisual(LabelStyle labelStyle, Dictionary<Point, string> pointsDict
                                                            , Dictionary<Point, PointMinMax> availableLimit, ref List<int> labelList)
        {
            List<DrawingVisual> visuals = new List<DrawingVisual>();

            if(pointsDict.Count != 0 && labelStyle != null)
            {
                for(int pointsIndx = 0; pointsIndx < pointsDict.Count; pointsIndx++)
                {
                    DrawingVisual drawingVisual = new DrawingVisual();
                    DrawingContext drawingContext = drawingVisual.RenderOpen();

                    // The recorded index is a position in the key enumeration order, so labelList
                    // entries refer back to pointsDict in that same order.
                    Point point = pointsDict.Keys.ElementAt(pointsIndx);
                    string labelStr = pointsDict[point];

                    Point labelCoordinates = GetUpdatedCoordinates(labelStyle, point);

                    // availableLimit must contain every key of pointsDict, because it is looked up
                    // by indexer for each point.
                    FormattedText formattedText = LabelGeometry.GetFormattedText(labelStyle, labelStr, availableLimit[point]);

                    double heightTranslation,
                           widthTranslation;

                    double rotationOffsetX = 0;
                    double rotationOffsetY = 0;
                    double rotationAngle = 0;
                    if(labelStyle.LabelOrientation == LabelOrientationAngle.Horizontal)
                    {
                        if(labelStyle.LabelPlacement != LabelPlacementPosition.Left
                                 && labelStyle.LabelPlacement != LabelPlacementPosition.Right)
                        {
                            widthTranslation = (-1) * (formattedText.Width / 2);
                            heightTranslation = (-1) * (formattedText.Height / 2);

                            rotationAngle = 0;
                        }
                        else
                        {
                            // Left and Right
                            widthTranslation = 0;
                            heightTranslation = (-1) * (formattedText.Height / 2);

                            rotationAngle = 0;
                        }
                    }
                    else if(labelStyle.LabelOrientation == LabelOrientationAngle.Vertical)
                    {
                        switch(labelStyle.LabelPlacement)
                        {
                            case LabelPlacementPosition.Center:
                            case LabelPlacementPosition.Left:
                            case LabelPlacementPosition.Right:
                                widthTranslation = (-1) * (formattedText.Width / 2);
                                heightTranslation = 0;

                                rotationOffsetX = (formattedText.Width / 2);
                                rotationOffsetY = (formattedText.Height / 2);
                                rotationAngle = -90;
                                break;
                            default:
                                // Top and Bottom
                                widthTranslation = (-1) * (formattedText.Height / 2);
                                heightTranslation = 0;

                                rotationAngle = -90;
                                break;
                        }
                    }
                    else
                    {
                        widthTranslation = (-1) * (formattedText.Width / 2);
                        heightTranslation = 0;

                        rotationOffsetX = (formattedText.Width / 2);
                        rotationOffsetY = (formattedText.Height / 2);
                    }

                    drawingContext.PushTransform(new TranslateTransform(widthTranslation, heightTranslation));
                    drawingContext.PushTransform(new RotateTransform(rotationAngle, labelCoordinates.X + rotationOffsetX, labelCoordinates.Y + rotationOffsetY));

                    // Captured before this visual is added, so it refers to the last label kept so
                    // far, not the last point processed; dropped labels are never compared
                    // against.
                    int previousItemIndex = visuals.Count - 1;

                    drawingContext.DrawText(formattedText, labelCoordinates);
                    drawingContext.Pop();
                    drawingContext.Pop();
                    // The context is closed before the overlap test so that ContentBounds reflects
                    // the drawn, transformed text.
                    drawingContext.Close();

                    // A horizontal label is dropped unless its left edge is at least 5 units right
                    // of the previous kept label's right edge: with that edge at 120, a label
                    // starting at 123 is dropped (125 > 123) and one starting at 125 is kept.
                    // Vertical labels are never dropped.
                    if(labelStyle.LabelOrientation == LabelOrientationAngle.Horizontal && previousItemIndex >= 0 &&
                        visuals[previousItemIndex].ContentBounds.Right + 5 > drawingVisual.ContentBounds.Left)
                    {
                        continue;
                    }

                    // Index and visual are appended together, so the entries this call adds to
                    // labelList match the returned visuals one for one and in order.
                    labelList.Add(pointsIndx);
                    visuals.Add(drawingVisual);
                }
            }

            return visuals;
        }

        /// <summary>
        /// Makes one FormattedText per entry of labelTexts, in order; points only sets the list's
        /// starting capacity, so the result's length follows labelTexts.
        /// </summary>
        public static List<FormattedText> GetFormattedText(LabelStyle labelStyle
                                                           , IList<Point> points, IList<string> labelTexts)
        {
            List<FormattedText> texts = new List<FormattedText>(points.Count);

            texts.AddRange(labelTexts.Select(text => LabelGeometry.GetFormattedText(labelStyle, text)));

            return texts;
        }

        /// <summary>
        /// Uses the style's own Text; a null Text gives an empty-string FormattedText.
        /// </summary>
        public static FormattedText GetFormattedText(LabelStyle labelStyle)
        {
            return LabelGeometry.GetFormattedText(labelStyle, labelStyle.Text);
        }

        /// <summary>
        /// Text is laid out left to right with the invariant culture and the style's typeface, size
        /// and brush; a null labelText becomes an empty string with the same settings, so callers
        /// can still read Width and Height.
        /// </summary>
        public static FormattedText GetFormattedText(LabelStyle labelStyle, string labelText)
        {
            FormattedText formattedText;
            if(labelText != null)
            {
                formattedText = new FormattedText(labelText, CultureInfo.InvariantCulture, FlowDirection.LeftToRight,
                                                  labelStyle.LabelTypeface, labelStyle.FontSize, labelStyle.LabelBrush)
                {
                    TextAlignment = LabelGeometry.GetTextAlignment(labelStyle)
                };
            }
            else
            {
                formattedText = new FormattedText("", CultureInfo.InvariantCulture, FlowDirection.LeftToRight
                                                  , labelStyle.LabelTypeface, labelStyle.FontSize, labelStyle.LabelBrush)
                {
                    TextAlignment = LabelGeometry.GetTextAlignment(labelStyle)
                };
            }

            return formattedText;
        }

        /// <summary>
        /// Produces the same FormattedText as the two-argument overload for the same style and
        /// text.
        /// </summary>
        public static FormattedText GetFormattedText(LabelStyle labelStyle, string labelText, PointMinMax availLimit)
        {
            if(labelText != null)
            {
                FormattedText formattedText = new FormattedText(labelText, CultureInfo.InvariantCulture, FlowDirection.LeftToRight,
                                                                labelStyle.LabelTypeface, labelStyle.FontSize, labelStyle.LabelBrush)
                {
                    TextAlignment = LabelGeometry.GetTextAlignment(labelStyle)
                };

                return formattedText;
            }

            return new FormattedText("", CultureInfo.InvariantCulture, FlowDirection.LeftToRight
                                     , labelStyle.LabelTypeface, labelStyle.FontSize, labelStyle.LabelBrush)
            {
                TextAlignment = LabelGeometry.GetTextAlignment(labelStyle)
            };
        }

        /// <summary>
        ///     Function to find the text alignment based on the orientation and placement
        /// </summary>
        /// <returns>
        ///     Text alignment in <see cref="TextAlignment"/>
        /// </returns>
        private static TextAlignment GetTextAlignment(LabelStyle labelStyle)
        {
            // User-defined orientation left-aligns whatever the placement.
            if(labelStyle.LabelOrientation == LabelOrientationAngle.UserDefined)
            {
                return TextAlignment.Left;
            }

            // Left placement, and Bottom placement when not horizontal, right-align, so with a
            // FormattedText the text extends leftwards from the draw point and ends at it.
            if(labelStyle.LabelPlacement == LabelPlacementPosition.Left
                    || (labelStyle.LabelPlacement == LabelPlacementPosition.Bottom
                        && labelStyle.LabelOrientation != LabelOrientationAngle.Horizontal))
            {
                return TextAlignment.Right;
            }

            // Every other case, including Right, Top, Center and horizontal Bottom, left-aligns,
            // so the anchor is the text's left edge.
            return TextAlignment.Left;
        }

        /// <summary>
        /// Moves the anchor away from the point by the margin side facing the placement; Y grows
        /// downward, so Top subtracts Margin.Top and Bottom adds Margin.Bottom. Center and any
        /// unlisted value keep the point as is.
        /// </summary>
        private static Point GetUpdatedCoordinates(LabelStyle labelStyle, Point pt)
        {
            Point coordinates = pt;

            switch(labelStyle.LabelPlacement)
            {
                case LabelPlacementPosition.Center:
                    coordinates = pt;
                    break;
                case LabelPlacementPosition.Left:
                    // Left placement with point (100, 50) and Margin.Left 6 gives the anchor (94,
                    // 50).
                    coordinates = new Point(pt.X - labelStyle.Margin.Left, pt.Y);
                    break;
                case LabelPlacementPosition.Right:
                    coordinates = new Point((pt.X + labelStyle.Margin.Right), pt.Y);
                    break;
                case LabelPlacementPosition.Top:
                    coordinates = new Point(pt.X, (pt.Y - labelStyle.Margin.Top));
                    break;
                case LabelPlacementPosition.Bottom:
                    coordinates = new Point(pt.X, (pt.Y + labelStyle.Margin.Bottom));
                    break;
                default:
                    break;
            }

            return coordinates;
        }
    }
}
