/*
 * Writes one rectangle shape, with optional fill, shadow and text, into a presentation slide using
 * the Open XML SDK. AddToSlide converts position and size to EMUs and adds a rectangle preset
 * geometry with either a solid fill or no fill. It adds an optional black outer shadow and, when
 * content is present, a text body. It then attaches the non-visual properties and appends the
 * shape to the slide's first shape tree. The shape id comes from the tree's child count before the
 * append, so the non-visual properties must be built before AppendChild runs.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Presentation;
using System.Linq;

using OpenShape = DocumentFormat.OpenXml.Presentation.Shape;
using OpenShapeProperties = DocumentFormat.OpenXml.Presentation.ShapeProperties;
using OpenPresetGeometry = DocumentFormat.OpenXml.Drawing.PresetGeometry;
using OpenAdjustValueList = DocumentFormat.OpenXml.Drawing.AdjustValueList;
using OpenPositiveSize2DType = DocumentFormat.OpenXml.Drawing.PositiveSize2DType;
using OpenTransform2D = DocumentFormat.OpenXml.Drawing.Transform2D;
using OpenNonVisualShapeProperties = DocumentFormat.OpenXml.Presentation.NonVisualShapeProperties;
using OpenPoint2DType = DocumentFormat.OpenXml.Drawing.Point2DType;
using OpenNonVisualDrawingProperties = DocumentFormat.OpenXml.Presentation.NonVisualDrawingProperties;

using OpenNonVisualShapeDrawingProperties = DocumentFormat.OpenXml.Presentation.NonVisualShapeDrawingProperties;
using OpenApplicationNonVisualDrawingProperties = DocumentFormat.OpenXml.Presentation.ApplicationNonVisualDrawingProperties;
using OpenShapeTree = DocumentFormat.OpenXml.Presentation.ShapeTree;
using OpenSlide = DocumentFormat.OpenXml.Presentation.Slide;
using OpenNoFill = DocumentFormat.OpenXml.Drawing.NoFill;
using OpenTextBody = DocumentFormat.OpenXml.Presentation.TextBody;
using OpenBodyProperties = DocumentFormat.OpenXml.Drawing.BodyProperties;
using OpenPresetColor = DocumentFormat.OpenXml.Drawing.PresetColor;
using OpenPresetColorValues = DocumentFormat.OpenXml.Drawing.PresetColorValues;
using OpenAlpha = DocumentFormat.OpenXml.Drawing.Alpha;
using OpenOuterShadow = DocumentFormat.OpenXml.Drawing.OuterShadow;
using OpenRectangleAlignmentValues = DocumentFormat.OpenXml.Drawing.RectangleAlignmentValues;
using OpenEffectList = DocumentFormat.OpenXml.Drawing.EffectList;
using OpenExtents = DocumentFormat.OpenXml.Drawing.Extents;
using OpenOffset = DocumentFormat.OpenXml.Drawing.Offset;
using OpenTextAnchoringTypeValues = DocumentFormat.OpenXml.Drawing.TextAnchoringTypeValues;
using OpenTextWrappingValues = DocumentFormat.OpenXml.Drawing.TextWrappingValues;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportPresentation.OpenXmlImplementation;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportPresentation.OpenXmlImplementation
{
    internal class RectangularShapeToOpenXml
    {
        internal void AddToSlide(RectangularShape rectangularShape, SlidePart slidePart)
        {
            var shape = new OpenShape();
            var shapeProperties = new OpenShapeProperties();
            shapeProperties.Transform2D = new OpenTransform2D();
            // DrawingML expects the offset before the extents inside the transform, so these two
            // appends keep this order.
            shapeProperties.Transform2D.Append(
                new OpenOffset
                {
                    X = EmuConverter.AsEmus(rectangularShape.X),
                    Y = EmuConverter.AsEmus(rectangularShape.Y)
                });
            shapeProperties.Transform2D.Append(
                new OpenExtents
                {
                    Cx = EmuConverter.AsEmus(rectangularShape.Width),
                    Cy = EmuConverter.AsEmus(rectangularShape.Height)
                });
            // Children of the shape properties are appended in schema order: transform, geometry,
            // fill, then effect list. Moving the fill or shadow append ahead of the geometry would
            // produce elements out of order.
            var presetGeometry = new OpenPresetGeometry {Preset = ShapeTypeValues.Rectangle};
            shapeProperties.Append(presetGeometry);
            // An empty adjust value list leaves the rectangle preset with its default adjustments.
            presetGeometry.Append(new OpenAdjustValueList());
            // Assigning here before the fill and effect appends is fine, because the shape holds
            // this same element object and later appends still land in it.
            shape.ShapeProperties = shapeProperties;
            // A null fill colour gives an explicit no-fill element, so the rectangle is
            // transparent rather than taking a default fill.
            shapeProperties.Append(rectangularShape.FillColor != null ? rectangularShape.FillColor.Value.AsSolidFill() : new OpenNoFill());
            if (rectangularShape.ShadowEffect != null)
            {
                // BlurRadius, Distance and Direction are passed through unconverted, so the shadow
                // effect must already hold EMUs and DrawingML angle units (60000ths of a degree).
                var outerShadow = new OpenOuterShadow
                {
                    BlurRadius = rectangularShape.ShadowEffect.BlurRadius,
                    Distance = rectangularShape.ShadowEffect.Distance,
                    Direction = rectangularShape.ShadowEffect.Direction,
                    Alignment = OpenRectangleAlignmentValues.Top,
                    RotateWithShape = false
                };
                var presetColor = new OpenPresetColor {Val = OpenPresetColorValues.Black};
                // DrawingML alpha is in thousandths of a percent, so 40000 makes the black shadow
                // 40% opaque.
                presetColor.Append(new OpenAlpha {Val = 40000});
                outerShadow.Append(presetColor);
                var effectList = new OpenEffectList();
                effectList.Append(outerShadow);
                shapeProperties.Append(effectList);
            }
            if (rectangularShape.Content != null)
            {
                var paragraph = new ParagraphToOpenXml().AsOpenXmlContent(rectangularShape.Content);
                var textBody = new OpenTextBody();
                textBody.Append(new OpenBodyProperties
                {
                    Anchor = Convert(rectangularShape.VerticalContentAlignment),
                    Wrap = OpenTextWrappingValues.Square,
                    RightToLeftColumns = false
                });
                textBody.Append(paragraph);
                // The text body is appended after the shape properties, matching the schema order
                // for a shape. The non-visual properties are set below through their typed
                // property, which places them ahead of both.
                shape.Append(textBody);
            }
            // Every shape written here is named "rectangle"; only the id tells them apart.
            shape.NonVisualShapeProperties = NonVisualShapeProperties("rectangle", slidePart.Slide);
            // Appends to the first shape tree found anywhere in the slide; a slide without one
            // makes First throw.
            slidePart.Slide.Descendants<OpenShapeTree>().First().AppendChild(shape);
        }

        private OpenTextAnchoringTypeValues Convert(TextBoxAlign verticalContentAlignment)
        {
            // Center and Bottom map directly; any other value, Top included, anchors the text at
            // the top.
            switch (verticalContentAlignment)
            {
                case TextBoxAlign.Center:
                    return OpenTextAnchoringTypeValues.Center;
                case TextBoxAlign.Bottom:
                    return OpenTextAnchoringTypeValues.Bottom;
            }
            return OpenTextAnchoringTypeValues.Top;
        }

        private OpenNonVisualShapeProperties NonVisualShapeProperties(string name, OpenSlide slide)
        {
            var properties = new OpenNonVisualShapeProperties();
            properties.Append(NonVisualDrawingProperties(name, slide));
            properties.Append(new OpenNonVisualShapeDrawingProperties());
            properties.Append(new OpenApplicationNonVisualDrawingProperties());
            return properties;
        }

        private OpenNonVisualDrawingProperties NonVisualDrawingProperties(string name, OpenSlide slide)
        {
            // The id is the tree's child count minus one, read before the new shape is appended.
            // For example, a tree with five children gives id 4. Each appended shape raises the
            // count, so shapes added one after another get consecutive ids.
            var shapeTree = slide.Descendants<OpenShapeTree>().First();
            return new OpenNonVisualDrawingProperties
            {
                Name = name,
                Id = (uint)(shapeTree.ChildElements.Count - 1)
            };
        }
    }
}
