/*
 * Builds a DrawingML table from a TableShape and appends it, inside a graphic frame, to a slide's
 * shape tree. AddToSlide positions the frame from the shape's X and Y and hands the table body to
 * GenerateTable. GenerateTable writes the column grid and a header row in one pass over Columns,
 * then one row per item in Rows. Each cell gets its text through ParagraphToOpenXml and a newly
 * built properties element picked by role: column header, row header or plain cell. All sizes go
 * through EmuConverter.AsEmus, and OnePixel caches that conversion for border widths.
 */
using System;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Presentation;
using A = DocumentFormat.OpenXml.Drawing;
using P = DocumentFormat.OpenXml.Presentation;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportPresentation.OpenXmlImplementation
{
    internal class TableShapeToOpenXml
    {
        internal void AddToSlide<T>(TableShape<T> table, SlidePart slidePart)
        {
            var graphicFrame =
                new P.GraphicFrame(
                    new P.NonVisualGraphicFrameProperties(
                        new P.NonVisualDrawingProperties {Id = 1, Name = "xyz"},
                        new P.NonVisualGraphicFrameDrawingProperties(),
                        new ApplicationNonVisualDrawingProperties()
                    )
                );
            
            // Only an Offset is written into the transform. No Extents element is set here.
            graphicFrame.Transform =
                new P.Transform(
                    new Offset
                    {
                        X = EmuConverter.AsEmus(table.X),
                        Y = EmuConverter.AsEmus(table.Y)
                    }
                );
            
            // This Uri marks the graphic data as a DrawingML table, so readers treat its child as
            // a table element.
            graphicFrame.Graphic =
                new A.Graphic(
                    new GraphicData(
                        GenerateTable(table)
                    )
                    { Uri = "http://schemas.openxmlformats.org/drawingml/2006/table" }
                );
            
            // First() throws if the slide has no ShapeTree. Appending at the end places the frame
            // after every shape already in the tree.
            slidePart.Slide.Descendants<P.ShapeTree>().First().AppendChild(graphicFrame);
        }

        /// <summary>
        /// This is computed once when the type is initialised and shared by every border built
        /// below.
        /// </summary>
        private static readonly int OnePixel = EmuConverter.AsEmus(1);

        /// <summary>
        /// The children are appended in schema order: table properties, grid, then rows. For
        /// example, 3 columns and 2 rows give 3 grid columns and 3 rows of 3 cells each, counting
        /// the header row.
        /// </summary>
        private A.Table GenerateTable<T>(TableShape<T> data)
        {
            var table = new A.Table();

            // FirstRow and BandRow tell the referenced style to format the first row specially and
            // to band alternate rows. The style itself is named only by its GUID.
            var properties = new TableProperties { FirstRow = true, BandRow = true };
            properties.Append(new TableStyleId { Text = "{5C22544A-7EE6-4342-B048-85BDC9FD1C3A}" });
            table.Append(properties);

            var grid = new TableGrid();
            table.Append(grid);

            // The grid columns and the header cells are filled in the same loop. This keeps each
            // header cell aligned by index with its grid column width.
            var row = new TableRow {Height = EmuConverter.AsEmus(data.HeaderHeight)};
            foreach (var c in data.Columns)
            {
                grid.Append(new GridColumn {Width = EmuConverter.AsEmus(c.Width)});
                row.Append(CreateTextCell(c.HeaderContent(), HeaderCellProperties()));
            }

            table.Append(row);

            // Every row walks Columns in the same order as the header, so cells line up with the
            // grid. An empty Rows yields a table with only the header row.
            foreach(var r in data.Rows)
            {
                row = new TableRow {Height = EmuConverter.AsEmus(data.RowHeight)};
                foreach(var c in data.Columns)
                    row.Append(
                        CreateTextCell(
                            c.CellContent(r),
                            c.IsRowHeader ? RowHeaderCellProperties() : TableCellProperties()));
                table.Append(row);
            }
            return table;
        }

        /// <summary>
        /// The text body is appended before the cell properties because the schema requires that
        /// order inside a table cell.
        /// </summary>
        private TableCell CreateTextCell(PresentationParagraph text, TableCellProperties cellProperties)
        {
            var textBody = new A.TextBody();
            textBody.Append(
                      new BodyProperties
                      {
                          Wrap = TextWrappingValues.Square,
                          RightToLeftColumns = false
                      });
            // A new converter is created for every cell.
            textBody.Append(new ParagraphToOpenXml().AsOpenXmlContent(text));

            var cell = new TableCell();
            cell.Append(textBody);
            // The caller must pass a fresh properties element for each cell, because an Open XML
            // element can belong to only one parent.
            cell.Append(cellProperties);
            return cell;
        }

        /// <summary>
        /// For plain cells, text is centred vertically. The left, right, top and both diagonal
        /// borders are invisible, the bottom border is a solid coloured line, and the background is
        /// a light fill.
        /// </summary>
        private static TableCellProperties TableCellProperties()
        {
            var tcp = new TableCellProperties {Anchor = TextAnchoringTypeValues.Center};
            var ln = new LeftBorderLineProperties { Width = OnePixel, CompoundLineType = CompoundLineValues.Single };
            ln.Append(new NoFill());
            var rn = new RightBorderLineProperties { Width = OnePixel, CompoundLineType = CompoundLineValues.Single };
            rn.Append(new NoFill());
            var tn = new TopBorderLineProperties { Width = OnePixel, CompoundLineType = CompoundLineValues.Single };
            tn.Append(new NoFill());
            var bn = new BottomBorderLineProperties { Width = OnePixel, CapType = LineCapValues.Flat, CompoundLineType = CompoundLineValues.Single };
            // The align attribute is set as a raw, un-namespaced attribute with the value ctr.
            bn.SetAttribute(new OpenXmlAttribute("", "align", "", "ctr"));
            bn.Append(new SolidFill(new RgbColorModelHex { Val = "DCE3E9" }));
            bn.Append(new PresetDash { Val = PresetLineDashValues.Solid });
            bn.Append(new Round());
            bn.Append(new HeadEnd { Type = LineEndValues.None, Width = LineEndWidthValues.Medium, Length = LineEndLengthValues.Medium });
            bn.Append(new TailEnd { Type = LineEndValues.None, Width = LineEndWidthValues.Medium, Length = LineEndLengthValues.Medium });
            var tlblun = new TopLeftToBottomRightBorderLineProperties { Width = OnePixel, CompoundLineType = CompoundLineValues.Single };
            tlblun.Append(new NoFill());
            var bltrun = new BottomLeftToTopRightBorderLineProperties { Width = OnePixel, CompoundLineType = CompoundLineValues.Single };
            bltrun.Append(new NoFill());
            var fill = new SolidFill();
            // The fill is appended after all six border elements below, matching the child order
            // the cell-properties schema expects.
            fill.Append(new RgbColorModelHex { Val = "F9FAFB" });


            tcp.Append(ln);
            tcp.Append(rn);
            tcp.Append(tn);
            tcp.Append(bn);
            tcp.Append(tlblun);
            tcp.Append(bltrun);
            tcp.Append(fill);
            return tcp;
        }

        /// <summary>
        /// Builds the same border set as the plain cell properties, including the coloured bottom
        /// line. Only the background fill differs, using the same dark color as the column headers.
        /// </summary>
        private TableCellProperties RowHeaderCellProperties()
        {
            var tcp = new TableCellProperties { Anchor = TextAnchoringTypeValues.Center };
            var ln = new LeftBorderLineProperties { Width = OnePixel, CompoundLineType = CompoundLineValues.Single };
            ln.Append(new NoFill());
            var rn = new RightBorderLineProperties { Width = OnePixel, CompoundLineType = CompoundLineValues.Single };
            rn.Append(new NoFill());
            var tn = new TopBorderLineProperties { Width = OnePixel, CompoundLineType = CompoundLineValues.Single };
            tn.Append(new NoFill());
            var bn = new BottomBorderLineProperties { Width = OnePixel, CapType = LineCapValues.Flat, CompoundLineType = CompoundLineValues.Single };
            bn.SetAttribute(new OpenXmlAttribute("", "align", "", "ctr"));
            bn.Append(new SolidFill(new RgbColorModelHex { Val = "DCE3E9" }));
            bn.Append(new PresetDash { Val = PresetLineDashValues.Solid });
            bn.Append(new Round());
            bn.Append(new HeadEnd { Type = LineEndValues.None, Width = LineEndWidthValues.Medium, Length = LineEndLengthValues.Medium });
            bn.Append(new TailEnd { Type = LineEndValues.None, Width = LineEndWidthValues.Medium, Length = LineEndLengthValues.Medium });
            var tlblun = new TopLeftToBottomRightBorderLineProperties { Width = OnePixel, CompoundLineType = CompoundLineValues.Single };
            tlblun.Append(new NoFill());
            var bltrun = new BottomLeftToTopRightBorderLineProperties { Width = OnePixel, CompoundLineType = CompoundLineValues.Single };
            bltrun.Append(new NoFill());
            var fill = new SolidFill();
            fill.Append(new RgbColorModelHex { Val = "304250" });


            tcp.Append(ln);
            tcp.Append(rn);
            tcp.Append(tn);
            tcp.Append(bn);
            tcp.Append(tlblun);
            tcp.Append(bltrun);
            tcp.Append(fill);
            return tcp;
        }

        /// <summary>
        /// For column headers, all six border lines are invisible. Only the dark solid fill sets
        /// these cells apart, and that fill matches the row-header cells.
        /// </summary>
        private static TableCellProperties HeaderCellProperties()
        {
            var tcp = new TableCellProperties { Anchor = TextAnchoringTypeValues.Center };
            var ln = new LeftBorderLineProperties { Width = OnePixel, CompoundLineType = CompoundLineValues.Single };
            ln.Append(new NoFill());
            var rn = new RightBorderLineProperties { Width = OnePixel, CompoundLineType = CompoundLineValues.Single };
            rn.Append(new NoFill());
            var tn = new TopBorderLineProperties { Width = OnePixel, CompoundLineType = CompoundLineValues.Single };
            tn.Append(new NoFill());
            var bn = new BottomBorderLineProperties { Width = OnePixel, CompoundLineType = CompoundLineValues.Single };
            bn.Append(new NoFill());
            var tlblun = new TopLeftToBottomRightBorderLineProperties { Width = OnePixel, CompoundLineType = CompoundLineValues.Single };
            tlblun.Append(new NoFill());
            var bltrun = new BottomLeftToTopRightBorderLineProperties { Width = OnePixel, CompoundLineType = CompoundLineValues.Single };
            bltrun.Append(new NoFill());
            var fill = new SolidFill();
            fill.Append(new RgbColorModelHex { Val = "304250"});
            

            tcp.Append(ln);
            tcp.Append(rn);
            tcp.Append(tn);
            tcp.Append(bn);
            tcp.Append(tlblun);
            tcp.Append(bltrun);
            // The fill goes last, after the borders, keeping the same schema order as the other
            // two builders.
            tcp.Append(fill);
            return tcp;
        }
    }
}
