/*
 * Wraps one Open XML slide part as an IPresentationSlide, passing each Append overload to a new
 * per-shape converter that writes into the same slide part.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportPresentation.OpenXmlImplementation
{
	public class OpenXmlPresentationSlide : IPresentationSlide
	{
		private readonly DocumentFormat.OpenXml.Packaging.SlidePart _slidePart;

		public OpenXmlPresentationSlide(DocumentFormat.OpenXml.Packaging.SlidePart slidePart)
		{
			_slidePart = slidePart;
		}

		public ImageReference CreateImageReference(System.IO.Stream imageStream)
		{
			// Image data is always stored as a PNG part; the returned reference wraps the
			// relationship id that an image's blip later embeds.
			var imagePart = _slidePart.AddImagePart(DocumentFormat.OpenXml.Packaging.ImagePartType.Png);
			imagePart.FeedData(imageStream);
			return new ImageReference(_slidePart.GetIdOfPart(imagePart));
		}

		public void Append(RectangularShape shape)
		{
			new RectangularShapeToOpenXml().AddToSlide(shape, _slidePart);
		}

		public void Append(LineShape shape)
		{
			new LineShapeToOpenXml().AddToSlide(shape, _slidePart);
		}

		public void Append(ImageShape shape)
		{
			new ImageShapeToOpenXml().AddToSlide(shape, _slidePart);
		}

		public void Append<T>(TableShape<T> shape)
		{
			new TableShapeToOpenXml().AddToSlide(shape, _slidePart);
		}

		public void Append(ChartShape shape)
		{
			new ChartToOpenXml().AddToSlide(shape, _slidePart);
		}
	}
}
