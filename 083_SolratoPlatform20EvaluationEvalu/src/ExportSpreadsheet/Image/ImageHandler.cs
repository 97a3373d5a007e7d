/*
 * Places pictures into the worksheet's drawings part, either fixed to a cell or at absolute pixel
 * positions, always at their own pixel size. Each entry point turns its input into a stream, and
 * every path goes through CreatePicture, which reads the image size, stores the bytes in an image
 * part and builds the Picture element. The picture is then wrapped in an anchor and appended to
 * the shared worksheet drawing. That drawing part is created lazily on first use and linked to the
 * worksheet, and CreatePicture must run before the anchor is appended because the picture id is
 * taken from the current child count.
 */
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet.Common;
using A = DocumentFormat.OpenXml.Drawing;
using Xdr = DocumentFormat.OpenXml.Drawing.Spreadsheet;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet.Image
{
    /// <summary>
    /// Places pictures on the worksheet's drawing, anchored either at a cell or at a pixel position,
    /// in their own size.
    /// </summary>
    internal class ImageHandler
    {
        private readonly WorksheetPart _worksheetPart;

        public ImageHandler(WorksheetPart worksheetPart)
        {
            _worksheetPart = worksheetPart;
        }

        public void InsertImage(int rowIndex, int columnIndex, System.Drawing.Image image)
        {
            using (var stream = new MemoryStream())
            {
                // The image is re-encoded as PNG; the stream is left at its end, which is harmless
                // because CreatePicture rewinds it.
                image.Save(stream, ImageFormat.Png);
                InsertImageAtCell(rowIndex, columnIndex, stream);
            }
        }

        public void InsertImage(int rowIndex, int columnIndex, string path)
        {
            // The file is opened for reading and closed as soon as the picture has been stored.
            using (var stream = File.OpenRead(path))
            {
                InsertImageAtCell(rowIndex, columnIndex, stream);
            }
        }

        /// <summary>
        /// Inserts the picture at the cell and makes the row as high as the picture.
        /// </summary>
        public void InsertImageFitRowHeight(int rowIndex, int columnIndex, Stream imageStream)
        {
            // The returned pixel size drives the row height below.
            var size = InsertImageAtCell(rowIndex, columnIndex, imageStream);
            var row = RowHelpers.FindOrCreateRow(_worksheetPart.Worksheet.GetFirstChild<SheetData>(), rowIndex);
            row.Height = SpreadsheetUnitConverter.ConvertYPixelsToPoints(size.Height);
            // Without CustomHeight the explicit height may not be kept.
            row.CustomHeight = true;
            _worksheetPart.Worksheet.Save();
        }

        /// <summary>
        /// Lays the pictures out left to right from the pixel offset, starting a new line after
        /// imagesPerRow pictures; returns the sheet rows and the pixel width the pictures take.
        /// </summary>
        public SpreadsheetImageCounts InsertImageRows(int rowOffsetPixels, int columnOffsetPixels, int imagesPerRow, IEnumerable<Stream> imageStreams)
        {
            // x and y hold the next pixel position, lineHeight is the tallest picture in the
            // current line, right is the furthest right edge, and inLine counts the pictures in
            // the current line.
            int x = columnOffsetPixels, y = rowOffsetPixels, lineHeight = 0, right = columnOffsetPixels, inLine = 0;
            foreach (var stream in imageStreams)
            {
                // The wrap check comes before placement. With imagesPerRow 2 and three 100x50
                // pictures at offset 0,0, the third wraps to 0,50, giving a width of 200 and a
                // height of 100 pixels. An imagesPerRow of 0 or less never triggers a real wrap,
                // so every picture stays on one line.
                if (inLine == imagesPerRow)
                {
                    x = columnOffsetPixels;
                    y += lineHeight;
                    lineHeight = 0;
                    inLine = 0;
                }

                // CreatePicture runs before AppendChild so the new picture's id is one more than
                // the anchors already present.
                var picture = CreatePicture(stream, out var size);
                Drawing().AppendChild(new Xdr.AbsoluteAnchor(
                    new Xdr.Position { X = Emus(x), Y = Emus(y) },
                    new Xdr.Extent { Cx = Emus(size.Width), Cy = Emus(size.Height) },
                    picture,
                    new Xdr.ClientData()));
                x += size.Width;
                right = System.Math.Max(right, x);
                lineHeight = System.Math.Max(lineHeight, size.Height);
                inLine++;
            }

            Drawing().Save();
            // With no streams, both the row count and the width are computed from zero pixels.
            return new SpreadsheetImageCounts(
                SpreadsheetUnitConverter.ConvertYPixelsToRows(y + lineHeight - rowOffsetPixels),
                right - columnOffsetPixels);
        }

        private System.Drawing.Size InsertImageAtCell(int rowIndex, int columnIndex, Stream stream)
        {
            var picture = CreatePicture(stream, out var size);
            // A one-cell anchor fixes the top-left corner to the cell with zero offsets, while the
            // Extent, rather than a second cell, sets the size.
            Drawing().AppendChild(new Xdr.OneCellAnchor(
                new Xdr.FromMarker(
                    new Xdr.ColumnId(columnIndex.ToString(System.Globalization.CultureInfo.InvariantCulture)),
                    new Xdr.ColumnOffset("0"),
                    new Xdr.RowId(rowIndex.ToString(System.Globalization.CultureInfo.InvariantCulture)),
                    new Xdr.RowOffset("0")),
                new Xdr.Extent { Cx = Emus(size.Width), Cy = Emus(size.Height) },
                picture,
                new Xdr.ClientData()));
            Drawing().Save();
            return size;
        }

        private Xdr.Picture CreatePicture(Stream stream, out System.Drawing.Size size)
        {
            var drawingsPart = DrawingsPart();
            ImagePart imagePart;
            // The stream is rewound before decoding and again before copying, because
            // Image.FromStream reads from it.
            stream.Position = 0;
            using (var image = System.Drawing.Image.FromStream(stream))
            {
                size = image.Size;
                // The part type follows the decoded format; anything other than JPEG, GIF or BMP
                // is stored as a PNG part.
                imagePart = drawingsPart.AddImagePart(
                    image.RawFormat.Equals(ImageFormat.Jpeg) ? ImagePartType.Jpeg
                    : image.RawFormat.Equals(ImageFormat.Gif) ? ImagePartType.Gif
                    : image.RawFormat.Equals(ImageFormat.Bmp) ? ImagePartType.Bmp
                    : ImagePartType.Png);
            }

            stream.Position = 0;
            imagePart.FeedData(stream);

            // With two anchors already in the drawing, the id is 3 and the name is "Picture 3".
            var id = (uint)drawingsPart.WorksheetDrawing.ChildElements.Count + 1U;
            return new Xdr.Picture(
                new Xdr.NonVisualPictureProperties(
                    new Xdr.NonVisualDrawingProperties { Id = id, Name = "Picture " + id },
                    new Xdr.NonVisualPictureDrawingProperties(new A.PictureLocks { NoChangeAspect = true })),
                new Xdr.BlipFill(
                    new A.Blip { Embed = drawingsPart.GetIdOfPart(imagePart) },
                    new A.Stretch(new A.FillRectangle())),
                new Xdr.ShapeProperties(
                    new A.Transform2D(
                        new A.Offset { X = 0, Y = 0 },
                        new A.Extents { Cx = Emus(size.Width), Cy = Emus(size.Height) }),
                    new A.PresetGeometry(new A.AdjustValueList()) { Preset = A.ShapeTypeValues.Rectangle }));
        }

        private Xdr.WorksheetDrawing Drawing()
        {
            return DrawingsPart().WorksheetDrawing;
        }

        private DrawingsPart DrawingsPart()
        {
            // On first use this creates the part with an empty drawing, adds the worksheet's
            // Drawing reference to its relationship id and saves the worksheet; later calls return
            // the existing part.
            var drawingsPart = _worksheetPart.DrawingsPart;
            if (drawingsPart == null)
            {
                drawingsPart = _worksheetPart.AddNewPart<DrawingsPart>();
                drawingsPart.WorksheetDrawing = new Xdr.WorksheetDrawing();
                _worksheetPart.Worksheet.AppendChild(new Drawing { Id = _worksheetPart.GetIdOfPart(drawingsPart) });
                _worksheetPart.Worksheet.Save();
            }

            return drawingsPart;
        }

        private static long Emus(int pixels)
        {
            return SpreadsheetEmusConverter.ConvertPixelsToEmus(pixels);
        }
    }
}
