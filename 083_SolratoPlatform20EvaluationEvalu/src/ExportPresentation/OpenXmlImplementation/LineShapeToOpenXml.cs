/*
 * Appends a line to a slide as a PresentationML connection shape with line preset geometry. The
 * endpoints are reordered so the offset sits at the leftmost x and the upper y, and the extents
 * are the absolute differences converted to EMUs. A horizontal-flip flag marks lines whose left
 * end is lower. The outline width and solid fill come from the line's stroke width and color
 * through the AsEmus and AsSolidFill extensions.
 */
using System;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Presentation;
using Path = System.IO.Path;
using ConnectionShape = DocumentFormat.OpenXml.Presentation.ConnectionShape;
using NonVisualConnectionShapeProperties = DocumentFormat.OpenXml.Presentation.NonVisualConnectionShapeProperties;
using NonVisualConnectorShapeDrawingProperties = DocumentFormat.OpenXml.Presentation.NonVisualConnectorShapeDrawingProperties;
using NonVisualDrawingProperties = DocumentFormat.OpenXml.Presentation.NonVisualDrawingProperties;
using ShapeProperties = DocumentFormat.OpenXml.Presentation.ShapeProperties;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportPresentation.OpenXmlImplementation
{
internal class LineShapeToOpenXml
{
  internal void AddToSlide(LineShape lineShape, SlidePart slidePart)
  {
    var connectionShape = new ConnectionShape();
    var nonVisualConnectionShapeProperties = new NonVisualConnectionShapeProperties();
    nonVisualConnectionShapeProperties.Append(NonVisualDrawingProperties("line", slidePart.Slide));
    nonVisualConnectionShapeProperties.Append(new NonVisualConnectorShapeDrawingProperties());
    nonVisualConnectionShapeProperties.Append(new ApplicationNonVisualDrawingProperties());
    connectionShape.Append(nonVisualConnectionShapeProperties);
    var shapeProperties1 = new ShapeProperties();

    // True only when point 1 is strictly left of point 2; when the x values are equal, point 2 is
    // treated as leftmost.
    bool reversedLine = lineShape.X1 < lineShape.X2;
    int leftMostX = reversedLine ? lineShape.X1 : lineShape.X2;
    int leftMostY = reversedLine ? lineShape.Y1 : lineShape.Y2;
    int rightMostX = reversedLine ? lineShape.X2 : lineShape.X1;
    int rightMostY = reversedLine ? lineShape.Y2 : lineShape.Y1;
    
    int xDiff = rightMostX - leftMostX;
    int yDiff = Math.Abs(rightMostY - leftMostY);
    // A preset line runs from the top-left to the bottom-right of its box, so when the left end is
    // lower (larger y) the flip makes it rise instead. For example, (10,50)-(40,20) gives offset
    // (10,20), extents (30,30) and a flip.
    bool horizontalFlip = leftMostY > rightMostY;
    if (horizontalFlip)
    {
      // Uses the smaller y so that the offset is the top edge of the bounding box.
      leftMostY = rightMostY;
    }
    var transform2D = new DocumentFormat.OpenXml.Drawing.Transform2D {HorizontalFlip = horizontalFlip};
    transform2D.Append(new Offset {X = leftMostX.AsEmus(), Y = leftMostY.AsEmus()});
    transform2D.Append(new DocumentFormat.OpenXml.Drawing.Extents {Cx = xDiff.AsEmus(), Cy = yDiff.AsEmus()});
    shapeProperties1.Append(transform2D);
    var presetGeometry = new PresetGeometry {Preset = ShapeTypeValues.Line};
    presetGeometry.Append(new AdjustValueList());
    shapeProperties1.Append(presetGeometry);
    var outline1 = new Outline { Width = lineShape.StrokeWidth.AsEmus()};
    outline1.Append(lineShape.Color.AsSolidFill());
    shapeProperties1.Append(outline1);
    connectionShape.Append(shapeProperties1);
    // First throws if the slide contains no shape tree.
    slidePart.Slide.Descendants<ShapeTree>().First().Append(connectionShape);
  }

  private NonVisualDrawingProperties NonVisualDrawingProperties(string name, Slide slide)
  {
    var shapeTree = slide.Descendants<ShapeTree>().First();
    // The id is the child count minus one, read before the new connection shape is appended to the
    // tree.
    return new NonVisualDrawingProperties {Name = name, Id = (uint) (shapeTree.ChildElements.Count - 1)};
  }
}
}
