/*
 * Builds a slide presentation from an evaluation report model by appending shapes, tables, charts
 * and images to an IPresentationDocument. The constructor caches the evaluation, the export
 * settings and one shared footer shape, and Build then emits the slides in a fixed sequence: a
 * cover, optional procedure, property, signature, run and audit slides, a notes slide, and one
 * block of slides per evaluation item. Each section checks its own settings flag and returns early
 * when it is off, so the builder keeps no state between sections except the document and the
 * footer. Charts are drawn as native chart shapes unless the series-limit check trips, in which
 * case a raster image from ReportExportModel is used instead. Layout is done in absolute slide
 * coordinates built from the Margin, TopMargin and PropertyRowHeight constants.
 */
using Solrato.Platform20.Common.Formatting;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportPresentation;
using PdfExporter.API;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Solrato.Platform20.Evaluation.ReportToolBusiness.Models.Export.PresentationExport
{
	/// <summary>
	/// Single-use builder: construct it with a document and model, then call Build once to append
	/// every slide to that document.
	/// </summary>
	internal class PageBuilder
	{
		/// <summary>
		/// The footer is built here once, so it carries the evaluation name and a single
		/// DateTime.Now timestamp that every titled slide shares.
		/// </summary>
		internal PageBuilder(IPresentationDocument doc, ReportExportModel model)
		{
			this._doc = doc;
			this._model = model;
			this._reportEvaluation = model.ReportEvaluation;
			this._settings = model.Settings;
			this._commonFooter = this.CreateFooter(this._reportEvaluation.EvaluationName);
		}

		/// <summary>
		/// The call order here sets the slide order in the output; each Add method decides for
		/// itself whether it emits anything, so reordering these calls reorders the deck but does
		/// not change which slides appear.
		/// </summary>
		internal void Build()
		{
			this.AddCoverSlide();
			this.AddPublishedProcedureSlide();
			this.AddEvaluationProperties();
			this.AddAppliedSignaturesSlide();
			this.AddRuns();
			this.AddAuditTrailSlide();
			this.AddNoteSlide(this._settings.Comment);
			this.AddEvaluationItems();
		}

		/// <summary>
		/// Cover layout is hard-coded: title at y 234, a one-unit white rule and the evaluation
		/// name both at y 270, the modified date at y 306, and the modified-by line right-aligned
		/// at y 490, all starting 90 units from the left.
		/// </summary>
		private void AddCoverSlide()
		{
			const int margin = 90;
			const int textWidth = 606;
			const int textHeaderHeight = 30;
			const int lineHeight = 1;
			const int textHeight = 18;

			// The cover is the only slide added with a background color and without the shared
			// title and footer.
			IPresentationSlide slide = this._doc.AddSlide(PageBuilder.CoverBackground);
			slide.Append(new RectangularShape(new Rectangle(margin, 234, textWidth, textHeaderHeight))
				.WithContent(new PresentationParagraph()
					.Append("SOLRATO INSIGHT EVALUATION", PageBuilder.FontCoverTitle)));
			slide.Append(new RectangularShape(margin, 270, textWidth, lineHeight).WithFillColor(Color.White));
			slide.Append(new RectangularShape(new Rectangle(margin, 270, textWidth, textHeight))
				.WithContent(new PresentationParagraph()
					.Append(this._reportEvaluation.EvaluationName, PageBuilder.FontCoverItemName)));
			slide.Append(new RectangularShape(new Rectangle(margin, 306, textWidth, 14))
				.WithContent(new PresentationParagraph()
					.Append(this.FormatDate(this._reportEvaluation.EvaluationProperties.EvaluationInfo.DateModified), PageBuilder.FontCoverRegular)));
			// The box is 27 units narrower than the text width so the right-aligned "MODIFIED BY"
			// line ends short of the other cover text; the user name is upper-cased with the
			// current culture.
			slide.Append(new RectangularShape(new Rectangle(margin, 490, textWidth - 27, 14))
				.WithContent(new PresentationParagraph(TextAlign.Right)
					.Append("MODIFIED BY: ", PageBuilder.FontCoverRegular)
					.Append(this._reportEvaluation.EvaluationProperties.EvaluationInfo.ModifiedBy.ToUpper(CultureInfo.CurrentCulture), PageBuilder.FontCoverBold)));
		}

		/// <summary>
		/// Emits a property slide only when the model reports a published procedure; otherwise no
		/// slide is added.
		/// </summary>
		private void AddPublishedProcedureSlide()
		{
			if (!this._model.IsPublishedProcedure)
			{
				return;
			}
			IPresentationSlide slide = this.AddTitledSlide("REGULATED PROCEDURE");
			slide.Append(this.ShadowRect(new Rectangle(PageBuilder.Margin, 112, this._doc.SlideExtent.Width - 48, 170), PageBuilder.UpperPropertyAreaColor));

			// Each property becomes one row with an upper-cased "NAME: " in bold followed by the
			// value; rows are stacked 20 units apart starting at y 126 inside the shaded box.
			IEnumerable<PresentationParagraph> propertyParagraphs = this._model.PublishedProcedurePropertiesToShow()
				.Select(p => this.PropertyParagraph(p.Name.ToUpper(CultureInfo.CurrentCulture) + ": ", p.Value));
			this.ParagraphList(slide, PageBuilder.PropertyMargin, 126, this._doc.SlideExtent.Width - 72, PageBuilder.PropertyRowHeight, propertyParagraphs);
		}

		/// <summary>
		/// Produces one slide with two shaded areas: the evaluation properties centered vertically
		/// in the upper box and a numbered list of run names laid out in columns in the lower box.
		/// </summary>
		private void AddEvaluationProperties()
		{
			if (!this._settings.IncludeEvaluationProperties)
			{
				return;
			}
			IPresentationSlide slide = this.AddTitledSlide("EVALUATION PROPERTIES");
			int width = this._doc.SlideExtent.Width - 48;
			Rectangle upperPropertyArea = new Rectangle(PageBuilder.Margin, PageBuilder.TopMarginNarrow, width, 183);
			slide.Append(this.ShadowRect(upperPropertyArea, PageBuilder.UpperPropertyAreaColor));

			List<PresentationParagraph> paragraphs = this._model.EvaluationPropertiesToShow()
				.Select(p => this.PropertyParagraph(p.Name.ToUpper(CultureInfo.CurrentCulture) + ": ", p.Value)).ToList();
			// Centers the rows in the 183-high box: with 5 properties, 92 + (183 - 5 * 20) / 2 =
			// 92 + 41 = 133 is the top of the first row.
			int heightVerticallyCentered = upperPropertyArea.Y + (upperPropertyArea.Height - paragraphs.Count * (PageBuilder.PropertyRowHeight)) / 2;
			this.ParagraphList(slide, PageBuilder.PropertyMargin, heightVerticallyCentered, this._doc.SlideExtent.Width - 72, PageBuilder.PropertyRowHeight, paragraphs);

			// Run names come from EvaluationRunInfos in their stored order, and that order drives
			// the 1-based numbering below.
			List<string> runNames = this._reportEvaluation.EvaluationProperties.EvaluationRunInfos.Select(r => r.Name).ToList();
			Rectangle lowerPropertyArea = new Rectangle(PageBuilder.Margin, 289, width, 222);
			slide.Append(this.ShadowRect(lowerPropertyArea, PageBuilder.LowerPropertyAreaColor));
			slide.Append(new RectangularShape(new Rectangle(PageBuilder.PropertyMargin, 290, 648, PageBuilder.PropertyRowHeight))
				.WithContent(this.PropertyParagraph("RUN NAMES: ", "")));
			int columnSpacing = 18;
			int maxColumns = 3;
			int maxRowsPerColumn = 8;
			// One column per eight names, capped at three: 10 names gives ceil(10 / 8) = 2
			// columns, and 30 names still gives 3, so at most 24 names are placed.
			int columns = (int)Math.Min(Math.Ceiling(runNames.Count / (double)maxRowsPerColumn), maxColumns);
			// The lower box width minus an 18-unit inset on each side is split evenly among the
			// columns.
			int columnWidth = (lowerPropertyArea.Width - 2 * columnSpacing) / columns;
			int runIndex = 0;
			// Names fill a column top to bottom (eight rows at y 310, 330, ...) before moving
			// right; runIndex carries across columns so numbering continues from one column into
			// the next.
			for (int column = 0; column < columns && runIndex < runNames.Count; column++)
			{
				for (int row = 0; row < maxRowsPerColumn && runIndex < runNames.Count; row++, runIndex++)
				{
					slide.Append(new RectangularShape(new Rectangle(lowerPropertyArea.X + columnSpacing + (column * columnWidth), 310 + (row * PageBuilder.PropertyRowHeight), columnWidth, PageBuilder.PropertyRowHeight))
						.WithContent(new PresentationParagraph()
							.Append((runIndex + 1) + ". " + runNames[runIndex], PageBuilder.FontProperty)));
				}
			}
		}

		/// <summary>
		/// Emits a signatures slide only when the evaluation is a published procedure and the
		/// properties section is enabled in the settings.
		/// </summary>
		private void AddAppliedSignaturesSlide()
		{
			if (!this._model.IsPublishedProcedure || !this._settings.IncludeEvaluationProperties)
			{
				return;
			}
			IPresentationSlide slide = this.AddTitledSlide("SIGNATURES");

			List<ReportEvaluationAppliedSignatureInfo> appliedSignatures = this._reportEvaluation.EvaluationProperties.EvaluationAppliedSignatures;
			// An empty signature list still produces the slide, with a "No Signatures" text box in
			// place of the table.
			if (appliedSignatures.Count <= 0)
			{
				slide.Append(new RectangularShape(39, 112, this._doc.SlideExtent.Width - 48, this._doc.SlideExtent.Height - 112 - PageBuilder.Margin)
					.WithContent(new PresentationParagraph()
						.Append("No Signatures", PageBuilder.FontContent)));
				return;
			}

			// Column widths are fixed and total 672 units; names are shown with the identity via
			// ExportFormatting and dates through FormatDateAndTime.
			List<ITableShapeColumn<ReportEvaluationAppliedSignatureInfo>> columns = new List<ITableShapeColumn<ReportEvaluationAppliedSignatureInfo>>
			{
				new CommonTableColumn<ReportEvaluationAppliedSignatureInfo>("Signature", 60, r => r.Purpose, TextAlign.Left, TextAlign.Left, false),
				new CommonTableColumn<ReportEvaluationAppliedSignatureInfo>("Name", 120, r => ExportFormatting.FormatNameAndIdentity(r.SignedByUserFullName, r.SignedByUserIdentityName), TextAlign.Left, TextAlign.Left, false),
				new CommonTableColumn<ReportEvaluationAppliedSignatureInfo>("Date", 90, r => ExportFormatting.FormatDateAndTime(r.SignatureDate), TextAlign.Left, TextAlign.Left, false),
				new CommonTableColumn<ReportEvaluationAppliedSignatureInfo>("Decision", 80, r => r.Decision, TextAlign.Left, TextAlign.Left, false),
				new CommonTableColumn<ReportEvaluationAppliedSignatureInfo>("Comment", 322, r => r.Comment, TextAlign.Left, TextAlign.Left, false)
			};
			appliedSignatures = this._reportEvaluation.EvaluationProperties.EvaluationAppliedSignatures;
			slide.Append(new TableShape<ReportEvaluationAppliedSignatureInfo>(PageBuilder.Margin, PageBuilder.TopMargin, columns, appliedSignatures, 35, 28));
		}

		/// <summary>
		/// Emits run slides only when run properties are enabled; each entry in DetailedRunInfos
		/// gets its own group of slides, numbered from 1.
		/// </summary>
		private void AddRuns()
		{
			if (!this._settings.IncludeRunProperties)
			{
				return;
			}
			for (int runIndex = 0; runIndex < this._reportEvaluation.EvaluationProperties.DetailedRunInfos.Count; runIndex++)
			{
				this.AddRun(runIndex);
			}
		}

		/// <summary>
		/// Per run the order is properties slide, immobilization table slide, then the optional
		/// method summary slide.
		/// </summary>
		private void AddRun(int runIndex)
		{
			this.AddRunProperties(runIndex);
			this.AddImmobilizationSlides(runIndex);
			this.AddMethodSlide(runIndex);
		}

		/// <summary>
		/// The run slide has an upper box of run properties, centered the same way as the
		/// evaluation properties, and a lower box with a "CHIP INFORMATION" heading and chip
		/// properties listed from y 386.
		/// </summary>
		private void AddRunProperties(int runIndex)
		{
			IPresentationSlide slide = this.AddTitledSlide("RUN " + (runIndex + 1));

			int width = this._doc.SlideExtent.Width - 48;
			Rectangle upperPropertyArea = new Rectangle(PageBuilder.Margin, 112, width, 213);
			slide.Append(this.ShadowRect(upperPropertyArea, PageBuilder.UpperPropertyAreaColor));
			List<PresentationParagraph> paragraphs = this._model.RunPropertiesToShow(runIndex)
				.Select(p => this.PropertyParagraph(p.Name.ToUpper(CultureInfo.CurrentCulture) + ": ", p.Value)).ToList();
			// Vertical centering in the 213-high box: with 6 properties, 112 + (213 - 120) / 2 =
			// 112 + 46 = 158.
			int heightVerticallyCentered = upperPropertyArea.Y + (upperPropertyArea.Height - paragraphs.Count * (PageBuilder.PropertyRowHeight)) / 2;
			this.ParagraphList(slide, PageBuilder.PropertyMargin, heightVerticallyCentered, this._doc.SlideExtent.Width - 72, PageBuilder.PropertyRowHeight, paragraphs);

			// The lower box spans y 339 to 480; chip rows start 30 units below its heading at 356.
			slide.Append(this.ShadowRect(new Rectangle(PageBuilder.Margin, 339, width, 141), PageBuilder.LowerPropertyAreaColor));
			slide.Append(new RectangularShape(new Rectangle(PageBuilder.PropertyMargin, 356, 648, PageBuilder.PropertyRowHeight))
				.WithContent(this.PropertyParagraph("CHIP INFORMATION", "")));
			int nextPropertyRowTop = 386;
			this.ParagraphList(slide, PageBuilder.PropertyMargin, nextPropertyRowTop, this._doc.SlideExtent.Width - 72, PageBuilder.PropertyRowHeight, this._model.ChipPropertiesToShow(runIndex)
				.Select(p => new PresentationParagraph().Append(p.Name + ": " + p.Value, PageBuilder.FontProperty)));
		}

		/// <summary>
		/// Builds one table with a row per flow cell channel; the layout switches to a wider,
		/// denser variant when flow cells have more than one channel.
		/// </summary>
		private void AddImmobilizationSlides(int runIndex)
		{
			List<ReportChipFlowCell> flowCells = this._reportEvaluation.EvaluationProperties.DetailedRunInfos[runIndex].ChipFlowCells;
			// The single-channel decision is taken from the first flow cell only, so the run must
			// have at least one flow cell and all cells are laid out as that first one is.
			bool isSingleChannelFlowCells = flowCells[0].FlowCellChannels.Count == 1;
			IPresentationSlide slide = this.AddTitledSlide("RUN " + (runIndex + 1) + " - IMMOBILIZATION RESULTS");
			int margin = PageBuilder.Margin;
			// Single-channel tables start lower and use 30-unit rows and size; multi-channel
			// tables start at the narrow top margin with 25-unit rows to fit more lines.
			int top = isSingleChannelFlowCells ? PageBuilder.TopMargin : PageBuilder.TopMarginNarrow;
			int rowHeight = isSingleChannelFlowCells ? 30 : 25;
			int fontSize = isSingleChannelFlowCells ? 30 : 25;

			// Columns are sized within the slide width minus the left and right margins; the
			// fixed-width and row-header columns take their widths first and the
			// AddAvailableWidthColumn entries share what remains.
			ExportTableColumns<ImmobilizationTableRow> exportColumns = new ExportTableColumns<ImmobilizationTableRow>(this._doc.SlideExtent.Width, PageBuilder.Margin, PageBuilder.Margin);
			exportColumns.AddRowHeaderColumn(isSingleChannelFlowCells ? "Flow cell" : "FC", isSingleChannelFlowCells ? 50 : 27, r => r.FlowCell, PdfExporter.API.TableCellHorizontalAlign.Center);

			if (!isSingleChannelFlowCells)
			{
				exportColumns.AddRowHeaderColumn("Ch", 27, r => r.Channel, PdfExporter.API.TableCellHorizontalAlign.Center);
			}
			exportColumns.AddAvailableWidthColumn("Sensorgram type", r => r.SensorgramType, PdfExporter.API.TableCellHorizontalAlign.Center);
			exportColumns.AddAvailableWidthColumn("Ligand", r => r.Ligand, PdfExporter.API.TableCellHorizontalAlign.Center);
			exportColumns.AddAvailableWidthColumn("MW (Da)", r => r.MolecularWeight, PdfExporter.API.TableCellHorizontalAlign.Right);
			exportColumns.AddAvailableWidthColumn("Level (RU)", r => r.Level, PdfExporter.API.TableCellHorizontalAlign.Right);
			exportColumns.AddColumn("Run name", 180, r => r.RunName, PdfExporter.API.TableCellHorizontalAlign.Center);
			exportColumns.AddColumn(flowCells[0].FlowCellChannelsTimestampHeaderText, 90, r => r.TimeStamp, PdfExporter.API.TableCellHorizontalAlign.Center);
			// Converts each export column into a CommonTableColumn so the presentation TableShape
			// can consume it.
			List<ITableShapeColumn<ImmobilizationTableRow>> columns = exportColumns.Columns.Select(flowCellCol => CreateCommonTableColumn(flowCellCol)).ToList<ITableShapeColumn<ImmobilizationTableRow>>();
			
			List<ImmobilizationTableRow> rows = new List<ImmobilizationTableRow>();
			// Flow cells are numbered from 1 in list order; the counter is bumped before the rows
			// are built so the first cell is 1.
			int flowCellIndex = 0;
			foreach (ReportChipFlowCell flowCell in flowCells)
			{
				flowCellIndex++;
				// AddRange enumerates the Select at once, so each row captures the current
				// flowCellIndex and not its final value.
				rows.AddRange(flowCell.FlowCellChannels.Select(c => new ImmobilizationTableRow(flowCellIndex, c)));
			}

			// The same value is passed for row height and the last TableShape argument, 30 or 25
			// depending on the layout chosen above.
			slide.Append(new TableShape<ImmobilizationTableRow>(margin, top, columns, rows, rowHeight, fontSize));
		}

		/// <summary>
		/// Converts the export column alignment to TextAlign through EnumConverter and uses it for
		/// both the header and the cells, keeping width, value provider and row-header flag.
		/// </summary>
		private static CommonTableColumn<ImmobilizationTableRow> CreateCommonTableColumn(ExportTableColumn<ImmobilizationTableRow> flowCellCol)
		{
			TextAlign columnTextAlign = EnumConverter.MapByNameFast<TextAlign>(flowCellCol.HorizontalAlign);
			TextAlign columnRowHeaderTextAlign =  columnTextAlign;
			return new CommonTableColumn<ImmobilizationTableRow>(flowCellCol.Header, (int)flowCellCol.Width, flowCellCol.CellValueProvider, columnRowHeaderTextAlign, columnTextAlign, flowCellCol.IsRowHeaderColumn);
		}

		/// <summary>
		/// Runs without a method summary produce no slide; otherwise each assay step is listed with
		/// its commands and command values beneath it.
		/// </summary>
		private void AddMethodSlide(int runIndex)
		{
			ReportDetailedRunInfo runInfo = this._reportEvaluation.EvaluationProperties.DetailedRunInfos[runIndex];
			// A null RunMethodSummary is the only skip condition; an empty step list still yields
			// a slide with just the title and shaded box.
			if (runInfo.RunMethodSummary == null)
			{
				return;
			}
			IPresentationSlide slide = this.AddTitledSlide("RUN " + (runIndex + 1) + " - METHOD SUMMARY");
			slide.Append(this.ShadowRect(new Rectangle(PageBuilder.Margin, 112, this._doc.SlideExtent.Width - 48, this._doc.SlideExtent.Height - 112 - PageBuilder.Margin), PageBuilder.UpperPropertyAreaColor));
			// y is a running cursor with no overflow check: a step heading advances it by 10 + 5,
			// each command name by 10, each value line by 10 + 5, and each step ends with 5 more.
			int y = 122;
			foreach (var assayStep in runInfo.RunMethodSummary.AssayStepSummaries)
			{
				string stepText = assayStep.NumberOfCycles.ToString() + " ";
				slide.Append(new RectangularShape(new Rectangle(34, y, this._doc.SlideExtent.Width - 48 - PageBuilder.PropertyRowHeight, 15))
					.WithContent(new PresentationParagraph().Append(stepText + assayStep.Name, PageBuilder.FontHeader)));
				// The step heading is the cycle count followed by the step name, for example "3
				// Regeneration" for three cycles.
				y += PageBuilder.FontHeader.FontSize + 5;
				foreach (var command in assayStep.Commands)
				{
					slide.Append(new RectangularShape(new Rectangle(44, y, this._doc.SlideExtent.Width - 48 - PageBuilder.PropertyRowHeight, 15))
						.WithContent(new PresentationParagraph().Append(command.CommandName, PageBuilder.FontHeader)));
					// Command names are indented to x 44, ten units right of the step heading at x
					// 34.
					y += PageBuilder.FontHeader.FontSize;
					slide.Append(new RectangularShape(new Rectangle(44, y, this._doc.SlideExtent.Width - 48 - PageBuilder.PropertyRowHeight, 15))
						.WithContent(new PresentationParagraph()
							.Append(string.Join(", ", command.Values), PageBuilder.FontContent)));
					// All command values are joined into one comma-separated line under the
					// command name.
					y += PageBuilder.FontContent.FontSize + 5;
				}
				y += 5;
			}
		}

		/// <summary>
		/// Uses the same gate as the signatures slide: published procedure and evaluation
		/// properties both required.
		/// </summary>
		private void AddAuditTrailSlide()
		{
			if (!this._model.IsPublishedProcedure || !this._settings.IncludeEvaluationProperties)
			{
				return;
			}
			IPresentationSlide slide = this.AddTitledSlide("AUDIT TRAIL");

			// A version number of -1 or lower shows as blank, unsaved versions show "Unsaved" in
			// place of their status, and a version with no audit entries shows "No logged
			// changes"; otherwise the entry actions are comma-joined.
			List<ITableShapeColumn<ReportAuditTrailEvaluationVersion>> columns = new List<ITableShapeColumn<ReportAuditTrailEvaluationVersion>>
			{
				new CommonTableColumn<ReportAuditTrailEvaluationVersion>("Version", 45, r => r.EvaluationVersionNumber> -1 ? Formatter.FormatInteger(r.EvaluationVersionNumber) : string.Empty, TextAlign.Left, TextAlign.Left, false),
				new CommonTableColumn<ReportAuditTrailEvaluationVersion>("Status", 55, r => r.HasUnsavedChanges ? "Unsaved" : r.Status, TextAlign.Left, TextAlign.Left, false),
				new CommonTableColumn<ReportAuditTrailEvaluationVersion>("Date", 60, r => this.FormatDate(r.ModifiedDate), TextAlign.Left, TextAlign.Left, false),
				new CommonTableColumn<ReportAuditTrailEvaluationVersion>("Name", 100, r => ExportFormatting.FormatNameAndId(r.ModifiedByFullName, r.ModifiedByIdentityName), TextAlign.Left, TextAlign.Left, false),
				new CommonTableColumn<ReportAuditTrailEvaluationVersion>("Changes", 220, (r =>
					r.AuditTrailEntries.Count != 0 ? string.Join(
					", ", r.AuditTrailEntries.Select(e => e.Action)): "No logged changes"), TextAlign.Left, TextAlign.Left, false),
				new CommonTableColumn<ReportAuditTrailEvaluationVersion>("Version comment", 195, r => r.Description.ToString(), TextAlign.Left, TextAlign.Left, false)
			};

			// The whole version list goes into a single table on a single slide.
			List<ReportAuditTrailEvaluationVersion> evaluationVersions = this._reportEvaluation.AuditTrail.AuditTrailEvaluationVersions;
			slide.Append(new TableShape<ReportAuditTrailEvaluationVersion>(PageBuilder.Margin, PageBuilder.TopMargin, columns, evaluationVersions, 35, 28));
		}

		/// <summary>
		/// The slide is skipped when the settings comment is null or empty; the shaded box fills
		/// the slide below the top margin and the note text sits inside it with a 12-unit inset.
		/// </summary>
		private void AddNoteSlide(string note)
		{
			if (string.IsNullOrEmpty(this._settings.Comment))
			{
				return;
			}
			IPresentationSlide slide = this.AddTitledSlide("NOTES");
			slide.Append(new RectangularShape(new Rectangle(PageBuilder.Margin, PageBuilder.TopMargin, this._doc.SlideExtent.Width - 48, this._doc.SlideExtent.Height - PageBuilder.TopMargin - 55))
				.WithFillColor(PageBuilder.UpperPropertyAreaColor));
			slide.Append(new RectangularShape(new Rectangle(PageBuilder.PropertyMargin, 126, this._doc.SlideExtent.Width - 72, this._doc.SlideExtent.Height - 126 - 56))
				.WithContent(new PresentationParagraph()
					.Append(note, PageBuilder.FontNote)
				)
			);
		}

		/// <summary>
		/// Walks evaluation items and settings items in parallel by index, so Settings.Items must
		/// have at least as many entries as EvaluationItems, in the same order.
		/// </summary>
		private void AddEvaluationItems()
		{
			for (int itemIndex = 0; itemIndex < this._reportEvaluation.EvaluationItems.Count; itemIndex++)
			{
				ReportEvaluationItemBase item = this._reportEvaluation.EvaluationItems[itemIndex];
				// Items whose settings select nothing are skipped entirely, including their
				// separator slide.
				ReportToolSettingItem itemSettings = this._settings.Items[itemIndex];
				// For a selected item the order is separator, thumbnails, charts, images, then
				// tables; each of those methods may add nothing if its own selections are empty.
				if (!itemSettings.IsNoneSelected())
				{
					this.AddSeparatorSlide(item.Name.ToUpper(CultureInfo.CurrentCulture));
					this.AddThumbnailSlides(item, itemSettings);
					this.AddChartSlides(item, itemSettings);
					this.AddImageSlides(item, itemSettings);
					this.AddTableSlides(item, itemSettings);
				}
			}
		}

		/// <summary>
		/// A separator slide has no title or footer; it uses the lower-area color as background
		/// with a shaded band and the upper-cased item name centered in it.
		/// </summary>
		private void AddSeparatorSlide(string text)
		{
			
			IPresentationSlide slide = this._doc.AddSlide(PageBuilder.LowerPropertyAreaColor);
			// The band starts at x 0 so it bleeds off the left edge, while the text box starts at
			// Margin.
			slide.Append(new RectangularShape(new Rectangle(0, 231, 567, 77))
				.WithFillColor(PageBuilder.UpperPropertyAreaColor)
				.WithDropShadow(new ShadowEffect(50800, 38100, 5400000))
			);
			slide.Append(new RectangularShape(new Rectangle(PageBuilder.Margin, 231, 567, 77))
				.WithContent(new PresentationParagraph()
					.Append(text, PageBuilder.FontSeparator),
					TextBoxAlign.Center
				)
			);
		}

		/// <summary>
		/// Lays out a grid of thumbnails, one cell per group whose thumbnail is selected, spilling
		/// onto as many slides as needed.
		/// </summary>
		private void AddThumbnailSlides(ReportEvaluationItemBase item, ReportToolSettingItem itemSettings)
		{
			// Only selected groups are placed; the original group index is recovered later with
			// IndexOf for the image request.
			List<ReportToolGroupSettings> groupSettings = itemSettings.Groups.Where(s => s.ThumbnailSettings.Selected).ToList();
			int thumbnailCount = groupSettings.Count;
			if (thumbnailCount <= 0)
			{
				return;
			}
			ReportEvaluationItemKineticsAffinity kineticsItem = item as ReportEvaluationItemKineticsAffinity;
			bool isKineticsAffinity = kineticsItem != null;
			bool isConcentration = item is ReportEvaluationItemConcentration;
			int requestedColumnCount = itemSettings.ColumnCount;
			// Concentration items and items flagged as detailed thumbnails use one row per slide
			// to give each cell more height.
			bool detailedLayout = isConcentration || itemSettings.IsDetailedThumbnailItem;
			// Non-detailed layouts get their row count from ThumbnailRowCount: 2 rows normally, 3
			// for five columns, 4 for six columns.
			int actualRowCount = detailedLayout
				? 1
				: this.ThumbnailRowCount(requestedColumnCount);
			// Despite its name this holds the number of slides: with 7 groups, 3 columns and 2
			// rows, ceil(7 / 6) = 2 slides are created by the outer loop.
			int thumbnailsPerSlide = (int)Math.Ceiling((double)thumbnailCount / (requestedColumnCount * actualRowCount));
			// Grids wider than four columns use a 5-unit gap, others 15.
			int gridSpacing = requestedColumnCount > 4 ? 5 : 15;
			// Cell width is the slide width minus both margins and the gaps, divided by the
			// columns; on a 720-wide slide with 3 columns that is (720 - 48 - 30) / 3 = 214.
			int maxWidth = (int)Math.Round((double)(this._doc.SlideExtent.Width - PageBuilder.Margin * 2
				- (requestedColumnCount - 1) * gridSpacing) / requestedColumnCount);
			int maxHeight = (int)Math.Round((double)(this._doc.SlideExtent.Height - PageBuilder.TopMargin - PageBuilder.Margin
				- (actualRowCount - 1) * gridSpacing) / actualRowCount);
			// Regular thumbnails are square, taking the smaller of the width and height limits;
			// with a 540-high slide and 2 rows the height limit is (540 - 117 - 24 - 15) / 2 =
			// 192, so cells are 192 by 192.
			int thumbnailWidth = Math.Min(maxWidth, maxHeight);
			int thumbnailHeight = Math.Min(maxWidth, maxHeight);
			// Concentration cells use the full column width and detailed cells use the full row
			// height, so those layouts are not square.
			int x = isConcentration ? maxWidth : thumbnailWidth;
			int y = detailedLayout ? maxHeight : thumbnailHeight;
			// Only kinetics/affinity items can switch to the affinity thumbnail type; every other
			// item type gets false.
			bool isAffinityThumbnailType = kineticsItem?.IsAffinityThumbnailType ?? false;
			
			// groupIndex runs across all slides and cells, so each selected group is placed once
			// in row-major order.
			for (int i = 0, groupIndex = 0; i < thumbnailsPerSlide; i++)
			{
				IPresentationSlide slide = this.AddTitledItemSlide("THUMBNAILS", item.Name);
				for (int row = 0; row < actualRowCount; row++)
				{
					for (int col = 0; col < requestedColumnCount; col++)
					{
						Rectangle imageRect = new Rectangle(PageBuilder.Margin + col * (x + gridSpacing), PageBuilder.TopMargin + row * (y + gridSpacing), x, y);
						// If any chart in the group trips the series limit, the whole cell is a
						// raster image in place of native charts.
						if (groupSettings[groupIndex].Group.Charts.Any((ReportChart chart) => PageBuilder.Is250SeriesExceeded(chart)))
						{
							// The image is requested at 1.5 times the cell size, e.g. 288 by 288
							// for a 192 cell, and is identified by item name and the group's index
							// in the full Groups list.
							using (Stream stream = this._model.ThumbnailImage(x * 15 / 10, y * 15 / 10, item.Name, itemSettings.Groups.IndexOf(groupSettings[groupIndex])))
							{
								ImageReference imageReference = slide.CreateImageReference(stream);
								slide.Append(new ImageShape(imageRect, imageReference));
							}
						}
						else
						{
							List<ReportChart> charts = groupSettings[groupIndex].Group.Charts;
							// Concentration cells stack every chart of the group vertically, each
							// with an equal share of the cell height after reserving one
							// header-font line for the group caption at the bottom.
							if (isConcentration)
							{
								TextDescription font = PageBuilder.FontHeader;
								// With a 192-high cell, a 10-point header font and 2 charts, each
								// chart gets (192 - 10) / 2 = 91 units.
								int chartHeight = (imageRect.Height - font.FontSize) / charts.Count;
								for (int chartIndex = 0; chartIndex < charts.Count; chartIndex++)
								{
									Rectangle thumbnailRect = new Rectangle(imageRect.Left, imageRect.Top + (chartHeight * chartIndex), imageRect.Width, chartHeight);
									slide.Append(this.CreateNativeThumbnail(thumbnailRect, charts[chartIndex], false, isAffinityThumbnailType: false, thumbnailCaption: charts[chartIndex].ChartCaption));
								}
								string text = groupSettings[groupIndex].Group.MultiThumbnailCaption;
								slide.Append(new RectangularShape(new Rectangle(imageRect.Left, imageRect.Top + imageRect.Height - font.FontSize, imageRect.Width, font.FontSize))
									.WithContent(new PresentationParagraph(isConcentration ? TextAlign.Center : TextAlign.Left).Append(text, font)));
							}
							else
							{
								// Affinity thumbnails use the group's scatter chart, and Single
								// throws unless there is exactly one; otherwise the first chart is
								// used, so the group needs at least one chart.
								ReportChart chart = isAffinityThumbnailType ? charts.Single(c => c.ChartType == ReportChartType.Scatter) : charts.First();
								ReportThumbnailCaptionDetailed thumbnailCaption = chart.ThumbnailCaptionDetailed;
								int captionBottom;
								// With a detailed caption the chart takes the top half of the cell
								// and the caption rows are drawn beneath it; without one the chart
								// fills the cell.
								if (thumbnailCaption != null)
								{
									// The chart height is half the cell minus one property row,
									// e.g. 192 / 2 - 20 = 76.
									Rectangle thumbnailRect = new Rectangle(imageRect.Left, imageRect.Top, imageRect.Width, imageRect.Height / 2 - PageBuilder.PropertyRowHeight);
									slide.Append(this.CreateNativeThumbnail(thumbnailRect, chart, isKineticsAffinity, isAffinityThumbnailType: false, thumbnailCaption: ""));

									// Caption rows start 30 units above the middle of the cell,
									// i.e. 10 units inside the chart rectangle's bottom edge.
									captionBottom = imageRect.Top + (imageRect.Height / 2) - 30;
									int left = imageRect.Left;
									int width = imageRect.Width;
									int descriptionSize = PageBuilder.FontDetail.FontSize;
									// With no title the Run text gets a six-line block; with a
									// title the Title text gets a seven-line block and the run is
									// not shown.
									if (string.IsNullOrEmpty(thumbnailCaption.Title))
									{
										PageBuilder.AddDetailText(slide, left, captionBottom, width, descriptionSize * 6, "Run", thumbnailCaption.Run);
										captionBottom += PageBuilder.FontDetail.FontSize * 6;
									}
									else
									{
										PageBuilder.AddDetailText(slide, left, captionBottom, width, descriptionSize * 7, "Title", thumbnailCaption.Title);
										captionBottom += PageBuilder.FontDetail.FontSize * 7;
									}
									PageBuilder.AddDetailText(slide, left, captionBottom, width, descriptionSize, "Ligand", thumbnailCaption.Ligand);
									captionBottom += PageBuilder.FontDetail.FontSize;
									PageBuilder.AddDetailText(slide, left, captionBottom, width, descriptionSize, "Analyte", thumbnailCaption.Sample);
									captionBottom += PageBuilder.FontDetail.FontSize;
									PageBuilder.AddDetailText(slide, left, captionBottom, width, descriptionSize, "Sensorgram", thumbnailCaption.Curve);
									captionBottom += PageBuilder.FontDetail.FontSize;
									PageBuilder.AddDetailText(slide, left, captionBottom, width, descriptionSize, "Temperature", thumbnailCaption.Temperature);
									foreach (ThumbnailCaptionParameter parameter in thumbnailCaption.Parameters1)
									{
										captionBottom += PageBuilder.FontDetail.FontSize;
										PageBuilder.AddDetailText(slide, left, captionBottom, width, descriptionSize, parameter.Name, parameter.Value);
									}
									foreach (ThumbnailCaptionParameter parameter in thumbnailCaption.Parameters2)
									{
										captionBottom += PageBuilder.FontDetail.FontSize;
										PageBuilder.AddDetailText(slide, left, captionBottom, width, descriptionSize, parameter.Name, parameter.Value);
									}
									captionBottom += PageBuilder.FontDetail.FontSize;
								}
								else
								{
									slide.Append(this.CreateNativeThumbnail(imageRect, chart, isKineticsAffinity, isAffinityThumbnailType, thumbnailCaption: chart.ChartCaption));
									captionBottom = imageRect.Y + imageRect.Height;
								}
								// For non-detailed items the status markers are pulled up 18 units
								// so they sit over the bottom of the chart.
								if (!itemSettings.IsDetailedThumbnailItem)
								{
									captionBottom = captionBottom - 18;
								}
								int statusDimension = 14;
								// Accepted groups get a green "A" and rejected ones a red "R" in a
								// 14-unit box at the right of the cell; undecided groups get no
								// marker.
								if (groupSettings[groupIndex].Group.AcceptanceState != ReportAcceptanceState.Undecided)
								{
									Rectangle statusBox = new Rectangle(imageRect.Left + imageRect.Width - statusDimension, captionBottom, statusDimension, statusDimension);
									TextDescription font = new TextDescription(FontName, 12, groupSettings[groupIndex].Group.AcceptanceState == ReportAcceptanceState.Accepted ? Color.Green : Color.Red, FontStyle.Bold);
									slide.Append(new RectangularShape(statusBox).WithContent(new PresentationParagraph(TextAlign.Center).Append(groupSettings[groupIndex].Group.AcceptanceState == ReportAcceptanceState.Accepted ? "A" : "R", font)));
								}
								// A result status image, when present, goes at the left side of
								// the cell 20 units in, on the same line as the acceptance marker.
								if (chart.ThumbnailResultStatus != ReportResultStatusType.None)
								{
									Rectangle statusDouobtIcon = new Rectangle(imageRect.Left + PageBuilder.PropertyRowHeight, captionBottom, statusDimension, statusDimension);
									using (Stream stream = this._model.ResultStatusImage(chart.ThumbnailResultStatus))
									{
										slide.Append(new ImageShape(statusDouobtIcon, slide.CreateImageReference(stream)));
									}
								}
							}
						}
						// Stops as soon as the last selected group is placed, which leaves any
						// remaining cells of the final slide empty.
						if (++groupIndex >= thumbnailCount)
						{
							return;
						}
					}
				}
			}
		}

		/// <summary>
		/// Draws a bold header in the left 45% of the width and the value from one third of the
		/// width onward, both with the same height.
		/// </summary>
		private static void AddDetailText(IPresentationSlide slide, int x, int y, int w, int h, string header, string value)
		{
			const double headerWidthPercentage = 0.45;
			slide.Append(new RectangularShape(new Rectangle(x, y, (int)(w * headerWidthPercentage), h))
				.WithContent(new PresentationParagraph(TextAlign.Left)
					.Append(header, PageBuilder.FontDetailHeader)));
			slide.Append(new RectangularShape(new Rectangle(x + w / 3, y, (int)(w * (1 - headerWidthPercentage)), h))
				.WithContent(new PresentationParagraph(TextAlign.Left)
					.Append(value, PageBuilder.FontDetail)));

		}

		/// <summary>
		/// Emits one slide per chart: first the charts of selected groups, then the Kd charts and
		/// the on/off rate charts of kinetics items when those are present and selected.
		/// </summary>
		private void AddChartSlides(ReportEvaluationItemBase item, ReportToolSettingItem itemSettings)
		{
			int left = PageBuilder.Margin;
			int top = PageBuilder.TopMargin;
			Rectangle area = new Rectangle(left, top, this._doc.SlideExtent.Width - 48, 375);
			int lowerHeight = 100;
			// The reduced area keeps the same origin and width but is 100 units shorter, leaving
			// room below the chart for a drawn legend.
			Rectangle lowerPropertyArea = new Rectangle(PageBuilder.Margin, PageBuilder.TopMargin, area.Width, area.Height - lowerHeight);
			int width = this._doc.SlideExtent.Width - 48;
			// Only groups whose chart selection is on are used, and charts flagged as
			// thumbnail-only are excluded.
			foreach (ReportToolGroupSettings groupSettings in itemSettings.Groups.Where(s => s.ChartSettings.Selected))
			{
				// The filtered list is also the index space for charts.IndexOf passed to
				// ChartImage below.
				List<ReportChart> charts = groupSettings.Group.Charts.Where(c => !c.UseAsThumbnailOnly).ToList();
				foreach (ReportChart chart in charts)
				{
					// A legend is drawn under the chart when its placement is anything other than
					// Bottom and it has at least one entry; in that case the chart shrinks to the
					// reduced area.
					bool lowerLegend = chart.LegendBoxPlacement != ReportLegendBoxPlacement.Bottom && chart.LegendBox.Legends.Count > 0;
					Rectangle chartArea = lowerLegend ? lowerPropertyArea : area;
					// When the group has a multi-thumbnail caption the slide title becomes
					// "caption: chart caption", otherwise just the chart caption.
					string chartCaption = string.IsNullOrEmpty(groupSettings.Group.MultiThumbnailCaption) ? chart.ChartCaption : groupSettings.Group.MultiThumbnailCaption + ": " + chart.ChartCaption;
					IPresentationSlide slide = this.AddTitledItemSlide(chartCaption, item.Name);
					if (chart.CustomChartCaptionVisible && !string.IsNullOrEmpty(chart.CustomChartCaption))
					{
						slide.Append(this.SecondTitle(chart.CustomChartCaption));
					}
					// Charts over the series limit are placed as an image rendered at 1.5 times
					// the area size, e.g. 672 by 375 becomes 1008 by 562.
					if (PageBuilder.Is250SeriesExceeded(chart))
					{
						// The group index refers to the full Groups list and the chart index to
						// the filtered list; both flags false select the regular group chart.
						using (Stream stream = this._model.ChartImage(chartArea.Width * 15 / 10, chartArea.Height * 15 / 10, item.Name,
							itemSettings.Groups.IndexOf(groupSettings), charts.IndexOf(chart), isOnOffRateChart: false, isKdChart: false))
						{
							ImageReference imageReference = slide.CreateImageReference(stream);
							slide.Append(new ImageShape(chartArea, imageReference));
						}
					}
					else
					{
						slide.Append(this.CreateNativeChart(chartArea, chart, (item as ReportEvaluationItemKineticsAffinity)?.IsAffinityThumbnailType ?? false));
					}

					// The legend block shows "Color by :" and the legend title, then rows of
					// entries, each a short colored line followed by its text.
					if (lowerLegend)
					{
						int lineHeight = 2;
						Rectangle legendText = new Rectangle(PageBuilder.Margin, area.Y + area.Height - lowerHeight, area.Width, lowerHeight);
						slide.Append(new RectangularShape(legendText)
						  .WithContent(new PresentationParagraph(TextAlign.Center)
							  .Append("Color by :" + chart.LegendBox.Title, PageBuilder.FontContent)));
						int lineTop = legendText.Y + PageBuilder.FontContent.FontSize + lineHeight;
						int lineStartWidth = 10;
						int lineEnd = 15;
						// The widest legend text plus 15 units sets the slot width used to decide
						// how many entries fit in a row.
						int maxTextWidth = (int)(chart.LegendBox.Legends.Max(l => PageBuilder.FontLegend.MeassureWidth(l.Text)) + lineEnd);
						// For example, with width 672 and a widest entry of 85 units, 672 / (100 +
						// 10) = 6 entries per row.
						int legendsPerRow = (width) / (maxTextWidth + lineStartWidth);
						// Entries are split into rows of legendsPerRow with Split, the last row
						// holding any remainder.
						var legendSplits = PageBuilder.Split(chart.LegendBox.Legends, legendsPerRow);
						int legendBoxWidthAndSpacing = (width) / legendsPerRow;
						int legendWidth = (width - (lineStartWidth * legendsPerRow)) / legendsPerRow;
						foreach (IEnumerable<ReportLegend> legends in legendSplits)
						{
							// When there are fewer entries than fit in one row, the row is
							// centered: with 3 entries and 6 per row, the start is 24 + (672 - 112
							// * 3) / 2 = 192.
							int lineStart = (chart.LegendBox.Legends.Count < legendsPerRow) ? PageBuilder.Margin + (width - legendBoxWidthAndSpacing * chart.LegendBox.Legends.Count) / 2 : PageBuilder.Margin;
							// This value is the vertical position of the colored line, one legend
							// font height below the row top, despite its name.
							int textLeft = lineTop + PageBuilder.FontLegend.FontSize;
							foreach (ReportLegend legend in legends)
							{
								Color legendColor = ColorTranslator.FromHtml(legend.ColorRgb);
								slide.Append(new LineShape(lineStart, textLeft, lineStart + lineStartWidth, textLeft, legendColor, 2));
								slide.Append(new RectangularShape(new Rectangle(lineStart + lineStartWidth, lineTop, legendWidth, 10))
								.WithContent(new PresentationParagraph()
										.Append(legend.Text, PageBuilder.FontLegend)));
								lineStart += legendWidth + lineStartWidth;
							}
							lineTop += PageBuilder.FontLegend.FontSize + lineHeight;
						}
					}
					// A chart comment is placed in a 226-wide column at the right edge of the
					// slide, over the chart area's height.
					if (!string.IsNullOrEmpty(groupSettings.ChartSettings.Comment))
					{
						slide.Append(new RectangularShape(new Rectangle(this._doc.SlideExtent.Width - 250, chartArea.Y, 226, chartArea.Height))
						  .WithContent(new PresentationParagraph()
							  .Append(groupSettings.ChartSettings.Comment, PageBuilder.FontComment)));
					}
				}
			}

			// Kd and on/off rate charts exist only on kinetics/affinity items; for any other item
			// kineticsItem is null and both blocks add nothing.
			ReportEvaluationItemKineticsAffinity kineticsItem = item as ReportEvaluationItemKineticsAffinity;
			// HaveKdChart and the item's KdCurveGroup must both be present, and the Kd chart must
			// be selected in the settings.
			if (itemSettings.HaveKdChart)
			{
				if (kineticsItem?.KdCurveGroup != null && itemSettings.KdChart.Selected)
				{
					ReportCurveGroup curveGroup = kineticsItem.KdCurveGroup;
					SelectableChartModel chartSettings = itemSettings.KdChart;
					foreach (ReportChart chart in curveGroup.Charts)
					{
						// For Kd and on/off rate charts, the legend is drawn whenever the
						// placement is not Bottom.
						bool lowerLegend = chart.LegendBoxPlacement != ReportLegendBoxPlacement.Bottom;
						Rectangle chartArea = lowerLegend ? lowerPropertyArea : area;
						string chartCaption = string.IsNullOrEmpty(curveGroup.MultiThumbnailCaption) ? chart.ChartCaption : curveGroup.MultiThumbnailCaption + ": " + chart.ChartCaption;
						IPresentationSlide slide = this.AddTitledItemSlide(chartCaption, item.Name);
						if (chart.CustomChartCaptionVisible && !string.IsNullOrEmpty(chart.CustomChartCaption))
						{
							slide.Append(this.SecondTitle(chart.CustomChartCaption));
						}
						if (PageBuilder.Is250SeriesExceeded(chart))
						{
							// Curve group index 0 and isKdChart true select the Kd chart image;
							// the chart index is its position in the Kd group.
							using (Stream stream = this._model.ChartImage(chartArea.Width * 15 / 10, chartArea.Height * 15 / 10, item.Name,
								   0, curveGroup.Charts.IndexOf(chart), isOnOffRateChart: false, isKdChart: true))
							{
								ImageReference imageReference = slide.CreateImageReference(stream);
								slide.Append(new ImageShape(chartArea, imageReference));
							}
						}
						else
						{
							slide.Append(this.CreateNativeChart(chartArea, chart, false));
						}

						if (lowerLegend)
						{
							int lineHeight = 2;
							Rectangle legendText = new Rectangle(PageBuilder.Margin, area.Y + area.Height - lowerHeight, area.Width, lowerHeight);
							slide.Append(new RectangularShape(legendText)
							  .WithContent(new PresentationParagraph(TextAlign.Center)
								  .Append("Color by :" + chart.LegendBox.Title, PageBuilder.FontContent)));
							int lineTop = legendText.Y + PageBuilder.FontContent.FontSize + lineHeight;
							int lineStartWidth = 10;
							int lineEnd = 15;
							int maxTextWidth = (int)(chart.LegendBox.Legends.Max(l => PageBuilder.FontLegend.MeassureWidth(l.Text)) + lineEnd);
							int legendsPerRow = (width) / (maxTextWidth + lineStartWidth);
							var legendSplits = PageBuilder.Split(chart.LegendBox.Legends, legendsPerRow);
							int legendBoxWidthAndSpacing = (width) / legendsPerRow;
							int legendWidth = (width - (lineStartWidth * legendsPerRow)) / legendsPerRow;
							foreach (IEnumerable<ReportLegend> legends in legendSplits)
							{
								int lineStart = (chart.LegendBox.Legends.Count < legendsPerRow) ? PageBuilder.Margin + (width - legendBoxWidthAndSpacing * chart.LegendBox.Legends.Count) / 2 : PageBuilder.Margin;
								int textLeft = lineTop + PageBuilder.FontLegend.FontSize;
								foreach (ReportLegend legend in legends)
								{
									Color legendColor = ColorTranslator.FromHtml(legend.ColorRgb);
									slide.Append(new LineShape(lineStart, textLeft, lineStart + lineStartWidth, textLeft, legendColor, 2));
									slide.Append(new RectangularShape(new Rectangle(lineStart + lineStartWidth, lineTop, legendWidth, 10))
										.WithContent(new PresentationParagraph()
										.Append(legend.Text, PageBuilder.FontLegend)));
									lineStart += legendWidth + lineStartWidth;
								}
								lineTop += PageBuilder.FontLegend.FontSize + lineHeight;
							}
						}

						if (!string.IsNullOrEmpty(chartSettings.Comment))
						{
							slide.Append(new RectangularShape(new Rectangle(this._doc.SlideExtent.Width - 250, chartArea.Y, 226, chartArea.Height))
							  .WithContent(new PresentationParagraph()
								  .Append(chartSettings.Comment, PageBuilder.FontComment)));
						}
					}
				}
			}

			// Mirrors the Kd block for the on/off rate curve group, using its own selection and
			// comment settings.
			if (itemSettings.HaveOnOffRateChart)
			{
				if (kineticsItem?.OnOffRateCurveGroup != null && itemSettings.OnOffRateChart.Selected)
				{
					ReportCurveGroup curveGroup = kineticsItem.OnOffRateCurveGroup;
					SelectableChartModel chartSettings = itemSettings.OnOffRateChart;
					foreach (ReportChart chart in curveGroup.Charts)
					{
						bool lowerLegend = chart.LegendBoxPlacement != ReportLegendBoxPlacement.Bottom;
						Rectangle chartArea = lowerLegend ? lowerPropertyArea : area;
						string chartCaption = string.IsNullOrEmpty(curveGroup.MultiThumbnailCaption) ? chart.ChartCaption : curveGroup.MultiThumbnailCaption + ": " + chart.ChartCaption;
						IPresentationSlide slide = this.AddTitledItemSlide(chartCaption, item.Name);
						if (chart.CustomChartCaptionVisible && !string.IsNullOrEmpty(chart.CustomChartCaption))
						{
							slide.Append(this.SecondTitle(chart.CustomChartCaption));
						}
						if (PageBuilder.Is250SeriesExceeded(chart))
						{
							// isOnOffRateChart true selects the on/off rate image; the group index
							// is again 0.
							using (Stream stream = this._model.ChartImage(chartArea.Width * 15 / 10, chartArea.Height * 15 / 10, item.Name,
								0, curveGroup.Charts.IndexOf(chart), isOnOffRateChart: true, isKdChart: false))
							{
								ImageReference imageReference = slide.CreateImageReference(stream);
								slide.Append(new ImageShape(chartArea, imageReference));
							}
						}
						else
						{
							slide.Append(this.CreateNativeChart(chartArea, chart, false));
						}
						if (lowerLegend)
						{
							int lineHeight = 2;
							Rectangle legendText = new Rectangle(PageBuilder.Margin, area.Y + area.Height - lowerHeight, area.Width, lowerHeight);
							slide.Append(new RectangularShape(legendText)
							  .WithContent(new PresentationParagraph(TextAlign.Center)
								  .Append("Color by :" + chart.LegendBox.Title, PageBuilder.FontContent)));
							int lineTop = legendText.Y + PageBuilder.FontContent.FontSize + lineHeight;
							int lineStartWidth = 10;
							int lineEnd = 15;
							int maxTextWidth = (int)(chart.LegendBox.Legends.Max(l => PageBuilder.FontLegend.MeassureWidth(l.Text)) + lineEnd);
							int legendsPerRow = (width) / (maxTextWidth + lineStartWidth);
							var legendSplits = PageBuilder.Split(chart.LegendBox.Legends, legendsPerRow);
							int legendBoxWidthAndSpacing = (width) / legendsPerRow;
							int legendWidth = (width - (lineStartWidth * legendsPerRow)) / legendsPerRow;
							foreach (IEnumerable<ReportLegend> legends in legendSplits)
							{
								int lineStart = (chart.LegendBox.Legends.Count < legendsPerRow) ? PageBuilder.Margin + (width - legendBoxWidthAndSpacing * chart.LegendBox.Legends.Count) / 2 : PageBuilder.Margin;
								int textLeft = lineTop + PageBuilder.FontLegend.FontSize;
								foreach (ReportLegend legend in legends)
								{
									Color legendColor = ColorTranslator.FromHtml(legend.ColorRgb);
									slide.Append(new LineShape(lineStart, textLeft, lineStart + lineStartWidth, textLeft, legendColor, 2));
									slide.Append(new RectangularShape(new Rectangle(lineStart + lineStartWidth, lineTop, legendWidth, 10))
										.WithContent(new PresentationParagraph()
										.Append(legend.Text, PageBuilder.FontLegend)));
									lineStart += legendWidth + lineStartWidth;
								}
								lineTop += PageBuilder.FontLegend.FontSize + lineHeight;
							}
						}
						if (!string.IsNullOrEmpty(chartSettings.Comment))
						{
							slide.Append(new RectangularShape(new Rectangle(this._doc.SlideExtent.Width - 250, chartArea.Y, 226, chartArea.Height))
							  .WithContent(new PresentationParagraph()
								  .Append(chartSettings.Comment, PageBuilder.FontComment)));
						}
					}
				}
			}
		}

		/// <summary>
		/// Delegates to LargePresentationChecker; callers use the result to choose a raster image
		/// over a native chart.
		/// </summary>
		private static bool Is250SeriesExceeded(ReportChart chart)
		{
			return LargePresentationChecker.Is250SeriesExceeded(chart);
		}

		/// <summary>
		/// Thumbnail charts use the thumbnail axis settings and put the caption in the X-axis
		/// label.
		/// </summary>
		private ChartShape CreateNativeThumbnail(Rectangle extent, ReportChart chart, bool isDrawReportPoints, bool isAffinityThumbnailType, string thumbnailCaption = "")
		{
			return this.CreateNativeChartSpecific(extent, chart, thumbnail: true, isDrawReportPoints, isAffinityThumbnailType, thumbnailCaption);
		}

		/// <summary>
		/// Full-size charts always draw report points when the curve shows them, and have no
		/// caption.
		/// </summary>
		private ChartShape CreateNativeChart(Rectangle extent, ReportChart chart, bool isAffinityThumbnailType)
		{
			return this.CreateNativeChartSpecific(extent, chart, thumbnail: false, true, isAffinityThumbnailType, thumbnailCaption: "");
		}
		/// <summary>
		/// Collects series, plot points and boundary lines from the chart and packs them into a
		/// ChartShape; only Line and Scatter chart types are supported and any other type throws.
		/// </summary>
		private ChartShape CreateNativeChartSpecific(Rectangle chartExtent, ReportChart chart, bool thumbnail, bool isDrawReportPoints, bool isAffinityThumbnailType, string thumbnailCaption)
		{
			List<ChartSeries> series = new List<ChartSeries>();
			List<ChartPlotPoints> plotPoints = new List<ChartPlotPoints>();
			List<ChartBoundary> boundaries = new List<ChartBoundary>();
			PageBuilder.ChartImageList images = new PageBuilder.ChartImageList();
			// Boundary lines are parsed from HTML color strings and only added when the chart
			// shows them.
			if (chart.BoundaryLinesVisible)
			{
				foreach (ReportChartBoundary boundary in chart.BoundaryLines)
				{

					Color lineColor = ColorTranslator.FromHtml(boundary.ColorRgb);
					Color boundaryColor = Color.FromArgb(lineColor.A, lineColor.R, lineColor.G, lineColor.B);
					boundaries.Add(new ChartBoundary(boundaryColor, boundary.Horizontal, boundary.Position, boundary.DashStyles));
				} // foreach end
			}
			// Line charts draw every curve as a series with optional injection markers, epitope
			// binning and report points; Scatter charts draw one point per curve.
			switch (chart.ChartType)
			{
				case ReportChartType.Line:
				{
					foreach (ReportCurve curve in chart.Curves)
					{
						series.Add(PageBuilder.ChartSeries(curve));
						if (curve is ReportCurveRunSensorgram sensorgram)
						{
							if (!thumbnail && sensorgram.IsInjectionsVisible)
							{
								// Injection markers appear only on full-size charts; each marker
								// refers to a shared black marker image through the ChartImageList
								// index.
								plotPoints.AddRange(sensorgram.Injections.Select(i =>
									new ChartPlotPoints(i.X, i.Y, images.ImageIndex(ChartPointShape.InjectionMarker,
										System.Windows.Media.Colors.Black), "")));
							}

							// Epitope binning is added as a three-point black line through start,
							// center and end.
							if (sensorgram.EpitopeBinning != null)
							{
								series.Add(new ChartSeries(
									new List<double> { sensorgram.EpitopeBinning.StartPointX, sensorgram.EpitopeBinning.CenterPointX, sensorgram.EpitopeBinning.EndPointX },
									new List<double> { sensorgram.EpitopeBinning.StartPointY, sensorgram.EpitopeBinning.CenterPointY, sensorgram.EpitopeBinning.EndPointY },
									Color.Black, ChartSeriesShape.Line)
								);
							}
						}

						if (curve is ReportCurveRun curveRun)
						{
							// Report points require isDrawReportPoints, the curve's visibility
							// flag and at least one point, since the color is taken from the first
							// point.
							if (isDrawReportPoints && curveRun.IsReportPointsVisible && curveRun.ReportPoints.Any())
							{
								// Each report point contributes start, center and end followed by
								// NaN, so two points give 8 X values and the NaN separates the
								// segments.
								List<double> reportPointsX = curveRun.ReportPoints.SelectMany(rp => new[] { rp.StartPointX, rp.CenterPointX, rp.EndPointX, double.NaN }).ToList();
								List<double> reportPointsY = curveRun.ReportPoints.SelectMany(rp => new[] { rp.StartPointY, rp.CenterPointY, rp.EndPointY, double.NaN }).ToList();
								Color reportPointColor = ColorTranslator.FromHtml(curveRun.ReportPoints.First().ColorRgb);
								if (curveRun.IsReportPointLabelsVisible)
								{
									// Label i sits at position i * 4 + 1, the center value of the
									// i-th segment: 1 for the first point, 5 for the second.
									List<ChartSeriesLabel> reportPointLabels = curveRun.ReportPoints.Select((rp, i) => new ChartSeriesLabel(rp.Label, i * 4 + 1)).ToList();
									series.Add(new ChartSeries(reportPointsX, reportPointsY, Color.FromArgb(reportPointColor.A, reportPointColor.R, reportPointColor.G, reportPointColor.B),
										PointShapeResolver.ShapeForCurve(curveRun), reportPointLabels));
								}
								else
								{
									series.Add(new ChartSeries(reportPointsX, reportPointsY, Color.FromArgb(reportPointColor.A, reportPointColor.R, reportPointColor.G, reportPointColor.B),
										PointShapeResolver.ShapeForCurve(curveRun)));
								}
							}
						}
					}

					// Fitted curves are drawn after the measured curves, so they come later in the
					// series list.
					foreach (ReportCurve curve in chart.FittedCurves)
					{
						series.Add(PageBuilder.ChartSeries(curve));
					}
					return new ChartShape(chartExtent, PageBuilder.ChartAxis(thumbnail ? chart.YAxisSettingThumbnail : chart.YAxisSetting, thumbnail),
						PageBuilder.ChartAxis(thumbnail ? chart.XAxisSettingThumbnail : chart.XAxisSetting, thumbnail, thumbnailCaption), series, plotPoints, images.GetImages(this._model),
						boundaries);
				}
				// Each scatter curve contributes only its first X and Y value; curves with NaN in
				// either are skipped on the left axis.
				case ReportChartType.Scatter:
				{
					foreach (ReportCurve curve in chart.Curves)
					{
						// Curves need at least one X and Y value, as index 0 is read directly.
						double x = curve.XValues[0];
						double y = curve.YValues[0];
						if (!(double.IsNaN(x) || double.IsNaN(y)))
						{
							plotPoints.Add(new ChartPlotPoints(x, y, images.ImageIndex(
								PointShapeResolver.ShapeForCurve(curve, isAffinityThumbnailType, isYRight: false), PointShapeResolver.ColorForCurve(curve)),
								thumbnail ? "" : curve.DataLabel));
						}
					}
					foreach (ReportCurve curve in chart.FittedCurves)
					{
						series.Add(PageBuilder.ChartSeries(curve));
					}
					// With an active right Y axis, the first right-axis value of every curve is
					// added as a separate point list with its own right-axis marker shape, and a
					// third axis is passed to the ChartShape.
					if (chart.YRightAxisIsActive)
					{
						List<ChartPlotPoints> yRightPlotPoints = new List<ChartPlotPoints>();
						foreach (ReportCurve curve in chart.Curves)
						{
							// Right-axis points are built for every curve without the NaN check
							// used for the left axis.
							yRightPlotPoints.Add(new ChartPlotPoints(curve.XValues[0], curve.YRightValues[0],
								images.ImageIndex(PointShapeResolver.ShapeForCurve(curve, isAffinityThumbnailType: false, isYRight: true), PointShapeResolver.ColorForCurve(curve)),
								thumbnail ? "" : curve.DataLabel));
						}
						return new ChartShape(chartExtent,
							PageBuilder.ChartAxis(thumbnail ? chart.YAxisSettingThumbnail : chart.YAxisSetting, thumbnail),
							PageBuilder.ChartAxis(thumbnail ? chart.XAxisSettingThumbnail : chart.XAxisSetting, thumbnail, thumbnailCaption),
							PageBuilder.ChartAxis(chart.YRightAxisSetting, thumbnail, null), series, plotPoints, yRightPlotPoints, images.GetImages(this._model), boundaries);
					}
					return new ChartShape(chartExtent,
						PageBuilder.ChartAxis(thumbnail ? chart.YAxisSettingThumbnail : chart.YAxisSetting, thumbnail),
						PageBuilder.ChartAxis(thumbnail ? chart.XAxisSettingThumbnail : chart.XAxisSetting, thumbnail, thumbnailCaption),
						series, plotPoints, images.GetImages(this._model), boundaries);
				}
				// Any chart type other than Line or Scatter ends the export with an exception.
				default:
					throw new Exception("Unknown chart type");
			}
		}

		/// <summary>
		/// Copies the stream from its current position into a new byte array; the input stream is
		/// left open.
		/// </summary>
		public static byte[] ReadFully(Stream input)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				input.CopyTo(ms);
				return ms.ToArray();
			}
		}

		/// <summary>
		/// Converts the resolver's System.Windows.Media color to a System.Drawing color channel by
		/// channel, keeping alpha.
		/// </summary>
		private static ChartSeries ChartSeries(ReportCurve curve)
		{
			ChartSeriesShape shape = PointShapeResolver.ShapeForCurve(curve);
			System.Windows.Media.Color color = PointShapeResolver.ColorForCurve(curve);
			return new ChartSeries(curve.XValues, curve.YValues, Color.FromArgb(color.A, color.R, color.G, color.B), shape);
		}

		/// <summary>
		/// Thumbnail axes show the caption as their label; full axes show the label with the unit
		/// in parentheses when a unit is set, e.g. "Time (s)".
		/// </summary>
		private static ChartAxis ChartAxis(ReportAxisSetting axisSetting, bool thumbnail, string thumbnailCaption = "")
		{
			string label = thumbnail
				? thumbnailCaption
				: axisSetting.Label + (string.IsNullOrWhiteSpace(axisSetting.Unit) ? "" : " (" + axisSetting.Unit + ")");
			return new ChartAxis(label, axisSetting.IsLogarithmic, axisSetting.TickLabelFormat == ReportAxisTickLabelFormat.Scientific);
		}

		/// <summary>
		/// Adds heat map slides and then bin chart slides; each curve group holding such an image
		/// gets its own slide when any group has that image type selected.
		/// </summary>
		private void AddImageSlides(ReportEvaluationItemBase item, ReportToolSettingItem itemSettings)
		{
			foreach (ReportCurveGroup curveGroup in item.CurveGroups)
			{
				// The selection check looks at all groups, so one selected group enables the heat
				// map slide for every curve group that has a heat map.
				if (itemSettings.HaveHeatMaps && itemSettings.Groups.Any(g => g.HeatMapSettings.Selected))
				{
					ReportImage heatMap = (curveGroup.Images.FirstOrDefault(i => i is ReportImageItemHeatMap) as ReportImageItemHeatMap)?.HeatMap;
					if (heatMap != null)
					{
						ReportImage nameMap = (curveGroup.Images.FirstOrDefault(i => i is ReportImageItemAntibodyNameMap) as ReportImageItemAntibodyNameMap)?.AntibodyNameMapImage;
						bool hasNameMap = nameMap != null;
						IPresentationSlide slide = this.AddTitledItemSlide(curveGroup.GroupKey, item.Name);
						int imageLeft = hasNameMap ? PageBuilder.PropertyMargin : 165;
						// Image data is Base64 text; the heat map is drawn at 300 by 300, at x 165
						// when alone and at x 36 when a name map follows it.
						using (MemoryStream stream = new MemoryStream(Convert.FromBase64String(heatMap.Data)))
						{
							slide.Append(new ImageShape(new Rectangle(imageLeft, 97, 300, 300), slide.CreateImageReference(stream)));
						}
						imageLeft += 310;
						if (hasNameMap)
						{
							using (MemoryStream stream = new MemoryStream(Convert.FromBase64String(nameMap.Data)))
							{
								System.Drawing.Image image = System.Drawing.Image.FromStream(stream);
								// Image.FromStream reads the stream to get the natural size, so
								// the position is reset to 0 before the same bytes go into the
								// image reference.
								stream.Position = 0;
								slide.Append(new ImageShape(new Rectangle(imageLeft, 97, image.Width, image.Height), slide.CreateImageReference(stream)));
							}
						}
					}
				}
			}

			// The bin chart pass runs after all heat map slides, so all heat maps for an item come
			// before its bin charts.
			foreach (ReportCurveGroup curveGroup in item.CurveGroups)
			{
				if (itemSettings.HaveBinCharts && itemSettings.Groups.Any(g => g.BinChartSettings.Selected))
				{
					ReportImageItemBinChart binChart = curveGroup.Images.FirstOrDefault(i => i is ReportImageItemBinChart) as ReportImageItemBinChart;
					if (binChart != null)
					{
						ReportImage nameMap = (curveGroup.Images.FirstOrDefault(i => i is ReportImageItemAntibodyNameMap) as ReportImageItemAntibodyNameMap)?.AntibodyNameMapImage;
						bool hasNameMap = nameMap != null;
						bool hasLegend = binChart.BinChartLegend != null;
						IPresentationSlide slide = this.AddTitledItemSlide(curveGroup.GroupKey, item.Name);
						// The bin chart moves to the left whenever a name map or a legend will be
						// placed beside it.
						int imageLeft = hasLegend || hasNameMap ? PageBuilder.PropertyMargin : 165;
						using (MemoryStream stream = new MemoryStream(Convert.FromBase64String(binChart.BinChart.Data)))
						{
							slide.Append(new ImageShape(new Rectangle(imageLeft, 97, 300, 300), slide.CreateImageReference(stream)));
						}
						imageLeft += 310;
						if (hasNameMap)
						{
							using (MemoryStream stream = new MemoryStream(Convert.FromBase64String(nameMap.Data)))
							{
								System.Drawing.Image image = System.Drawing.Image.FromStream(stream);
								stream.Position = 0;
								slide.Append(new ImageShape(new Rectangle(imageLeft, 97, image.Width, image.Height), slide.CreateImageReference(stream)));
								// The legend goes to the right of the name map when both are
								// present, so the cursor moves by the name map's pixel width.
								imageLeft += image.Width;
							}
						}
						if (hasLegend)
						{
							using (MemoryStream stream = new MemoryStream(Convert.FromBase64String(binChart.BinChartLegend.Data)))
							{
								System.Drawing.Image image = System.Drawing.Image.FromStream(stream);
								stream.Position = 0;
								slide.Append(new ImageShape(new Rectangle(imageLeft, 97, image.Width, image.Height), slide.CreateImageReference(stream)));
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Table column adapter for report tables: fixed 74-unit width, centered text, and a font
		/// chosen from the row's acceptance state.
		/// </summary>
		private class TableColumn : ITableShapeColumn<ReportTableRow>
		{
			private readonly ReportTableColumn _column;
			private readonly int _index;
			private readonly Func<ReportTableRow, AcceptanceState> _acceptanceState;

			public TableColumn(ReportTableColumn column, int index, Func<ReportTableRow, AcceptanceState> acceptanceState)
			{
				this._column = column;
				this._index = index;
				this._acceptanceState = acceptanceState;
			}
			
			public bool IsRowHeader => false;

			public int Width => 74;

			/// <summary>
			/// _index is the column's position in the full grid, so cells are read correctly even
			/// after columns are filtered out.
			/// </summary>
			public PresentationParagraph CellContent(ReportTableRow row)
			{
				return new PresentationParagraph(TextAlign.Center)
					.Append(
						TableCellFormatter.Format(row.RowCells[this._index], this._column),
						this.FindFont(row)
					);
			}

			/// <summary>
			/// Accepted rows get the accepted font, rejected rows a strikeout font, and anything
			/// else the plain black cell font.
			/// </summary>
			private TextDescription FindFont(ReportTableRow row)
			{
				if (this.IsRowHeader)
				{
					return TableColumn.FontTableHeader;
				}

				return this._acceptanceState(row) switch
				{
					AcceptanceState.Accepted => TableColumn.FontTableAccepted,
					AcceptanceState.Rejected => TableColumn.FontTableRejected,
					_ => TableColumn.FontTableCell
				};
			}

			/// <summary>
			/// All table fonts are 8-point Arial; header text is white.
			/// </summary>
			private static readonly TextDescription FontTableHeader = new TextDescription("Arial", 8, Color.White);
			private static readonly TextDescription FontTableCell = new TextDescription("Arial", 8, Color.Black);
			private static readonly TextDescription FontTableAccepted = new TextDescription("Arial", 8, Color.FromArgb(6339855));
			private static readonly TextDescription FontTableRejected = new TextDescription("Arial", 8, Color.FromArgb(11927578), FontStyle.Strikeout);

			/// <summary>
			/// The header is the top header and header on two lines, separated by a newline.
			/// </summary>
			public PresentationParagraph HeaderContent()
			{
				return new PresentationParagraph(TextAlign.Center)
					.Append(
						this._column.TopHeader + "\n" + this._column.Header,
						TableColumn.FontTableHeader
					);
			}
		}

		/// <summary>
		/// Collects the distinct marker images used by one chart; plot points refer to them by
		/// index into this list.
		/// </summary>
		private class ChartImageList
		{
			/// <summary>
			/// Entries are only ever appended, so an index returned by ImageIndex stays valid for
			/// the life of the list.
			/// </summary>
			private readonly List<ImageReference> _images = new List<ImageReference>();

			/// <summary>
			/// Renders each collected shape and color through the model into bytes, in index order;
			/// call it after all points are added so every index has an image.
			/// </summary>
			public List<byte[]> GetImages(ReportExportModel model)
			{
				return _images.Select(r => PageBuilder.ReadFully(model.ShapeImage(r.Shape, r.Color))).ToList();
			}

			/// <summary>
			/// Returns the existing index for a matching shape and color, or appends a new entry
			/// and returns its index, so repeated markers share one image.
			/// </summary>
			public int ImageIndex(ChartPointShape shape, System.Windows.Media.Color color)
			{
				ImageReference reference = this._images.FirstOrDefault(r => r.Shape == shape && r.Color.Equals(color));
				if (reference == null)
				{
					reference = new ImageReference(shape, color);
					this._images.Add(reference);
				}
				return this._images.IndexOf(reference);
			}

			/// <summary>
			/// Plain key of shape and color used for the lookup in ImageIndex.
			/// </summary>
			private class ImageReference
			{
				public ImageReference(ChartPointShape shape, System.Windows.Media.Color color)
				{
					this.Shape = shape;
					this.Color = color;
				}

				public ChartPointShape Shape { get; }
				public System.Windows.Media.Color Color { get; }
			}
		}

		/// <summary>
		/// Text styles for the slides; all use Arial, and sizes range from 28-point titles down to
		/// 6-point legend text.
		/// </summary>
		private static readonly TextDescription FontCoverTitle = new TextDescription(FontName, 28, Color.White, FontStyle.Bold);
		private static readonly TextDescription FontCoverItemName = new TextDescription(FontName, 16, Color.White);
		private static readonly TextDescription FontCoverRegular = new TextDescription(FontName, 12, Color.White);
		private static readonly TextDescription FontCoverBold = new TextDescription(FontName, 12, Color.White, FontStyle.Bold);
		private static readonly TextDescription FontTitle = new TextDescription(FontName, 28, Color.Black, FontStyle.Bold);
		private static readonly TextDescription FontSeparator = new TextDescription(FontName, 28, Color.FromArgb(3557206), FontStyle.Bold);
		private static readonly TextDescription FontSubTitle = new TextDescription(FontName, 14, Color.Black, FontStyle.Bold);
		private static readonly TextDescription FontNote = new TextDescription(FontName, 14, Color.Black, FontStyle.Regular);
		private static readonly TextDescription FontComment = new TextDescription(FontName, 8, Color.Black, FontStyle.Regular);
		private static readonly TextDescription FontLegend = new TextDescription(FontName, 6, Color.Black, FontStyle.Regular);
		private static readonly TextDescription FontPropertyHeader = new TextDescription(FontName, 11, Color.Black, FontStyle.Bold);
		private static readonly TextDescription FontProperty = new TextDescription(FontName, 11, Color.Black, FontStyle.Regular);
		private static readonly TextDescription FontHeader = new TextDescription(FontName, 10, Color.Black, FontStyle.Bold);
		private static readonly TextDescription FontContent = new TextDescription(FontName, 10, Color.Black, FontStyle.Regular);
		private static readonly TextDescription FontFooter = new TextDescription(FontName, 8, Color.Black, FontStyle.Regular);
		private static readonly TextDescription FontDetail = new TextDescription(FontName, 8, Color.Black, FontStyle.Regular);
		private static readonly TextDescription FontDetailHeader = new TextDescription(FontName, 8, Color.Black, FontStyle.Bold);

		/// <summary>
		/// Background for the cover slide; the upper and lower area colors fill the shaded property
		/// boxes and the separator slides.
		/// </summary>
		private static readonly Color CoverBackground = Color.FromArgb(3557206);
		private static readonly Color UpperPropertyAreaColor = Color.FromArgb(16382715);
		private static readonly Color LowerPropertyAreaColor = Color.FromArgb(15265264);

		/// <summary>
		/// Set once in the constructor from the model and never changed afterwards.
		/// </summary>
		private readonly ReportEvaluation _reportEvaluation;
		private readonly ReportToolSettingsModel _settings;
		private readonly IPresentationDocument _doc;
		private readonly ReportExportModel _model;
		/// <summary>
		/// One footer shape built in the constructor and appended to every titled slide.
		/// </summary>
		private readonly RectangularShape _commonFooter;
		
		/// <summary>
		/// Layout constants in slide units: side margin, top margins for content with and without a
		/// second title line, property text inset, and row height.
		/// </summary>
		private const string FontName = "Arial";
		private const int Margin = 24;
		private const int TopMargin = 117;
		private const int TopMarginNarrow = 92;
		private const int PropertyMargin = 36;
		private const int PropertyRowHeight = 20;

		/// <summary>
		/// Emits table slides for each settings table with at least one selected row, showing only
		/// the selected rows and columns, split across slides by height.
		/// </summary>
		private void AddTableSlides(ReportEvaluationItemBase item, ReportToolSettingItem itemSettings)
		{
			const int left = PageBuilder.Margin;
			const int top = PageBuilder.TopMargin;
			const int rowHeight = 28;
			// Rows per slide are bounded by the height left under the top margin: on a 540-high
			// slide, (540 - 117 - 35) / 28 = 13 rows.
			int maxRows = (this._doc.SlideExtent.Height - top - 35) / rowHeight;
			
			foreach (var table in itemSettings.Tables.Where(t => t.AnyRowSelected()))
			{
				// Settings tables and item tables are matched by position, so both lists must be
				// in the same order.
				ReportTable dataTable = item.Tables[itemSettings.Tables.IndexOf(table)];
				// Only kinetics/affinity tables carry acceptance states; for other tables the list
				// is null and every row is treated as undecided.
				List<AcceptanceState> acceptanceStates = (dataTable as ReportTableKineticsAffinity)?.AcceptanceStates;
				// Rows are filtered by their index in the full grid.
				List<ReportTableRow> rows = dataTable.Grid.Rows.Where((r, i) => table.IsRowSelected(i)).ToList();
				// Columns are built before filtering so each keeps its original grid index; the
				// acceptance lookup maps a row back to its full-grid index with IndexOf.
				List<ITableShapeColumn<ReportTableRow>> columns = dataTable.Grid.Columns
					.Select((c, i) => new PageBuilder.TableColumn(c, i, r => acceptanceStates == null ? AcceptanceState.Undecided : acceptanceStates[dataTable.Grid.Rows.IndexOf(r)]))
					.Where((c, i) => table.IsColumnSelected(i))
					.Cast<ITableShapeColumn<ReportTableRow>>()
					.ToList();

				// With 30 selected rows and 13 rows per slide the table spans three slides of 13,
				// 13 and 4 rows, each repeating the title.
				foreach (List<ReportTableRow> rowList in PageBuilder.Split(rows, maxRows))
				{
					IPresentationSlide slide = this.AddTitledItemSlide(table.Name.ToUpper(CultureInfo.CurrentCulture), item.Name);
					slide.Append(new TableShape<ReportTableRow>(left, top, columns, rowList, rowHeight, rowHeight));
				} // foreach end
			} // foreach end
		}

		/// <summary>
		/// Lazily yields consecutive chunks of chunkSize items, the last chunk holding whatever
		/// remains; an empty list yields nothing.
		/// </summary>
		private static IEnumerable<List<T>> Split<T>(List<T> items, int chunkSize)
		{
			for (int i = 0; i < items.Count; i += chunkSize)
				yield return items.GetRange(i, Math.Min(chunkSize, items.Count - i));
		}

		/// <summary>
		/// Every non-cover, non-separator slide goes through here, getting the title and the shared
		/// date-and-name footer.
		/// </summary>
		private IPresentationSlide AddTitledSlide(string title)
		{
			IPresentationSlide slide = this._doc.AddSlide();
			slide.Append(Title(title));
			slide.Append(this._commonFooter);
			return slide;
		}

		/// <summary>
		/// Adds the item name left-aligned in the same footer rectangle where the shared footer
		/// text is right-aligned.
		/// </summary>
		private IPresentationSlide AddTitledItemSlide(string title, string itemName)
		{
			IPresentationSlide slide = this.AddTitledSlide(title);
			slide.Append(new RectangularShape(new Rectangle(28, this._doc.SlideExtent.Height - Margin, 672, 30))
				.WithContent(new PresentationParagraph(TextAlign.Left)
					.Append(itemName, PageBuilder.FontFooter)));
			return slide;
		}

		/// <summary>
		/// The title box starts at x 36 and y 47; SecondTitle uses the same font one line lower at
		/// y 77.
		/// </summary>
		private RectangularShape Title(string text)
		{
			return new RectangularShape(new Rectangle(PageBuilder.PropertyMargin, 47, 648, 30))
				.WithContent(new PresentationParagraph()
					.Append(text, PageBuilder.FontTitle));
		}

		private RectangularShape SecondTitle(string text)
		{
			return new RectangularShape(new Rectangle(PageBuilder.PropertyMargin, 77, 648, 30))
			   .WithContent(new PresentationParagraph()
				   .Append(text, PageBuilder.FontTitle));
		}

		/// <summary>
		/// A property row is a bold label run followed by a regular value run in one paragraph.
		/// </summary>
		private PresentationParagraph PropertyParagraph(string property, string value)
		{
			return new PresentationParagraph()
				.Append(property, PageBuilder.FontPropertyHeader)
				.Append(value, PageBuilder.FontProperty);
		}
		
		/// <summary>
		/// Any column count other than 5 or 6 gets two rows per slide.
		/// </summary>
		private int ThumbnailRowCount(int columnCount)
		{
			switch (columnCount)
			{
				case 5: return 3;
				case 6: return 4;
				default: return 2;
			}
		}

		/// <summary>
		/// Places each paragraph in its own fixed-size box, stacking boxes downward by rowHeight
		/// with no limit on count.
		/// </summary>
		private void ParagraphList(IPresentationSlide slide, int x, int y, int rowWidth, int rowHeight, IEnumerable<PresentationParagraph> paragraphs)
		{
			int row = 0;
			foreach (PresentationParagraph paragraph in paragraphs)
			{
				slide.Append(new RectangularShape(new Rectangle(x, y + rowHeight * row++, rowWidth, rowHeight))
					.WithContent(paragraph));
			}
		}
		
		/// <summary>
		/// The footer text is today's date, a dash and the given text, right-aligned at the bottom
		/// of the slide.
		/// </summary>
		private RectangularShape CreateFooter(string text)
		{
			return new RectangularShape(new Rectangle(28, this._doc.SlideExtent.Height - Margin, 672, 30))
					.WithContent(new PresentationParagraph(TextAlign.Right)
						.Append(ExportFormatting.FormatDate(DateTime.Now) + " - " + text, PageBuilder.FontFooter)
					);
		}
		
		/// <summary>
		/// Shaded boxes for property areas all use the same drop shadow settings.
		/// </summary>
		private RectangularShape ShadowRect(Rectangle extent, Color color)
		{
			return new RectangularShape(extent)
					.WithFillColor(color)
					.WithDropShadow(new ShadowEffect(50800, 38100, 5400000));
		}

		/// <summary>
		/// Date strings pass through ExportFormatting.FormatDateAndTime so the cover and audit
		/// trail dates share one format.
		/// </summary>
		private string FormatDate(string s)
		{
			return ExportFormatting.FormatDateAndTime(s);
		}
	}
}
