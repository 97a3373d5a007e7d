/*
 * Builds a picture element for an ImageShape and appends it to the first shape tree of a slide.
 * AddToSlide assembles the image fill, the position and size, and the non-visual properties. The
 * private helpers supply the rectangle geometry and the drawing id, which is read from the same
 * shape tree the picture is later appended to.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using PresentationPicture = DocumentFormat.OpenXml.Presentation.Picture;
using P = DocumentFormat.OpenXml.Presentation;
using Drawing = DocumentFormat.OpenXml.Drawing;
using A14 = DocumentFormat.OpenXml.Office2010.Drawing;
using System.Linq;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportPresentation.OpenXmlImplementation
{
	internal class ImageShapeToOpenXml
	{
		internal void AddToSlide(ImageShape image, DocumentFormat.OpenXml.Packaging.SlidePart slidePart)
		{
			var picture = new PresentationPicture();

			var blipFill = new P.BlipFill();
			// Embed takes a relationship id of this slide part, so the image part must already be
			// added to the same slide, as OpenXmlPresentationSlide.CreateImageReference does.
			var blip = new Drawing.Blip() { Embed = image.Image.Id };
			var extensionList = new Drawing.BlipExtensionList();
			var blipExtension = new Drawing.BlipExtension
			{
				Uri = "{28A0092B-C50C-407E-A947-70E740481C1C}"
			};
			var useLocalDpi = new A14.UseLocalDpi { Val = false };
			useLocalDpi.AddNamespaceDeclaration("a14", "http://schemas.microsoft.com/office/drawing/2010/main");
			blipExtension.Append(useLocalDpi);
			extensionList.Append(blipExtension);
			blip.Append(extensionList);
			// Stretch with an empty fill rectangle scales the image to fill the whole picture
			// frame.
			var stretch = new Drawing.Stretch();
			stretch.Append(new Drawing.FillRectangle());

			blipFill.Append(blip);
			blipFill.Append(stretch);
			picture.Append(blipFill);
			picture.ShapeProperties = RecatangularShapeProperties(EmuConverter.AsEmus(image.X), EmuConverter.AsEmus(image.Y), 
				EmuConverter.AsEmus(image.Width), EmuConverter.AsEmus(image.Height));
			picture.NonVisualPictureProperties = new P.NonVisualPictureProperties();
			// This runs before the picture is appended, so the id comes from the shape tree's
			// current child count; every picture gets the fixed name "my name".
			picture.NonVisualPictureProperties.Append(NonVisualDrawingProperties("my name", slidePart.Slide));
			picture.NonVisualPictureProperties.Append(new P.NonVisualPictureDrawingProperties(new Drawing.PictureLocks() { NoChangeAspect = true }));
			picture.NonVisualPictureProperties.Append(new P.ApplicationNonVisualDrawingProperties());
			slidePart.Slide
				.Descendants<P.ShapeTree>()
				.First().AppendChild(picture);
		}

		private P.NonVisualDrawingProperties NonVisualDrawingProperties(string name, P.Slide slide)
		{
			var shapeTree = slide.Descendants<P.ShapeTree>().First();
			// The id is the child count minus one, taken before the new picture is added: a tree
			// with three children gives Id 2.
			return new P.NonVisualDrawingProperties { Name = name, Id = (uint)shapeTree.ChildElements.Count - 1};
		}

		private P.ShapeProperties RecatangularShapeProperties(long x, long y, long width, long height)
		{
			var shapeProperties = new P.ShapeProperties();
			shapeProperties.Transform2D = new Drawing.Transform2D();
			shapeProperties.Transform2D.Append(new Drawing.Offset() { X = x, Y = y });
			shapeProperties.Transform2D.Append(new Drawing.Extents { Cx = width, Cy = height });

			var presetGeometry = new Drawing.PresetGeometry() { Preset = Drawing.ShapeTypeValues.Rectangle };
			shapeProperties.Append(presetGeometry);
			presetGeometry.Append(new Drawing.AdjustValueList());
			return shapeProperties;
		}
	}
}
