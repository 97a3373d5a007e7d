/*
 * Builds a PowerPoint scatter chart from a ChartShape and places it on a slide, using the Open XML
 * SDK. AddToSlide first has CreateChart add a chart part to the slide, store the shape's images in
 * that part and fill it with series and axes, and then places a graphic frame that references the
 * part by relationship id. Line series, image-marker point series, a placeholder series and
 * straight boundary lines are all built as scatter series against one bottom axis and a left axis,
 * plus a right axis when it is visible. Every series draws on two instance counters: a series
 * index and a spreadsheet column name for each value list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Drawing.Charts;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Presentation;
using A = DocumentFormat.OpenXml.Drawing;
using Ap = DocumentFormat.OpenXml.Presentation;
using C = DocumentFormat.OpenXml.Drawing.Charts;
using C16 = DocumentFormat.OpenXml.Office2013.Drawing.Chart;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportPresentation.OpenXmlImplementation
{
	public class ChartToOpenXml
	{
		/// <summary>
		/// Hands out one column name per value list through next(), so every X and Y list gets its
		/// own column in the sheet formulas; the sequence continues across every chart built by
		/// this instance.
		/// </summary>
		private readonly ExcelColumnIndexer _seriesColumn = new ExcelColumnIndexer();
		/// <summary>
		/// Shared index and order for every series built by this instance; each series builder
		/// takes the current value and increments it.
		/// </summary>
		private long _seriesIndex;
		/// <summary>
		/// These ids tie each scatter chart to its axes through AxisId and link each axis to the
		/// one it crosses through CrossingAxis; the same constant must appear on both sides of each
		/// link.
		/// </summary>
		private const uint leftAxisId = 487457768;
		private const uint rightAxisId = 487457780;
		private const uint bottomAxisId = 487457440;

		/// <summary>
		/// The chart part has to exist before the frame is built, because the frame references it
		/// through the relationship id the slide part assigns to it.
		/// </summary>
		public void AddToSlide(ChartShape shape, SlidePart slidePart)
		{
			var chartPart = CreateChart(slidePart, shape);
			if (chartPart == null)
				return;
			var graphicFrame = CreateGraphicFrame(shape);
			graphicFrame.Append(CreateChartReference(slidePart.GetIdOfPart(chartPart)));
			slidePart.Slide.CommonSlideData.ShapeTree.Append(graphicFrame);
		}

		/// <summary>
		/// Stores each image as a PNG part named image0, image1 and so on. The returned
		/// relationship ids keep the order of shape.Images, so a point's ImageIndex selects its id;
		/// an index outside that range throws in CreateChart.
		/// </summary>
		private List<string> AddImages(ChartPart chartPart, ChartShape shape)
		{
			var imageIds = new List<string>();
			int imageIndex = 0;
			foreach (byte[] imageData in shape.Images)
			{
				using (var mem = new MemoryStream(imageData))
				{
					var imagePart = chartPart.AddNewPart<ImagePart>("image/png", "image"+ (imageIndex++));
					imagePart.FeedData(mem);
					imageIds.Add(chartPart.GetIdOfPart(imagePart));
				}
			}
			return imageIds;
		}

		/// <summary>
		/// Series are appended in a fixed order: lines, then point groups, then the optional
		/// placeholder, then boundaries, then axis ids. Boundaries need the data extents computed
		/// beforehand, and the schema requires axis ids after every series.
		/// </summary>
		private ChartPart CreateChart(SlidePart slidePart, ChartShape shape)
		{
			var chartPart = slidePart.AddNewPart<ChartPart>();
			var imageReferences = AddImages(chartPart, shape);
			// Create a chart space and add it to the part.
			var chartSpace = new ChartSpace();
			var plotArea = new C.PlotArea();

			var scatterChart = new C.ScatterChart(new C.ScatterStyle() { Val = C.ScatterStyleValues.Line },
				new C.VaryColors() { Val = false });
			foreach (var level in shape.ChartLines.Select(ChartSeries))
				scatterChart.Append(level);

			// Points are split by ImageIndex so that each group becomes one series whose markers
			// are filled with that group's image.
			var imageGroups = shape.PlotPoints.GroupBy(p => p.ImageIndex);
			foreach (var group in imageGroups)
			{
				var xValues = group.Select(p => DoubleValue.FromDouble(p.X).InnerText).ToArray();
				var yValues = group.Select(p => DoubleValue.FromDouble(p.Y).InnerText).ToArray();
				// The label index i is counted before empty labels are filtered out, so it stays
				// the point's position in xValues. For labels "a", "", "c" the kept labels carry
				// indices 0 and 2.
				var labels = group.Select((p, i) => new ChartSeriesLabel(p.Label, i)).Where(l => !string.IsNullOrEmpty(l.Text)).ToList();
				scatterChart.Append(CreatePointSeries(xValues, yValues, "points", imageReferences[group.Key], labels));
			}
			

			// Each extent is NaN only when no non-NaN value exists for that direction, because
			// AllXValues and AllYValues drop NaN values before Min and Max.
			double minX = FindMinX(shape);
			double maxX = FindMaxX(shape);
			double minY = FindMinY(shape);
			double maxY = FindMaxY(shape);
			// With no usable data the chart would have no visible point, so a single placeholder
			// point at (1, 1) is added.
			if (Double.IsNaN(minX) || 
				Double.IsNaN(minY) || 
				Double.IsNaN(maxX) || 
				Double.IsNaN(maxY))
			{
				scatterChart.Append(CreateDummySeries());
			}
			// Boundaries span the computed extents. When those are NaN, their end coordinates
			// become empty strings, which show as gaps.
			foreach (var boundary in shape.Boundaries)
				scatterChart.Append(CreateBoundary(boundary, minX, minY, maxX, maxY));


			scatterChart.Append(new AxisId { Val = bottomAxisId });
			scatterChart.Append(new AxisId { Val = leftAxisId });

			plotArea.Append(new C.Layout());
			plotArea.Append(scatterChart);
			plotArea.Append(ValueAxisBottom(shape.BottomAxis));
			plotArea.Append(ValueAxisLeft(shape.LeftAxis));

			// The right side gets its own scatter chart. It shares the bottom axis id so X
			// positions line up, and uses the right axis id for its Y values.
			if (shape.RightAxis.Visible)
			{
				var scatterChartRight = new C.ScatterChart(new C.ScatterStyle() { Val = C.ScatterStyleValues.Line },
					new C.VaryColors() { Val = false });

				var rightImageGroups = shape.RightPlotPoints.GroupBy(p => p.ImageIndex);
				foreach (var group in rightImageGroups)
				{
					var xValues = group.Select(p => DoubleValue.FromDouble(p.X).InnerText).ToArray();
					var yValues = group.Select(p => DoubleValue.FromDouble(p.Y).InnerText).ToArray();
					var labels = group.Select((p, i) => new ChartSeriesLabel(p.Label, i)).Where(l => !string.IsNullOrEmpty(l.Text)).ToList();
					scatterChartRight.Append(CreatePointSeries(xValues, yValues, "rightpoints", imageReferences[group.Key], labels));
				}


				scatterChartRight.Append(new AxisId { Val = bottomAxisId });
				scatterChartRight.Append(new AxisId { Val = rightAxisId });


				plotArea.Append(scatterChartRight);
				plotArea.Append(ValueAxisRight(shape.RightAxis));
			}

			// No fill and no outline keep the plot area transparent on the slide.
			plotArea.Append(new C.ShapeProperties(
				new A.NoFill(),
				new A.Outline(new A.NoFill()),
				new A.EffectList()));

			var plotVisibleOnly = new PlotVisibleOnly() { Val = true };
			// Gap, together with the dispNaAsBlank extension below, makes the empty cache values
			// produced for NaN or infinite numbers show as breaks in a line rather than as zero.
			var displayBlanksAs = new DisplayBlanksAs() { Val = DisplayBlanksAsValues.Gap };
			var extensionList = new C.ExtensionList();
			var extension = new C.Extension() { Uri = "{56B9EC1D-385E-4148-901F-78D8002777C0}" };
			extension.AddNamespaceDeclaration("c16r3", "http://schemas.microsoft.com/office/drawing/2017/03/chart");
			extension.Append(OpenXmlUnknownElement.CreateOpenXmlUnknownElement(@"<c16r3:dataDisplayOptions16 xmlns:c16r3=""http://schemas.microsoft.com/office/drawing/2017/03/chart""><c16r3:dispNaAsBlank val=""1"" /></c16r3:dataDisplayOptions16>"));
			extensionList.Append(extension);
			
			// AutoTitleDeleted stops an automatic chart title from being shown, since the chart
			// has no explicit title.
			var chart = new C.Chart(new C.AutoTitleDeleted() { Val = true }, plotArea, plotVisibleOnly, displayBlanksAs, extensionList);

			chartSpace.AddNamespaceDeclaration("c", "http://schemas.openxmlformats.org/drawingml/2006/chart");
			chartSpace.AddNamespaceDeclaration("a", "http://schemas.openxmlformats.org/drawingml/2006/main");
			chartSpace.AddNamespaceDeclaration("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
			chartSpace.AddNamespaceDeclaration("c16r2", "http://schemas.microsoft.com/office/drawing/2015/06/chart");

			
			chartSpace.Append(chart);

			chartPart.ChartSpace = chartSpace;
			return chartPart;
		}

		/// <summary>
		/// An empty sequence would make Min or Max throw, so Any guards each one and NaN signals
		/// that there are no values.
		/// </summary>
		private static double FindMinX(ChartShape shape) => AllXValues(shape).Any() ? AllXValues(shape).Min() : double.NaN;
		private static double FindMaxX(ChartShape shape) => AllXValues(shape).Any() ? AllXValues(shape).Max() : double.NaN;
		private static double FindMinY(ChartShape shape) => AllYValues(shape).Any() ? AllYValues(shape).Min() : double.NaN;
		private static double FindMaxY(ChartShape shape) => AllYValues(shape).Any() ? AllYValues(shape).Max() : double.NaN;

		/// <summary>
		/// Collects the X values that determine the horizontal extent. Enumerable.Append adds each
		/// sequence as one more inner sequence, and SelectMany flattens them. Lines with X 1 and 2,
		/// a point at 5 and a vertical boundary at 3 give 1, 2, 5, 3.
		/// </summary>
		private static IEnumerable<double> AllXValues(ChartShape shape)
		{
			return shape.ChartLines.Select(l => l.XValues)
				.Append(shape.PlotPoints.Select(p => p.X))
				.Append(shape.RightPlotPoints.Select(p => p.X))
				.Append(shape.Boundaries.Where(b => !b.IsHorizontal).Select(b => b.Position))
				.SelectMany(p => p)
				.Where(x => !Double.IsNaN(x));
		}

		/// <summary>
		/// Unlike AllXValues, right-side points are left out here, so their Y values do not stretch
		/// the vertical boundary lines, which follow the left axis range.
		/// </summary>
		private static IEnumerable<double> AllYValues(ChartShape shape)
		{
			return shape.ChartLines.Select(l => l.YValues)
				.Append(shape.PlotPoints.Select(p => p.Y))
				.Append(shape.Boundaries.Where(b => b.IsHorizontal).Select(b => b.Position))
				.SelectMany(p => p)
				.Where(x => !Double.IsNaN(x));
		}

		/// <summary>
		/// Draws a boundary as a two-point segment across the whole data range. A horizontal
		/// boundary at 4 with X range 0 to 10 becomes (0, 4) to (10, 4); a vertical one at 3 with Y
		/// range -1 to 2 becomes (3, -1) to (3, 2).
		/// </summary>
		private ScatterChartSeries CreateBoundary(ChartBoundary boundary, double minX, double minY, double maxX, double maxY)
		{
			var xValues = boundary.IsHorizontal 
				? new[]
				{
					DoubleAsPositionString(minX), 
					DoubleAsPositionString(maxX) 
				}
				: new[]
				{
					DoubleAsPositionString(boundary.Position),
					DoubleAsPositionString(boundary.Position)
				};


			var yValues = boundary.IsHorizontal 
				? new[]
				{
					DoubleAsPositionString(boundary.Position),
					DoubleAsPositionString(boundary.Position)
				}

				: new[]
				{
					DoubleAsPositionString(minY),
					DoubleAsPositionString(maxY)
				};

			// DashStyles is matched against the ChartSeriesShape names in CreateChartLineSeries to
			// choose the line width and dash.
			return CreateChartLineSeries(boundary.Color, xValues, yValues, new List<ChartSeriesLabel>(), boundary.DashStyles);
		}

		/// <summary>
		/// Builds a series with no line whose markers are filled with the stretched image given by
		/// imageId, so every point shows that picture. Each call uses one series index and two
		/// column names.
		/// </summary>
		private ScatterChartSeries CreatePointSeries(string[] xValues, string[] yValues, string name, string imageId, List<ChartSeriesLabel> labels)
		{
			var index = _seriesIndex++;
			var series = new ScatterChartSeries();
			var chartText = new C.SeriesText(new C.NumericValue {Text = name } );
			var chartShapeProps = new C.ChartShapeProperties(
				new A.Outline(new NoFill()));
			var blip = new A.Blip { Embed = imageId };
			blip.AddNamespaceDeclaration("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
			var marker = new C.Marker(
				new C.Symbol()
				{
					Val = C.MarkerStyleValues.Plus
				},
				new C.ChartShapeProperties(
					new A.BlipFill(
						blip,
						new A.Stretch(new A.FillRectangle())),
					new A.Outline(new NoFill())));
			C.XValues xVals = XValues(_seriesColumn.next(), xValues);
			C.YValues yVals = YValues(_seriesColumn.next(), yValues);

			var smooth = new C.Smooth() { Val = false };
			var seriesExtension = new C.ScatterSerExtension { Uri = "{C3380CC4-5D6E-409C-BE32-E72D297353CC}" };
			seriesExtension.AddNamespaceDeclaration("c16", "http://schemas.microsoft.com/office/drawing/2014/chart");
			seriesExtension.Append(OpenXmlUnknownElement.CreateOpenXmlUnknownElement(@"<c16:uniqueId val=""{00000000-1E83-4E8D-BA77-E749B1E40EA6}"" xmlns:c16=""http://schemas.microsoft.com/office/drawing/2014/chart"" />"));
			var seriesExtensionList = new C.ScatterSerExtensionList(seriesExtension);
			series.Append(
				new C.Index() { Val = (uint)index },
				new C.Order() { Val = (uint)index },
				chartText,
				chartShapeProps,
				marker);
			// Data labels must come between the marker and the X values to follow the schema's
			// element order, so they are inserted only when some label exists.
			if (labels.Any())
				series.Append(CreateLabels(labels));
			series.Append(
				xVals, yVals,
				smooth,
				seriesExtensionList);
			return series;
		}

		/// <summary>
		/// Same layout as CreatePointSeries but with one fixed point at (1, 1), no image and no
		/// labels; it still uses a series index and two column names.
		/// </summary>
		private ScatterChartSeries CreateDummySeries()
		{
			var index = _seriesIndex++;
			var series = new ScatterChartSeries();
			var chartText = new C.SeriesText(new C.NumericValue { Text = "NoData" });
			var chartShapeProps = new C.ChartShapeProperties(
				new A.Outline(new NoFill()));
			var marker = new C.Marker(
				new C.Symbol()
				{
					Val = C.MarkerStyleValues.Plus
				},
				new C.ChartShapeProperties(
					new A.Outline(new NoFill())));
			C.XValues xVals = XValues(_seriesColumn.next(), new[] { "1.0" });
			C.YValues yVals = YValues(_seriesColumn.next(), new[] { "1.0" });

			var smooth = new C.Smooth() { Val = false };
			var seriesExtension = new C.ScatterSerExtension { Uri = "{C3380CC4-5D6E-409C-BE32-E72D297353CC}" };
			seriesExtension.AddNamespaceDeclaration("c16", "http://schemas.microsoft.com/office/drawing/2014/chart");
			seriesExtension.Append(OpenXmlUnknownElement.CreateOpenXmlUnknownElement(@"<c16:uniqueId val=""{00000000-1E83-4E8D-BA77-E749B1E40EA6}"" xmlns:c16=""http://schemas.microsoft.com/office/drawing/2014/chart"" />"));
			var seriesExtensionList = new C.ScatterSerExtensionList(seriesExtension);
			series.Append(
				new C.Index() { Val = (uint)index },
				new C.Order() { Val = (uint)index },
				chartText,
				chartShapeProps,
				marker,
				xVals, yVals,
				smooth,
				seriesExtensionList);
			return series;

		}
		/// <summary>
		/// The left axis crosses the bottom axis, and its Minimum crossing puts the bottom axis at
		/// the lowest Y value.
		/// </summary>
		private static C.ValueAxis ValueAxisLeft(ChartAxis chartAxis)
		{
			var axis = CreateAxis(
				new AxisId() { Val = leftAxisId },
				chartAxis,
				AxisPositionValues.Left,
				CrossesValues.Minimum);
			axis.Append(new CrossingAxis() { Val = bottomAxisId });
			return axis;
		}

		/// <summary>
		/// The Maximum crossing places the right axis at the far end of the bottom axis.
		/// </summary>
		private static C.ValueAxis ValueAxisRight(ChartAxis chartAxis)
		{
			var axis = CreateAxis(
				new AxisId() { Val = rightAxisId },
				chartAxis,
				AxisPositionValues.Right,
				CrossesValues.Maximum);
			axis.Append(new CrossingAxis() { Val = bottomAxisId });
			return axis;
		}

		/// <summary>
		/// Its Minimum crossing places the bottom axis across the left axis at the lowest X value.
		/// </summary>
		private static C.ValueAxis ValueAxisBottom(ChartAxis chartAxis)
		{
			var axis = CreateAxis(
				new AxisId() { Val = bottomAxisId },
				chartAxis,
				AxisPositionValues.Bottom,
				CrossesValues.Minimum);
			axis.Append(new CrossingAxis { Val = leftAxisId });
			return axis;
		}

		/// <summary>
		/// Child elements are appended in the order the chart schema requires for a value axis, so
		/// new settings must be inserted at their schema position and not simply added at the end.
		/// </summary>
		private static C.ValueAxis CreateAxis(
			AxisId id, ChartAxis axis,
			AxisPositionValues position,
			CrossesValues crossingPoint)
		{
			var chartAxis = new C.ValueAxis()
			{
				AxisId = id
			};

			var scaling = new C.Scaling(new C.Orientation() { Val = C.OrientationValues.MinMax });
			// LogBase 10 turns the axis into a base-10 logarithmic scale.
			if (axis.Logarithmic)
				scaling.Append(new C.LogBase() { Val = 10 });
			chartAxis.Append(scaling);
			chartAxis.Append(new C.Delete() { Val = false });
			chartAxis.Append(new C.AxisPosition() { Val = position });
			chartAxis.Append(AxisTitle(axis.Text));
			// Scientific axes use a fixed exponent format that is not linked to the source; other
			// axes use General and keep the source link.
			if (axis.Scientific)
				chartAxis.Append(new C.NumberingFormat() { FormatCode = "0.00E+00", SourceLinked = false });
			else
				chartAxis.Append(new C.NumberingFormat() { FormatCode = "General", SourceLinked = true });
			chartAxis.Append(new C.MajorTickMark { Val = C.TickMarkValues.Outside });
			chartAxis.Append(new C.MinorTickMark { Val = C.TickMarkValues.None });
			chartAxis.Append(new C.TickLabelPosition() { Val = C.TickLabelPositionValues.NextTo });
			chartAxis.Append(new C.Crosses() { Val = crossingPoint });
			chartAxis.Append(new C.CrossBetween { Val = C.CrossBetweenValues.MidpointCategory });
			return chartAxis;
		}

		/// <summary>
		/// Builds an axis title as one en-US run of rich text, with Overlay false so the title does
		/// not sit on top of the plot.
		/// </summary>
		private static C.Title AxisTitle(string titelText)
		{
			return new C.Title(
				new C.ChartText(
					new C.RichText(
						new A.BodyProperties(),
						new A.ListStyle(),
						new A.Paragraph(
							new A.ParagraphProperties(new A.DefaultRunProperties()),
							new A.Run(new A.RunProperties() { Language = "en-US", Dirty = false }, new A.Text(titelText))))),
				new Overlay { Val = false });
		}

		/// <summary>
		/// The series' Shape value is turned into its name, the same form CreateChartLineSeries
		/// compares against the ChartSeriesShape names.
		/// </summary>
		private ScatterChartSeries ChartSeries(ChartSeries c)
		{
			string[] xValues = c.XValues.Select(v => DoubleAsPositionString(v)).ToArray();
			string[] yValues = c.YValues.Select(v => DoubleAsPositionString(v)).ToArray();
			return CreateChartLineSeries(c.Color, xValues, yValues, c.Labels, c.Shape.ToString());
		}

		/// <summary>
		/// NaN and infinity have no usable position, so they become an empty cache value, which
		/// shows as a gap; finite values use the SDK's double text form.
		/// </summary>
		private static string DoubleAsPositionString(double v)
		{
			if (Double.IsNaN(v) || Double.IsInfinity(v))
				return "";
			return DoubleValue.FromDouble(v).InnerText;
		}

		private ScatterChartSeries CreateChartLineSeries(System.Drawing.Color color,
			string[] xValues, string[] yValues, List<ChartSeriesLabel> labels, string shape)
		{
			var index = _seriesIndex++;
			var series = new ScatterChartSeries();

			var shapeProperties = new C.ChartShapeProperties();
			// Highlighted shapes get a 19050 EMU line, which is 1.5 points at 12700 EMU per point;
			// all others get 10000 EMU, about 0.79 points.
			var isDashed = shape == ChartSeriesShape.HighLighted.ToString() || shape == ChartSeriesShape.HighLightedAndDashed.ToString();
			var outline = new A.Outline { Width = isDashed ? 19050 : 10000, CapType = A.LineCapValues.Round };
			// Dashed shapes combine the transparent colour fill with the preset dash; all other
			// shapes get a solid fill in the series colour.
			if (shape == ChartSeriesShape.Dashed.ToString() || shape == ChartSeriesShape.HighLightedAndDashed.ToString())
			{
				outline.Append(color.AsTransparentFill());
				outline.Append(new A.PresetDash { Val = A.PresetLineDashValues.Dash });
			}
			else
				outline.Append(color.AsSolidFill());
			outline.Append(new A.Round());
			var effects = new A.EffectList();
			shapeProperties.Append(outline);
			shapeProperties.Append(effects);

			// The Picture marker symbol is given no picture fill, so the line series shows no
			// point markers.
			var marker = new C.Marker(
				new C.Symbol
				{
					Val = C.MarkerStyleValues.Picture
				});

			var ext = new C.ScatterSerExtension(OpenXmlUnknownElement.CreateOpenXmlUnknownElement(@"<c16:uniqueId val=""{00000000-1E83-4E8D-BA77-E749B1E40EA6}"" xmlns:c16=""http://schemas.microsoft.com/office/drawing/2014/chart"" />")) { Uri = "{C3380CC4-5D6E-409C-BE32-E72D297353CC}" };
			ext.AddNamespaceDeclaration("c16", "http://schemas.microsoft.com/office/drawing/2014/chart");

			var extensionList = new ScatterSerExtensionList(
					ext);

			series.Append(
				new C.Index() { Val = (uint)index },
				new C.Order() { Val = (uint)index },
				shapeProperties,
				marker);
			// As with point series, labels must come before the X values, so they are inserted
			// here only when some label exists.
			if (labels.Any())
				series.Append(CreateLabels(labels));
			series.Append(
				XValues(_seriesColumn.next(), xValues),
				YValues(_seriesColumn.next(), yValues),
				new C.Smooth() { Val = false },
				extensionList);

			return series;
		}

		/// <summary>
		/// Each label becomes a DataLabel that shows its own rich text at the series position given
		/// by CoordinateIndex. Positions without an entry fall back to the group settings at the
		/// end, which turn every shown value off.
		/// </summary>
		private static DataLabels CreateLabels(List<ChartSeriesLabel> labels)
		{
			var result = new DataLabels();
			foreach (var label in labels)
			{
				var leaderLinesExtension = new DLblExtension() { Uri = "{CE6537A1-D6FC-4f65-9D91-7224C49458BB}" };
				leaderLinesExtension.AddNamespaceDeclaration("c15", "http://schemas.microsoft.com/office/drawing/2012/chart");
				var uniqueIdExtension = new DLblExtension() { Uri = "{C3380CC4-5D6E-409C-BE32-E72D297353CC}" };
				uniqueIdExtension.AddNamespaceDeclaration("c16", "http://schemas.microsoft.com/office/drawing/2014/chart");
				uniqueIdExtension.Append(OpenXmlUnknownElement.CreateOpenXmlUnknownElement(@"<c16:uniqueId val=""{00000002-5543-46E4-9D28-9D98FB082892}"" xmlns:c16=""http://schemas.microsoft.com/office/drawing/2014/chart"" />"));
				result.Append(new DataLabel(
					new C.Index() { Val = (uint)label.CoordinateIndex },
					new C.ChartText(
						new C.RichText(
							new A.BodyProperties(),
							new A.ListStyle(),
							new A.Paragraph(
								new A.Run(new A.RunProperties { Language = "en-US" }, new A.Text(label.Text))))),
					new DataLabelPosition() { Val = DataLabelPositionValues.Top },
					new ShowLegendKey { Val = false },
					new C.ShowValue { Val = true },
					new ShowCategoryName { Val = false },
					new ShowSeriesName { Val = false },
					new ShowPercent { Val = false },
					new ShowBubbleSize { Val = false },
					new DLblExtensionList(
						leaderLinesExtension,
						uniqueIdExtension)));
			}

			var labelsExtension = new DLblsExtension(
				new C16.ShowLeaderLines() { Val = false })
			{ Uri = "{CE6537A1-D6FC-4f65-9D91-7224C49458BB}" };
			labelsExtension.AddNamespaceDeclaration("c15", "http://schemas.microsoft.com/office/drawing/2012/chart");
			
			// Rotation -5400000 is in 60000ths of a degree, so it means -90 degrees; the 38100 and
			// 19050 EMU insets are 3 and 1.5 points.
			result.Append(
				new C.ChartShapeProperties(
					new NoFill(),
					new A.Outline(new NoFill()),
					new A.EffectList()),
				new C.TextProperties(
					new A.BodyProperties(
						new A.ShapeAutoFit()
						)
					{
						Rotation = -5400000,
						Vertical = TextVerticalValues.Horizontal,
						Wrap = TextWrappingValues.Square,
						LeftInset = 38100,
						TopInset = 19050,
						RightInset = 38100,
						BottomInset = 19050,
						Anchor = TextAnchoringTypeValues.Center
					},
					new A.ListStyle(),
					new A.Paragraph(
						new A.ParagraphProperties(new A.DefaultRunProperties()),
						new A.EndParagraphRunProperties { Language = "en-SE" }
		)),
				new DataLabelPosition() { Val = DataLabelPositionValues.Top },
				new ShowLegendKey { Val = false },
				new C.ShowValue { Val = false },
				new ShowCategoryName { Val = false },
				new ShowSeriesName { Val = false },
				new ShowPercent { Val = false },
				new ShowBubbleSize { Val = false },
				new DLblsExtensionList(labelsExtension));
			return result;
		}

		/// <summary>
		/// Pairs a sheet formula with an inline cache of the values; XValues below builds the X
		/// side in the same way.
		/// </summary>
		private static C.YValues YValues(string column, string[] yValues)
		{
			var valReferences = new C.NumberReference(CreateSheetFormula(column, yValues.Length), ValuesToNumberingCache(yValues));
			var values = new C.YValues();
			values.Append(valReferences);
			return values;
		}

		private static C.XValues XValues(string column, string[] xValues)
		{
			var valReferences = new C.NumberReference(CreateSheetFormula(column, xValues.Length), ValuesToNumberingCache(xValues));
			var values = new C.XValues();
			values.Append(valReferences);
			return values;
		}

		/// <summary>
		/// For column "B" and three values this gives sheet1!$B$1:$B$3; a count of zero gives the
		/// range $B$1:$B$0.
		/// </summary>
		private static C.Formula CreateSheetFormula(string column, long count)
		{
			return new C.Formula()
			{
				Text = "sheet1!$" + column + "$1:$" + column + "$" + count
			};
		}

		/// <summary>
		/// Each string, even an empty one, becomes a cache point whose index is its array position,
		/// and the point count equals the array length.
		/// </summary>
		private static NumberingCache ValuesToNumberingCache(string[] values)
		{
			var numCache = new NumberingCache();

			numCache.Append(new C.FormatCode("General"));
			numCache.Append(new C.PointCount { Val = (uint)values.Length });

			foreach (var numericPoint in values.Select((v, i) =>
			{
				var point = new C.NumericPoint { Index = (uint)i };
				point.Append(new C.NumericValue { Text = v });
				return point;
			}))
			{
				numCache.Append(numericPoint);
			}

			return numCache;
		}

		/// <summary>
		/// The GraphicData Uri marks the content as a chart, and chartId is the slide's
		/// relationship id for the chart part.
		/// </summary>
		private static A.Graphic CreateChartReference(string chartId)
		{
			var chartReference = new C.ChartReference { Id = chartId };
			chartReference.AddNamespaceDeclaration("c", "http://schemas.openxmlformats.org/drawingml/2006/chart");
			chartReference.AddNamespaceDeclaration("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
			return new A.Graphic(
				new A.GraphicData(chartReference)
				{ Uri = "http://schemas.openxmlformats.org/drawingml/2006/chart" });
		}


		/// <summary>
		/// The frame's position and size come from the shape through EmuConverter.AsEmus; its
		/// drawing id is always 4 and its name is always "Chart".
		/// </summary>
		public Ap.GraphicFrame CreateGraphicFrame(ChartShape shape)
		{
			// Declare and instantiate a new GraphicFrame.
			var graphicFrame = new Ap.GraphicFrame();

			var nonVisualGraphicFrameProperties = new Ap.NonVisualGraphicFrameProperties(
				new Ap.NonVisualDrawingProperties { Id = 4, Name = "Chart" },
				new Ap.NonVisualGraphicFrameDrawingProperties(),
				new Ap.ApplicationNonVisualDrawingProperties());

			var transform = new Ap.Transform(
				new A.Offset { X = EmuConverter.AsEmus(shape.X), Y = EmuConverter.AsEmus(shape.Y) },
				new A.Extents { Cx = EmuConverter.AsEmus(shape.Width), Cy = EmuConverter.AsEmus(shape.Height) });

			graphicFrame.Append(nonVisualGraphicFrameProperties);
			graphicFrame.Append(transform);

			return graphicFrame;
		}
	}
}
