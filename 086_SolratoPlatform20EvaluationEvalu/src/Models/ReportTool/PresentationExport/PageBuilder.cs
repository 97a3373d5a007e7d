/*
 * Builds a full slide deck for one report evaluation into an IPresentationDocument, reading
 * content from a ReportExportModel and its settings. Build appends slides strictly in call order:
 * cover, procedure and property slides, per-run slides, audit trail and notes, then for each
 * evaluation item a separator followed by thumbnail, chart, image and table slides. Every titled
 * slide gets the same footer shape, which the constructor creates once. Layout uses fixed
 * coordinates together with values derived from the document's SlideExtent. Charts become native
 * chart shapes unless LargePresentationChecker flags them; a flagged chart is instead rendered by
 * the model as a bitmap at 1.5 times its target size.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.MethodBuilderModel.MethodSummary;
using Solrato.Platform20.Evaluation.EvaluationManagement;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportPresentation;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;
using AcceptanceState = Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects.AcceptanceState;
using Color = System.Windows.Media.Color;
using Colors = System.Windows.Media.Colors;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.ReportTool.PresentationExport {
  /// <summary>
  /// Keeps no state besides the injected document, model, settings and the shared footer, so each
  /// Build call appends a complete set of slides to the same document again.
  /// </summary>
  internal class PageBuilder
  {
    /// <summary>
    /// Every TextDescription built in this class uses this family, including the nested table fonts
    /// and the status flag font.
    /// </summary>
    private const string FontName = "Arial";
    /// <summary>
    /// Inset on the left, right and bottom; many widths below are SlideExtent.Width minus twice
    /// this value, written in some places as the literal 48.
    /// </summary>
    private const int Margin = 24;
    /// <summary>
    /// Y where body content starts, below the title box at 47..77 and the optional second title at
    /// 77..107.
    /// </summary>
    private const int TopMargin = 117;
    /// <summary>
    /// Left x of titles and property text, 12 further in than Margin, so text sits inside the
    /// shaded panels drawn at Margin.
    /// </summary>
    private const int PropertyMargin = 36;
    /// <summary>
    /// Vertical step between stacked property lines; also used as the height of one-line boxes and
    /// as a small offset inside thumbnail cells.
    /// </summary>
    private const int PropertyRowHeight = 20;
    /// <summary>
    /// Cover fonts are white because the cover slide is filled with CoverBackground; fonts for the
    /// other slides are black, or use the separator color.
    /// </summary>
    private static readonly TextDescription FontCoverTitle = new TextDescription(FontName, 28, System.Drawing.Color.White, System.Drawing.FontStyle.Bold);
    private static readonly TextDescription FontCoverItemName = new TextDescription(FontName, 16, System.Drawing.Color.White);
    private static readonly TextDescription FontCoverRegular = new TextDescription(FontName, 12, System.Drawing.Color.White);
    private static readonly TextDescription FontCoverBold = new TextDescription(FontName, 12, System.Drawing.Color.White, System.Drawing.FontStyle.Bold);
    private static readonly TextDescription FontTitle = new TextDescription(FontName, 28, System.Drawing.Color.Black, System.Drawing.FontStyle.Bold);
    private static readonly TextDescription FontSeparator = new TextDescription(FontName, 28, System.Drawing.Color.FromArgb(0x364756), System.Drawing.FontStyle.Bold);
    private static readonly TextDescription FontSubTitle = new TextDescription(FontName, 14, System.Drawing.Color.Black, System.Drawing.FontStyle.Bold);
    private static readonly TextDescription FontNote = new TextDescription(FontName, 14, System.Drawing.Color.Black);
    private static readonly TextDescription FontComment = new TextDescription(FontName, 8, System.Drawing.Color.Black);
    private static readonly TextDescription FontLegend = new TextDescription(FontName, 6, System.Drawing.Color.Black);
    private static readonly TextDescription FontPropertyHeader = new TextDescription(FontName, 11, System.Drawing.Color.Black, System.Drawing.FontStyle.Bold);
    private static readonly TextDescription FontProperty = new TextDescription(FontName, 11, System.Drawing.Color.Black);
    private static readonly TextDescription FontHeader = new TextDescription(FontName, 10, System.Drawing.Color.Black, System.Drawing.FontStyle.Bold);
    private static readonly TextDescription FontContent = new TextDescription(FontName, 10, System.Drawing.Color.Black);
    private static readonly TextDescription FontFooter = new TextDescription(FontName, 8, System.Drawing.Color.Black);
    private static readonly TextDescription FontDetail = new TextDescription(FontName, 8, System.Drawing.Color.Black);
    private static readonly TextDescription FontDetailHeader = new TextDescription(FontName, 8, System.Drawing.Color.Black, System.Drawing.FontStyle.Bold);
    /// <summary>
    /// Passed to AddSlide as the cover's background color rather than drawn as a shape.
    /// </summary>
    private static readonly System.Drawing.Color CoverBackground = System.Drawing.Color.FromArgb(0x364756);
    /// <summary>
    /// Fill for the first shaded panel on procedure, property, method and note slides, and for the
    /// band behind separator titles.
    /// </summary>
    private static readonly System.Drawing.Color UpperPropertyAreaColor = System.Drawing.Color.FromArgb(0xF9FAFB);
    /// <summary>
    /// Fill for the second panel on property slides and the background of separator slides.
    /// </summary>
    private static readonly System.Drawing.Color LowerPropertyAreaColor = System.Drawing.Color.FromArgb(0xE8EDF0);

    /// <summary>
    /// Every slide is appended through this document, and its SlideExtent drives most computed
    /// widths and heights.
    /// </summary>
    private readonly IPresentationDocument _doc;
    private readonly ReportExportModel _model;
    /// <summary>
    /// Source of the evaluation name, run infos, audit trail and evaluation items.
    /// </summary>
    private readonly ReportEvaluation _reportEvaluation;
    private readonly ReportToolSettingsModel _settings;
    /// <summary>
    /// One shape instance appended to every titled slide; its timestamp is taken once in the
    /// constructor, so all slides show the same time.
    /// </summary>
    private readonly RectangularShape _commonFooter;

    /// <summary>
    /// _doc and _reportEvaluation must be assigned before CreateFooter runs, because the footer
    /// reads the slide height from _doc and takes the evaluation name.
    /// </summary>
    internal PageBuilder(IPresentationDocument doc, ReportExportModel model) {
      _doc = doc;
      _model = model;
      _reportEvaluation = model.ReportEvaluation;
      _settings = model.Settings;
      _commonFooter = CreateFooter(_reportEvaluation.EvaluationName);
    }

    /// <summary>
    /// The order of these calls is the slide order in the output. Apart from the cover, each Add
    /// method checks its own setting and returns without adding anything when that setting is off,
    /// so moving a call moves that whole section.
    /// </summary>
    internal void Build() {
      AddCoverSlide();
      AddPublishedProcedureSlide();
      AddEvaluationProperties();
      AddRunSlides();
      AddAuditTrailSlide();
      AddNoteSlide(_settings.Comment);
      AddEvaluationItems();
    }

    #region Cover

    /// <summary>
    /// Draws the cover on a CoverBackground slide with no title or footer, using absolute
    /// coordinates in a 606-wide column that starts at x 90.
    /// </summary>
    private void AddCoverSlide() {
      const int centerPosition = 90; // i.e. Center text boxes from left
      const int textboxWidth = 606;
      // The overload that takes a color sets the slide background; titled slides use the
      // parameterless overload instead.
      IPresentationSlide slide = _doc.AddSlide(CoverBackground);

      // Solrato Insight Evaluation
      slide.Append(new RectangularShape(new Rectangle(centerPosition, 234, textboxWidth, 30)).WithContent(new PresentationParagraph().Append("SOLRATO INSIGHT EVALUATION", FontCoverTitle)));

      // draw horizontal line after title
      slide.Append(new RectangularShape(centerPosition, 270, textboxWidth, 1).WithFillColor(System.Drawing.Color.White));

      // Evaluation name
      slide.Append(new RectangularShape(new Rectangle(centerPosition, 270, textboxWidth, 18)).WithContent(new PresentationParagraph().Append(_reportEvaluation.EvaluationName, FontCoverItemName)));

      // Date 
      slide.Append(new RectangularShape(new Rectangle(centerPosition, 306, textboxWidth, 14)).WithContent(new PresentationParagraph().Append(FormatDate(_reportEvaluation.EvaluationProperties.EvaluationInfo.DateModified), FontCoverRegular)));

      // Last modified by
      slide.Append(new RectangularShape(new Rectangle(centerPosition, 490, textboxWidth - 27, 14)).WithContent(new PresentationParagraph(TextAlign.Right)
        .Append("MODIFIED BY: ", FontCoverRegular)
        .Append(_reportEvaluation.EvaluationProperties.EvaluationInfo.ModifiedBy.ToUpper(), FontCoverBold)));
    }

    #endregion Cover

    #region Properties

    /// <summary>
    /// Appears only for published procedures: a shaded panel from y 112 to 282, with one name/value
    /// line per property starting at y 126 and spaced PropertyRowHeight apart.
    /// </summary>
    private void AddPublishedProcedureSlide() {
      if (!_model.IsPublishedProcedure) {
        return;
      }

      IPresentationSlide slide = AddTitledSlide("REGULATED PROCEDURE");
      slide.Append(ShadowRect(new Rectangle(Margin, 112, _doc.SlideExtent.Width - 48, 170), UpperPropertyAreaColor));

      // Each name is uppercased and given ': ' to form the bold label; values are shown as given.
      IEnumerable<PresentationParagraph> paragraphs = _model.PublishedProcedurePropertiesToShow().Select(p => PropertyParagraph(p.Name.ToUpper() + ": ", p.Value));
      ParagraphList(slide, PropertyMargin, PropertyMargin + 90, _doc.SlideExtent.Width - 72, PropertyRowHeight, paragraphs);
    }

    /// <summary>
    /// Two shaded panels: the upper one holds the evaluation properties centered vertically, and
    /// the lower one holds a numbered grid of run names.
    /// </summary>
    private void AddEvaluationProperties() {
      if (!_settings.IncludeEvaluationProperties) {
        return;
      }

      IPresentationSlide slide = AddTitledSlide("EVALUATION PROPERTIES");

      // Upper block
      int areaWidth = _doc.SlideExtent.Width - Margin * 2;
      // The upper panel spans y 92 to 275.
      Rectangle upperRect = new Rectangle(Margin, Margin + 68, areaWidth, 183);
      slide.Append(ShadowRect(upperRect, UpperPropertyAreaColor));

      List<PresentationParagraph> paragraphs = _model.EvaluationPropertiesToShow().Select(p => PropertyParagraph(p.Name.ToUpper() + ": ", p.Value)).ToList();
      // Centers the stack of lines. With 5 properties, 183 - 5 * 20 = 83, half of that is 41, so
      // lines start at 92 + 41 = 133. With 10 or more properties the offset is negative and the
      // stack starts above the panel.
      int upperBlockStart = upperRect.Y + (upperRect.Height - paragraphs.Count() * PropertyRowHeight) / 2;
      ParagraphList(slide, PropertyMargin, upperBlockStart, _doc.SlideExtent.Width - 72, PropertyRowHeight, paragraphs);

      // Lower block
      List<string> runNames = _reportEvaluation.EvaluationProperties.EvaluationRunInfos.Select(r => r.Name).ToList();
      // The lower panel spans y 289 to 511; its heading is at y 290 and the name rows start at y
      // 310.
      Rectangle lowerRect = new Rectangle(Margin, 289, areaWidth, 222);
      slide.Append(ShadowRect(lowerRect, LowerPropertyAreaColor));
      // The heading passes an empty value, so only the bold label appears; TextBoxAlign.Top pins
      // it to the top of its box.
      slide.Append(new RectangularShape(new Rectangle(PropertyMargin, 290, 648, PropertyRowHeight))
        .WithContent(PropertyParagraph("RUN NAMES: ", ""), TextBoxAlign.Top));

      // Horizontal space kept free on each side of the name grid inside the lower panel.
      int padding = 18;
      const int columnCount = 3;
      const int rowCount = 8;
      // Uses at most columnCount columns of rowCount names. For 10 names, ceil(10 / 8) = 2, so two
      // columns are used and each gets half of the inner width.
      int columnsNeeded = (int)Math.Min(Math.Ceiling((double)runNames.Count / rowCount), columnCount); // Use fewer columns if fewer names
      // Column width is the panel width less 18 padding on each side, split evenly over the
      // columns in use, with integer division.
      int pageWidth = (lowerRect.Width - padding * 2) / columnsNeeded;
      int namesShown = 0;
      // Fills column by column: names 1-8 go down the first column, 9-16 the second, 17-24 the
      // third. Both loops stop once every name is placed, and names past the 24th get no box.
      for (int col = 0; col < columnsNeeded && namesShown < runNames.Count; col++) {
        for (int row = 0; row < rowCount && namesShown < runNames.Count; row++, namesShown++) {
          // The visible number is namesShown + 1, so numbering starts at 1 and continues across
          // columns.
          slide.Append(new RectangularShape(new Rectangle(lowerRect.X + padding + col * pageWidth, 310 + row * PropertyRowHeight, pageWidth, PropertyRowHeight))
              .WithContent(new PresentationParagraph().Append((namesShown + 1) + ". " + runNames[namesShown], FontProperty)));
        }
      }
    }

    /// <summary>
    /// Adds each detailed run's slide group in list order, and only when run properties are
    /// enabled.
    /// </summary>
    private void AddRunSlides() {
      if (_settings.IncludeRunProperties) {
        for (int runIndex = 0; runIndex < _reportEvaluation.EvaluationProperties.DetailedRunInfos.Count; runIndex++) {
          AddRunSlide(runIndex);
        }
      }
    }

    /// <summary>
    /// For each run: a properties slide, then immobilization slides chosen by instrument type, then
    /// the method summary if the run has one. An unrecognized instrument type throws, which aborts
    /// Build and leaves the remaining slides unadded.
    /// </summary>
    private void AddRunSlide(int runIndex) {
      AddRunProperties(runIndex);
      // Matches exact, case-sensitive strings. The first two values produce one slide per flow
      // cell; the other three produce a single slide with flow cells as columns.
      switch (_reportEvaluation.EvaluationProperties.DetailedRunInfos[runIndex].InstrumentType) {
        case "Solrato 8K":
        case "Solrato 8K+":
          AddSolrato8KImmobilizationSlides(runIndex);
          break;
        case "Solrato T100":
        case "Solrato T200":
        case "Solrato S200":
          AddSolrato200ImmobilizationSlide(runIndex);
          break;
        default:
          throw new Exception("Unknown instrument type: " + _reportEvaluation.EvaluationProperties.DetailedRunInfos[runIndex].InstrumentType);
      }

      AddMethodSlide(runIndex);
    }

    /// <summary>
    /// Same two-panel layout as the evaluation properties slide. The upper panel (y 112..325) holds
    /// the run properties centered vertically; the lower panel (y 339..480) holds the chip
    /// information.
    /// </summary>
    private void AddRunProperties(int runIndex) {
      IPresentationSlide slide = AddTitledSlide("RUN " + (runIndex + 1));

      // Upper block
      int areaWidth = _doc.SlideExtent.Width - Margin * 2;
      Rectangle upperRect = new Rectangle(Margin, 112, areaWidth, 213);
      slide.Append(ShadowRect(upperRect, UpperPropertyAreaColor));
      List<PresentationParagraph> paragraphs = _model.RunPropertiesToShow(runIndex).Select(p => PropertyParagraph(p.Name.ToUpper() + ": ", p.Value)).ToList();
      // Centered as on the evaluation slide: 6 properties give (213 - 120) / 2 = 46, so the first
      // line is at y 158.
      int upperBlockStart = upperRect.Y + (upperRect.Height - paragraphs.Count() * PropertyRowHeight) / 2;
      ParagraphList(slide, PropertyMargin, upperBlockStart, _doc.SlideExtent.Width - 72, PropertyRowHeight, paragraphs);

      // Lower block
      slide.Append(ShadowRect(new Rectangle(Margin, 339, areaWidth, 141), LowerPropertyAreaColor));

      slide.Append(new RectangularShape(new Rectangle(PropertyMargin, 356, 648, PropertyRowHeight))
        .WithContent(PropertyParagraph("CHIP INFORMATION", ""), TextBoxAlign.Top));

      // Chip lines start 30 below the heading at y 356 and are not centered. Unlike the upper
      // block, names keep their case and each line is a single run of regular property text.
      int lowerBlockStart = 386;
      ParagraphList(slide, PropertyMargin, lowerBlockStart, _doc.SlideExtent.Width - 72, PropertyRowHeight, _model.ChipPropertiesToShow(runIndex).Select(p => new PresentationParagraph().Append(p.Name + ": " + p.Value, FontProperty)));
    }

    #endregion Properties

    /// <summary>
    /// Emits one slide per flow cell. Each holds a table whose first column has the row labels and
    /// whose other columns are that flow cell's channels, in list order.
    /// </summary>
    private void AddSolrato8KImmobilizationSlides(int runIndex) {
      foreach (ReportChipFlowCell flowCell in _reportEvaluation.EvaluationProperties.DetailedRunInfos[runIndex].ChipFlowCells) {
        IPresentationSlide slide = AddTitledSlide("RUN " + (runIndex + 1) + " - IMMOBILIZATION RESULTS");
        slide.Append(new RectangularShape(new Rectangle(PropertyMargin, 90, 200, 30))
          .WithContent(new PresentationParagraph().Append(flowCell.FlowCellName, FontSubTitle), TextBoxAlign.Top));

        int rowHeaderWidth = 100;
        List<ITableShapeColumn<Immobilization8KTableRow>> columns = new List<ITableShapeColumn<Immobilization8KTableRow>> { new CommonTableColumn<Immobilization8KTableRow>("", rowHeaderWidth, r => r.RowHeader, TextAlign.Center, TextAlign.Center, true) };
        // The width left after the 100-wide label column and both margins is shared equally, and
        // integer division drops the remainder. On a 720-wide slide, 572 split over 4 channels
        // gives 143 each.
        int channelWidth = (_doc.SlideExtent.Width - rowHeaderWidth - Margin * 2) / flowCell.FlowCellChannels.Count;
        foreach (ReportChipFlowCellChannel channel in flowCell.FlowCellChannels) {
          // foreach gives each pass a fresh channel variable, so each column's lambda asks the
          // rows for its own channel number.
          columns.Add(new CommonTableColumn<Immobilization8KTableRow>("Channel " + channel.ChannelNumber, channelWidth, r => r.ChannelContent(channel.ChannelNumber), TextAlign.Center, TextAlign.Center, false));
        }

        // Each row finds its channel by searching FlowCellChannels for the first matching channel
        // number, so duplicate channel numbers would all show the first match's data.
        List<Immobilization8KTableRow> rows = new List<Immobilization8KTableRow> {
          new Immobilization8KTableRow("Sensorgram type", channel => flowCell.FlowCellChannels.First(c => c.ChannelNumber == channel).SensorgramType),
          new Immobilization8KTableRow("Ligand", channel => flowCell.FlowCellChannels.First(c => c.ChannelNumber == channel).Ligand),
          new Immobilization8KTableRow("MW (Da)", channel => ValueFormatter.Format(flowCell.FlowCellChannels.First(c => c.ChannelNumber == channel).LigandMolecularWeight, ValueFormatType.NoRounding)),
          new Immobilization8KTableRow("Level (RU)", channel => ValueFormatter.Format(flowCell.FlowCellChannels.First(c => c.ChannelNumber == channel).LigandLevel, ValueFormatType.NoRounding)),
          new Immobilization8KTableRow("Run name", channel => flowCell.FlowCellChannels.First(c => c.ChannelNumber == channel).ImmobilizationRunName),
          new Immobilization8KTableRow(flowCell.FlowCellChannelsTimestampHeaderText, channel => FormatDate(flowCell.FlowCellChannels.First(c => c.ChannelNumber == channel).Timestamp))
        };
        // Table origin is at the left margin and the standard content top.
        slide.Append(new TableShape<Immobilization8KTableRow>(Margin, TopMargin, columns, rows, 30, 30));
      }
    }

    /// <summary>
    /// Single slide for the second instrument group: one column per flow cell, each filled from
    /// that flow cell's first channel only.
    /// </summary>
    private void AddSolrato200ImmobilizationSlide(int runIndex) {
      IPresentationSlide slide = AddTitledSlide("RUN " + (runIndex + 1) + " - IMMOBILIZATION RESULTS");

      List<ReportChipFlowCell> flowCells = _reportEvaluation.EvaluationProperties.DetailedRunInfos[runIndex].ChipFlowCells;

      int rowHeaderWidth = 150;
      List<ITableShapeColumn<ImmobilizationS200TableRow>> columns = new List<ITableShapeColumn<ImmobilizationS200TableRow>> { new CommonTableColumn<ImmobilizationS200TableRow>("", rowHeaderWidth, r => r.RowHeader, TextAlign.Center, TextAlign.Center, true) };
      // Same equal split as the per-channel table, but after a 150-wide label column.
      int flowCellWidth = (_doc.SlideExtent.Width - rowHeaderWidth - Margin * 2) / flowCells.Count;
      foreach (ReportChipFlowCell flowCell in flowCells) {
        // Each column finds its flow cell's position with IndexOf and passes that index to the row
        // functions. If the same flow cell object appeared twice, both columns would resolve to
        // the first occurrence.
        columns.Add(new CommonTableColumn<ImmobilizationS200TableRow>(flowCell.FlowCellName, flowCellWidth, r => r.ChannelContent(flowCells.IndexOf(flowCell)), TextAlign.Center, TextAlign.Center, false));
      }

      // Row values index flowCells directly and read FlowCellChannels[0]. The timestamp row's
      // label comes from the first flow cell only, so one label is shown for all columns.
      List<ImmobilizationS200TableRow> rows = new List<ImmobilizationS200TableRow> {
        new ImmobilizationS200TableRow("Sensorgram type", index => flowCells[index].FlowCellChannels[0].SensorgramType),
        new ImmobilizationS200TableRow("Ligand", index => flowCells[index].FlowCellChannels[0].Ligand),
        new ImmobilizationS200TableRow("MW (Da)", index => ValueFormatter.Format(flowCells[index].FlowCellChannels[0].LigandMolecularWeight, ValueFormatType.NoRounding)),
        new ImmobilizationS200TableRow("Level (RU)", index => ValueFormatter.Format(flowCells[index].FlowCellChannels[0].LigandLevel, ValueFormatType.NoRounding)),
        new ImmobilizationS200TableRow("Run name", index => flowCells[index].FlowCellChannels[0].ImmobilizationRunName),
        new ImmobilizationS200TableRow(flowCells[0].FlowCellChannelsTimestampHeaderText, index => FormatDate(flowCells[index].FlowCellChannels[0].Timestamp))
      };

      slide.Append(new TableShape<ImmobilizationS200TableRow>(Margin, TopMargin, columns, rows, 30, 30));
    }

    /// <summary>
    /// Skipped when the run has no method summary. Otherwise draws one panel from y 112 down to
    /// Margin above the slide bottom, then lists each assay step and its commands by moving yPos
    /// downward; all of it goes on this single slide.
    /// </summary>
    private void AddMethodSlide(int runIndex) {
      ReportDetailedRunInfo info = _reportEvaluation.EvaluationProperties.DetailedRunInfos[runIndex];
      if (info.RunMethodSummary == null) {
        return;
      }

      IPresentationSlide slide = AddTitledSlide("RUN " + (runIndex + 1) + " - METHOD SUMMARY");
      slide.Append(ShadowRect(new Rectangle(Margin, 112, _doc.SlideExtent.Width - Margin * 2, _doc.SlideExtent.Height - 112 - Margin), UpperPropertyAreaColor));
      // yPos starts 5 below TopMargin. With the 10-point header and content fonts, a step header
      // adds 15, each command adds 10 for its name and 15 for its values, and 5 more follows each
      // step. One step with two commands uses 15 + 2 * 25 + 5 = 70.
      int yPos = TopMargin + 5;
      foreach (AssayStepSummary a in info.RunMethodSummary.AssayStepSummaries) {
        // The step line shows the cycle count, a space, then the step name, placed 2 left of
        // PropertyMargin; command lines are placed 8 right of it.
        slide.Append(new RectangularShape(new Rectangle(PropertyMargin - 2, yPos, _doc.SlideExtent.Width - Margin * 2 - PropertyRowHeight, PropertyRowHeight - 5)).WithContent(new PresentationParagraph().Append(a.NumberOfCycles + " " + a.Name, FontHeader)));
        yPos += FontHeader.FontSize + 5;

        foreach (CommandSummary c in a.Commands) {
          slide.Append(new RectangularShape(new Rectangle(PropertyMargin + 8, yPos, _doc.SlideExtent.Width - Margin * 2 - PropertyRowHeight, PropertyRowHeight - 5)).WithContent(new PresentationParagraph().Append(c.CommandName, FontHeader)));
          yPos += FontHeader.FontSize;

          // All of a command's values are joined with commas onto one line in the regular content
          // font.
          slide.Append(new RectangularShape(new Rectangle(PropertyMargin + 8, yPos, _doc.SlideExtent.Width - Margin * 2 - PropertyRowHeight, PropertyRowHeight - 5)).WithContent(new PresentationParagraph().Append(string.Join(", ", c.Values), FontContent)));
          yPos += FontContent.FontSize + 5;
        }

        yPos += 5;
      }
    }

    /// <summary>
    /// Needs both a published procedure and the evaluation-properties setting. Puts one row per
    /// evaluation version, taken straight from the audit trail list, onto a single slide; this
    /// table is not split across slides the way the item tables are.
    /// </summary>
    private void AddAuditTrailSlide() {
      if (!_model.IsPublishedProcedure || !_settings.IncludeEvaluationProperties) {
        return;
      }

      IPresentationSlide slide = AddTitledSlide("AUDIT TRAIL");
      // Column widths total 675. Change joins all of that version's entry actions with commas, and
      // Name combines the full name and identity name through ExportFormatting.
      List<ITableShapeColumn<ReportAuditTrailEvaluationVersion>> columns = new List<ITableShapeColumn<ReportAuditTrailEvaluationVersion>> {
        new CommonTableColumn<ReportAuditTrailEvaluationVersion>("Version", 45, r => r.EvaluationVersionNumber.ToString(), TextAlign.Left, TextAlign.Left, false),
        new CommonTableColumn<ReportAuditTrailEvaluationVersion>("Date", 90, r => FormatDate(r.ModifiedDate), TextAlign.Left, TextAlign.Left, false),
        new CommonTableColumn<ReportAuditTrailEvaluationVersion>("Name", 100, r => ExportFormatting.FormatNameAndId(r.ModifiedByFullName, r.ModifiedByIdentityName), TextAlign.Left, TextAlign.Left, false),
        new CommonTableColumn<ReportAuditTrailEvaluationVersion>("Change", 220, r => string.Join(", ", r.AuditTrailEntries.Select(e => e.Action)), TextAlign.Left, TextAlign.Left, false),
        new CommonTableColumn<ReportAuditTrailEvaluationVersion>("Comment", 220, r => r.Description.ToString(), TextAlign.Left, TextAlign.Left, false)
      };

      List<ReportAuditTrailEvaluationVersion> rows = _reportEvaluation.AuditTrail.AuditTrailEvaluationVersions;
      slide.Append(new TableShape<ReportAuditTrailEvaluationVersion>(Margin, TopMargin, columns, rows, 35, 28));
    }

    /// <summary>
    /// Added only when the settings comment is non-empty; Build passes that same comment as the
    /// note text.
    /// </summary>
    private void AddNoteSlide(string note) {
      if (string.IsNullOrEmpty(_settings.Comment)) {
        return;
      }

      IPresentationSlide slide = AddTitledSlide("NOTES");

      // Slightly bigger shaded area
      slide.Append(new RectangularShape(new Rectangle(Margin, TopMargin, _doc.SlideExtent.Width - 48, _doc.SlideExtent.Height - TopMargin - 55)).WithFillColor(UpperPropertyAreaColor));

      // The text box is inset by PropertyMargin on both sides, starts at y 126 and is 182 shorter
      // than the slide, all inside the shaded panel drawn from TopMargin.
      slide.Append(new RectangularShape(new Rectangle(PropertyMargin, PropertyMargin + 90, _doc.SlideExtent.Width - PropertyMargin * 2, _doc.SlideExtent.Height - PropertyMargin * 2 - 90 - 20)).WithContent(new PresentationParagraph().Append(note, FontNote)));
    }

    #region Results

    /// <summary>
    /// Settings items are matched to evaluation items by position, so _settings.Items must be at
    /// least as long as EvaluationItems and in the same order. Items with nothing selected get no
    /// slides, not even a separator.
    /// </summary>
    private void AddEvaluationItems() {
      for (int i = 0; i < _reportEvaluation.EvaluationItems.Count; i++) {
        ReportEvaluationItemBase item = _reportEvaluation.EvaluationItems[i];
        ReportToolSettingItem itemSettings = _settings.Items[i];
        if (!itemSettings.IsNoneSelected()) {
          AddSeparatorSlide(item.Name.ToUpper());
          AddThumbnailSlides(item, itemSettings);
          AddChartSlides(item, itemSettings);
          AddImageSlides(item, itemSettings);
          AddTableSlides(item, itemSettings);
        }
      }
    }

    /// <summary>
    /// A whole slide filled with LowerPropertyAreaColor, with a shadowed band at y 231..308 that
    /// starts at x 0; the item name is drawn Margin in from the band's left edge and centered
    /// vertically in it.
    /// </summary>
    private void AddSeparatorSlide(string text) {
      IPresentationSlide slide = _doc.AddSlide(LowerPropertyAreaColor);
      slide.Append(new RectangularShape(new Rectangle(0, 231, 567, 77)).WithFillColor(UpperPropertyAreaColor).WithDropShadow(new ShadowEffect(50800, 38100, 5400000)));
      slide.Append(new RectangularShape(new Rectangle(Margin, 231, 567, 77)).WithContent(new PresentationParagraph().Append(text, FontSeparator), TextBoxAlign.Center));
    }

    /// <summary>
    /// Lays the selected groups out in a grid of width columns by height rows per slide, filling
    /// row by row and opening a new titled slide when a page is full. Each cell shows a rendered
    /// bitmap when a chart in the group is too large; otherwise it shows native charts with
    /// captions, an acceptance flag and a result-status icon.
    /// </summary>
    private void AddThumbnailSlides(ReportEvaluationItemBase item, ReportToolSettingItem itemSettings) {
      List<ReportToolGroupSettings> groups = itemSettings.Groups.Where(s => s.ThumbnailSettings.Selected).ToList();
      int count = groups.Count;
      if (count <= 0) {
        return;
      }

      // Concentration-model items stack all charts of a group in one cell with a shared caption
      // underneath, and always use one row per page.
      bool concentration = "ConcentrationModel".Equals(item.EvaluationItemType);
      int width = itemSettings.ColumnCount;
      bool detailed = concentration || itemSettings.IsDetailedThumbnailItem;
      // Detailed layouts use one row per page; otherwise ThumbnailRowCount picks the row count
      // from the column count.
      int height = detailed ? 1 : ThumbnailRowCount(width);
      // Pages needed: 7 groups with 4 columns and 2 rows give ceil(7 / 8) = 1 slide.
      int pages = (int)Math.Ceiling((double)count / (width * height));
      // Grids with more than 4 columns use a 5 gap between cells instead of 15.
      int gap = width > 4 ? 5 : 15;
      // Cell width is the slide width less both margins and the gaps, divided by the column count
      // and rounded. On a 720-wide slide with 4 columns, (720 - 48 - 45) / 4 = 156.75, which
      // rounds to 157.
      int maxThumbnailWidth = (int)Math.Round((double)(_doc.SlideExtent.Width - 48 - ((width - 1) * gap)) / width);
      // Cell height is the space below TopMargin, less the bottom margin and the gaps between
      // rows, divided by the row count.
      int maxThumbnailHeight = (int)Math.Round((double)(_doc.SlideExtent.Height - TopMargin - Margin - ((height - 1) * gap)) / height);
      // Normal cells are square at the smaller of the two limits. Concentration cells take the
      // full width, and detailed cells take the full height.
      int squareEdge = Math.Min(maxThumbnailWidth, maxThumbnailHeight);
      int thumbnailWidth = concentration ? maxThumbnailWidth : squareEdge;
      int thumbnailHeight = detailed ? maxThumbnailHeight : squareEdge;
      // True only for kinetics/affinity items flagged as affinity thumbnails; it reaches
      // point-shape resolution for scatter charts.
      bool detectAffinityItem = (item as ReportEvaluationItemKineticsAffinity)?.IsAffinityThumbnailType ?? false;

      // index walks through the groups across all pages and is not reset for each page.
      int index = 0;
      for (int page = 0; page < pages; page++) {
        IPresentationSlide slide = AddTitledItemSlide("THUMBNAILS", item.Name);

        for (int row = 0; row < height; row++) {
          for (int column = 0; column < width; column++) {
            // A cell's origin is offset by whole cells plus gaps for each column and row before
            // it.
            Rectangle extent = new Rectangle(Margin + column * (thumbnailWidth + gap), TopMargin + row * (thumbnailHeight + gap), thumbnailWidth, thumbnailHeight);

            // temporary workaround for the 250 series PowerPoint limit
            if (groups[index].Group.Charts.Any(Is250SeriesExceeded)) {
              // The model renders the whole group at 1.5 times the cell size. The group is
              // addressed by its position in the full Groups list, not in the filtered list, and
              // the stream is disposed once the shape is appended.
              using (Stream image = _model.ThumbnailImage(thumbnailWidth * 15 / 10, thumbnailHeight * 15 / 10, item.Name, itemSettings.Groups.IndexOf(groups[index]))) {
                ImageReference id = slide.CreateImageReference(image);
                slide.Append(new ImageShape(extent, id));
              }
            } else {
              List<ReportChart> charts = groups[index].Group.Charts;
              if (concentration) {
                TextDescription description = FontHeader;
                int fontHeight = description.FontSize;
                // Each chart gets an equal share of the cell above a caption strip one font size
                // tall. A 192-high cell with 2 charts gives (192 - 10) / 2 = 91 each, and the
                // caption starts at top + 182.
                int currentHeight = (extent.Height - fontHeight) / charts.Count;
                for (int chartIndex = 0; chartIndex < charts.Count; chartIndex++) {
                  Rectangle chartExtent = new Rectangle(extent.Left, extent.Top + currentHeight * chartIndex, extent.Width, currentHeight);
                  slide.Append(CreateNativeThumbnail(chartExtent, charts[chartIndex], detectAffinityItem, charts[chartIndex].ChartCaption));
                }

                string caption = groups[index].Group.MultiThumbnailCaption;
                int yPosition = extent.Top + extent.Height - fontHeight;
                slide.Append(new RectangularShape(new Rectangle(extent.Left, yPosition, extent.Width, fontHeight)).WithContent(new PresentationParagraph(TextAlign.Center).Append(caption, description)));
              } else {
                // Outside concentration mode, only the group's first chart is drawn.
                ReportChart chart = charts[0];
                ReportThumbnailCaptionDetailed caption = chart.ThumbnailCaptionDetailed;

                int detailsY = 0;

                // With a detailed caption, the chart takes the top half of the cell minus 20, and
                // a block of name/value lines starts 30 above the cell's middle.
                if (caption != null) {
                  Rectangle chartExtent = new Rectangle(extent.Left, extent.Top, extent.Width, extent.Height / 2 - PropertyRowHeight);
                  slide.Append(CreateNativeThumbnail(chartExtent, chart, detectAffinityItem));

                  detailsY = extent.Top + extent.Height / 2 - 30;

                  // Run ID takes more vertical space than the other details. 
                  // Apply empty lines for the Run text to make other details position match with  value names listed on tooltip text.
                  int x = extent.Left;
                  int w = extent.Width;
                  int lineHeight = FontDetail.FontSize;

                  // The Run entry gets a box six lines tall, and detailsY then moves down six
                  // lines so Ligand starts below it.
                  AddDetailText(slide, x, detailsY, w, lineHeight * 6, "Run", caption.Run);

                  detailsY += FontDetail.FontSize * 6;
                  AddDetailText(slide, x, detailsY, w, lineHeight, "Ligand", caption.Ligand);
                  detailsY += FontDetail.FontSize;
                  AddDetailText(slide, x, detailsY, w, lineHeight, "Analyte", caption.Sample);
                  detailsY += FontDetail.FontSize;
                  AddDetailText(slide, x, detailsY, w, lineHeight, "Sensorgram", caption.Curve);
                  detailsY += FontDetail.FontSize;
                  AddDetailText(slide, x, detailsY, w, lineHeight, "Temperature", caption.Temperature);
                  // Each parameter moves down one line before drawing, because the Temperature
                  // line did not move detailsY after itself.
                  foreach (ThumbnailCaptionParameter parameter in caption.Parameters1) {
                    detailsY += FontDetail.FontSize;
                    AddDetailText(slide, x, detailsY, w, lineHeight, parameter.Name, parameter.Value);
                  }

                  foreach (ThumbnailCaptionParameter parameter in caption.Parameters2) {
                    detailsY += FontDetail.FontSize;
                    AddDetailText(slide, x, detailsY, w, lineHeight, parameter.Name, parameter.Value);
                  }

                  // Leave an empty line between parameters and status flags
                  detailsY += FontDetail.FontSize;
                }
                else {
                  // Without a detailed caption, the chart fills the cell and shows the chart
                  // caption as its x-axis title, and the flags line starts at the cell's bottom
                  // edge.
                  slide.Append(CreateNativeThumbnail(extent, chart, detectAffinityItem, chart.ChartCaption));
                  detailsY = extent.Y + extent.Height;
                }

                // For items that are not detailed thumbnails, the flags line moves 18 up from
                // where the caption block or the cell ended.
                if (!itemSettings.IsDetailedThumbnailItem) {
                  detailsY -= 18;
                }

                // Status flags
                int flagSize = 14;
                // Undecided groups show no flag. Otherwise a 14-square box at the cell's right
                // edge shows a green A when accepted, or a red R for any other decided state.
                if (groups[index].Group.AcceptanceState != ReportAcceptanceState.Undecided) {
                  Rectangle statusArea = new Rectangle(extent.Left + extent.Width - flagSize, detailsY, flagSize, flagSize);
                  TextDescription flagDescription = new TextDescription(FontName, 12, groups[index].Group.AcceptanceState == ReportAcceptanceState.Accepted ? System.Drawing.Color.Green : System.Drawing.Color.Red, System.Drawing.FontStyle.Bold);
                  slide.Append(new RectangularShape(statusArea).WithContent(new PresentationParagraph(TextAlign.Center).Append(groups[index].Group.AcceptanceState == ReportAcceptanceState.Accepted ? "A" : "R", flagDescription)));
                }

                // The result-status icon sits 20 in from the cell's left edge on the same line as
                // the flag, using an image the model supplies for each status value.
                if (chart.ThumbnailResultStatus != ReportResultStatusType.None) {
                  Rectangle resultStatusArea = new Rectangle(extent.Left + PropertyRowHeight, detailsY, flagSize, flagSize);
                  using (Stream image = _model.ResultStatusImage(chart.ThumbnailResultStatus)) {
                    slide.Append(new ImageShape(resultStatusArea, slide.CreateImageReference(image)));
                  }
                }
              }
            }

            // Once every selected group is placed, the method returns in the middle of the grid,
            // leaving the rest of the last slide empty.
            index++;
            if (index >= count) {
              return;
            }
          }
        }
      }
    }

    /// <summary>
    /// Puts two text boxes on one line: the bold header in the left 45% of w, and the value
    /// starting one third of the way in with 55% of w. For w = 300 the header box spans 0..135 and
    /// the value box 100..265.
    /// </summary>
    private static void AddDetailText(IPresentationSlide slide, int x, int y, int w, int h, string header, string value) {
      double headerRatio = 0.45;
      slide.Append(new RectangularShape(new Rectangle(x, y, (int)(w * headerRatio), h)).WithContent(new PresentationParagraph(TextAlign.Left).Append(header, FontDetailHeader)));
      slide.Append(new RectangularShape(new Rectangle(x + w / 3, y, (int)(w * (1 - headerRatio)), h)).WithContent(new PresentationParagraph(TextAlign.Left).Append(value, FontDetail)));
    }
  

    /// <summary>
    /// Adds one slide per chart: first every chart of each group whose chart setting is selected,
    /// then the Kd and on/off-rate curve groups of kinetics/affinity items when they exist and are
    /// selected. All three loops use the same layout: a 375-high chart area that shrinks by 100
    /// when a legend is shown, so the legend fills the freed strip, plus an optional comment box on
    /// the right.
    /// </summary>
    private void AddChartSlides(ReportEvaluationItemBase item, ReportToolSettingItem itemSettings) {
      const int marginX = Margin;
      const int marginY = TopMargin;
      int width = _doc.SlideExtent.Width - marginX * 2;
      const int height = 375;
      const int legendHeight = 100;
      Rectangle recDefault = new Rectangle(marginX, marginY, width, height);
      // Same top-left corner as the default area, with the bottom 100 left free for the legend.
      Rectangle recWithLegend = new Rectangle(Margin, TopMargin, recDefault.Width, recDefault.Height - legendHeight);
      int legendWidth = _doc.SlideExtent.Width - marginX * 2;

      foreach (ReportToolGroupSettings groupSettings in itemSettings.Groups.Where(s => s.ChartSettings.Selected)) {
        foreach (ReportChart chart in groupSettings.Group.Charts) {
          // For group charts, a legend needs a non-hidden placement and at least one entry; the Kd
          // and on/off-rate loops check the placement only.
          bool legendVisible = chart.LegendBoxPlacement != ReportLegendBoxPlacement.Hidden && chart.LegendBox.Legends.Count > 0;
          Rectangle chartExtent = legendVisible ? recWithLegend : recDefault;
          // The title is the chart caption, prefixed with the group's multi-thumbnail caption and
          // ': ' when that is set; group 'A' and chart 'Fit' give 'A: Fit'.
          string chartCaptionText = string.IsNullOrEmpty(groupSettings.Group.MultiThumbnailCaption) ?
            chart.ChartCaption : string.Join(": ", groupSettings.Group.MultiThumbnailCaption, chart.ChartCaption);
          IPresentationSlide slide = AddTitledItemSlide(chartCaptionText, item.Name);
          // The custom caption goes in a second title line at y 77, which TopMargin leaves room
          // for.
          if (chart.CustomChartCaptionVisible && !string.IsNullOrEmpty(chart.CustomChartCaption)) {
            slide.Append(SecondTitle(chart.CustomChartCaption));
          }

          // temporary workaround for the 250 series PowerPoint limit
          if (Is250SeriesExceeded(chart)) {
            // Bitmap fallback at 1.5 times the chart area, addressed by group and chart position.
            // This call passes false, false as the last two flags; the Kd loop passes false, true
            // and the on/off-rate loop passes true, false.
            using (Stream image = _model.ChartImage(chartExtent.Width * 15 / 10, chartExtent.Height * 15 / 10, item.Name, itemSettings.Groups.IndexOf(groupSettings), groupSettings.Group.Charts.IndexOf(chart), false, false)) {
              slide.Append(new ImageShape(chartExtent, slide.CreateImageReference(image)));
            }
          } else {
            slide.Append(CreateNativeChart(chartExtent, chart, (item as ReportEvaluationItemKineticsAffinity)?.IsAffinityThumbnailType ?? false));
          }

          if (legendVisible) {
            const int hairline = 2;
            // The legend strip spans the last 100 of the default chart area, from TopMargin + 275
            // to TopMargin + 375.
            Rectangle legendRect = new Rectangle(Margin, recDefault.Y + recDefault.Height - legendHeight, recDefault.Width, legendHeight);
            slide.Append(new RectangularShape(legendRect).WithContent(new PresentationParagraph(TextAlign.Center).Append("Color by :" + chart.LegendBox.Title, FontContent)));
            // Legend rows start below the centered 'Color by' title line.
            int legendBase = legendRect.Y + FontContent.FontSize + hairline;
            int colorFieldSize = 10;
            int colorFieldLegendGap = 15;
            // Column pitch is the widest measured legend text, plus a 15 gap, plus the 10-wide
            // color swatch.
            int maxLegendTextWidth = chart.LegendBox.Legends.Max(l => (int)FontLegend.MeassureWidth(l.Text)) + colorFieldLegendGap;
            // On a 720-wide slide with the widest text at 60, the pitch is 85, 672 / 85 gives 7
            // items per row, and each text box is (672 - 70) / 7 = 86 wide.
            int itemsPerRow = (_doc.SlideExtent.Width - Margin * 2) / (maxLegendTextWidth + colorFieldSize);
            int pageWidth = (_doc.SlideExtent.Width - Margin * 2 - colorFieldSize * itemsPerRow) / itemsPerRow;
            // Entries are split into rows of itemsPerRow in their original order.
            IEnumerable<List<ReportLegend>> legendRows = Split(chart.LegendBox.Legends, itemsPerRow);
            int gap = pageWidth + colorFieldSize;
            foreach (List<ReportLegend> legends in legendRows) {
              // When the whole legend fits in one row it is centered across the legend width: 3
              // entries with a 96 pitch start at 24 + (672 - 288) / 2 = 216. Otherwise every row
              // starts at Margin.
              int x = chart.LegendBox.Legends.Count < itemsPerRow ? (Margin + (legendWidth - gap * chart.LegendBox.Legends.Count) / 2) : Margin;
              // The swatch line is drawn one legend font size below the row's top, beside its
              // text.
              int y = legendBase + FontLegend.FontSize;
              foreach (ReportLegend legend in legends) {
                // ColorRgb is parsed as an HTML color string. Each entry is a short horizontal
                // line in that color followed by its text box.
                System.Drawing.Color color = ColorTranslator.FromHtml(legend.ColorRgb);
                slide.Append(new LineShape(x, y, x + colorFieldSize, y, color, hairline));
                slide.Append(new RectangularShape(new Rectangle(x + colorFieldSize, legendBase, pageWidth, 10)).WithContent(new PresentationParagraph().Append(legend.Text, FontLegend)));
                x += pageWidth + colorFieldSize;
              }

              // Rows are spaced by the legend font size plus the swatch line width.
              legendBase += FontLegend.FontSize + hairline;
            }
          }

          // The comment comes from the group's chart settings and sits in a 226-wide box ending 24
          // from the right edge. It spans the chart area's height and is drawn over the right part
          // of the chart instead of shrinking it.
          if (!string.IsNullOrEmpty(groupSettings.ChartSettings.Comment)) {
            slide.Append(new RectangularShape(new Rectangle(_doc.SlideExtent.Width - 250, chartExtent.Y, 226, chartExtent.Height)).WithContent(new PresentationParagraph().Append(groupSettings.ChartSettings.Comment, FontComment)));
          }
        }
      }

      // Kd chart
      ReportEvaluationItemKineticsAffinity kAItem = item as ReportEvaluationItemKineticsAffinity;
      // Only kinetics/affinity items can supply a Kd curve group; for any other item the cast
      // gives null and the null-conditional ends the check.
      if (itemSettings.HaveKdChart && kAItem?.KdCurveGroup != null && itemSettings.KdChart.Selected) {
        ReportCurveGroup curveGroup = kAItem.KdCurveGroup;
        // The comment for these slides comes from the Kd chart setting rather than from a group.
        SelectableChartModel chartModel = itemSettings.KdChart;
        foreach (ReportChart chart in curveGroup.Charts) {
          bool legendVisible = chart.LegendBoxPlacement != ReportLegendBoxPlacement.Hidden;
          Rectangle chartExtent = legendVisible ? recWithLegend : recDefault;
          string chartCaptionText = string.IsNullOrEmpty(curveGroup.MultiThumbnailCaption) ?
            chart.ChartCaption : string.Join(": ", curveGroup.MultiThumbnailCaption, chart.ChartCaption);
          IPresentationSlide slide = AddTitledItemSlide(chartCaptionText, item.Name);

          if (chart.CustomChartCaptionVisible && !string.IsNullOrEmpty(chart.CustomChartCaption)) {
            slide.Append(SecondTitle(chart.CustomChartCaption));
          }

          // temporary workaround for the 250 series PowerPoint limit
          if (Is250SeriesExceeded(chart)) {
            // Always passes 0 as the group index and false, true as the last two flags, which sets
            // this call apart from the other two ChartImage call sites.
            using (Stream image = _model.ChartImage(chartExtent.Width * 15 / 10, chartExtent.Height * 15 / 10, item.Name, 0, curveGroup.Charts.IndexOf(chart), false, true)) {
              slide.Append(new ImageShape(chartExtent, slide.CreateImageReference(image)));
            }
          } else {
            // Native Kd and on/off-rate charts never use affinity point shapes.
            slide.Append(CreateNativeChart(chartExtent, chart, false));
          }

          if (legendVisible) {
            const int hairline = 2;
            Rectangle legendRect = new Rectangle(Margin, recDefault.Y + recDefault.Height - legendHeight, recDefault.Width, legendHeight);
            slide.Append(new RectangularShape(legendRect).WithContent(new PresentationParagraph(TextAlign.Center).Append("Color by :" + chart.LegendBox.Title, FontContent)));
            int legendBase = legendRect.Y + FontContent.FontSize + hairline;
            int colorFieldSize = 10;
            int colorFieldLegendGap = 15;
            int maxLegendTextWidth = chart.LegendBox.Legends.Max(l => (int)FontLegend.MeassureWidth(l.Text)) + colorFieldLegendGap;
            // Here 48 is the same value as Margin * 2 used in the group chart loop.
            int itemsPerRow = (_doc.SlideExtent.Width - 48) / (maxLegendTextWidth + colorFieldSize);
            int pageWidth = (_doc.SlideExtent.Width - 48 - colorFieldSize * itemsPerRow) / itemsPerRow;
            IEnumerable<List<ReportLegend>> legendRows = Split(chart.LegendBox.Legends, itemsPerRow);
            int gap = pageWidth + colorFieldSize;
            foreach (List<ReportLegend> legends in legendRows) {
              int x = chart.LegendBox.Legends.Count < itemsPerRow ? (Margin + (legendWidth - gap * chart.LegendBox.Legends.Count) / 2) : Margin;
              int y = legendBase + FontLegend.FontSize;
              foreach (ReportLegend legend in legends) {
                System.Drawing.Color color = ColorTranslator.FromHtml(legend.ColorRgb);
                slide.Append(new LineShape(x, y, x + colorFieldSize, y, color, hairline));
                slide.Append(new RectangularShape(new Rectangle(x + colorFieldSize, legendBase, pageWidth, 10)).WithContent(new PresentationParagraph().Append(legend.Text, FontLegend)));
                x += pageWidth + colorFieldSize;
              }

              legendBase += FontLegend.FontSize + hairline;
            }
          }

          if (!string.IsNullOrEmpty(chartModel.Comment)) {
            slide.Append(new RectangularShape(new Rectangle(_doc.SlideExtent.Width - 250, chartExtent.Y, 226, chartExtent.Height)).WithContent(new PresentationParagraph().Append(chartModel.Comment, FontComment)));
          }
        }
      }

      // On/off rate chart
      if (itemSettings.HaveOnOffRateChart && kAItem?.OnOffRateCurveGroup != null && itemSettings.OnOffRateChart.Selected) {
        // Same layout as the Kd loop; only the curve group, the comment source and the ChartImage
        // flags differ.
        ReportCurveGroup curveGroup = kAItem.OnOffRateCurveGroup;
        SelectableChartModel chartModel = itemSettings.OnOffRateChart;
        foreach (ReportChart chart in curveGroup.Charts) {
          bool legendVisible = chart.LegendBoxPlacement != ReportLegendBoxPlacement.Hidden;
          Rectangle chartExtent = legendVisible ? recWithLegend : recDefault;
          string chartCaptionText = string.IsNullOrEmpty(curveGroup.MultiThumbnailCaption) ?
            chart.ChartCaption : string.Join(": ", curveGroup.MultiThumbnailCaption, chart.ChartCaption);
          IPresentationSlide slide = AddTitledItemSlide(chartCaptionText, item.Name);

          if (chart.CustomChartCaptionVisible && !string.IsNullOrEmpty(chart.CustomChartCaption)) {
            slide.Append(SecondTitle(chart.CustomChartCaption));
          }

          // temporary workaround for the 250 series PowerPoint limit
          if (Is250SeriesExceeded(chart)) {
            // The last two flags are true, false for on/off-rate charts.
            using (Stream image = _model.ChartImage(chartExtent.Width * 15 / 10, chartExtent.Height * 15 / 10, item.Name, 0, curveGroup.Charts.IndexOf(chart), true, false)) {
              slide.Append(new ImageShape(chartExtent, slide.CreateImageReference(image)));
            }
          } else {
            slide.Append(CreateNativeChart(chartExtent, chart, false));
          }

          if (legendVisible) {
            const int hairline = 2;
            Rectangle legendRect = new Rectangle(Margin, recDefault.Y + recDefault.Height - legendHeight, recDefault.Width, legendHeight);
            slide.Append(new RectangularShape(legendRect).WithContent(new PresentationParagraph(TextAlign.Center).Append("Color by :" + chart.LegendBox.Title, FontContent)));
            int legendBase = legendRect.Y + FontContent.FontSize + hairline;
            int colorFieldSize = 10;
            int colorFieldLegendGap = 15;
            int maxLegendTextWidth = chart.LegendBox.Legends.Max(l => (int)FontLegend.MeassureWidth(l.Text)) + colorFieldLegendGap;
            int itemsPerRow = (_doc.SlideExtent.Width - 48) / (maxLegendTextWidth + colorFieldSize);
            int pageWidth = (_doc.SlideExtent.Width - 48 - colorFieldSize * itemsPerRow) / itemsPerRow;
            IEnumerable<List<ReportLegend>> legendRows = Split(chart.LegendBox.Legends, itemsPerRow);
            int gap = pageWidth + colorFieldSize;
            foreach (List<ReportLegend> legends in legendRows) {
              int x = chart.LegendBox.Legends.Count < itemsPerRow ? (Margin + (legendWidth - gap * chart.LegendBox.Legends.Count) / 2) : Margin;
              int y = legendBase + FontLegend.FontSize;
              foreach (ReportLegend legend in legends) {
                System.Drawing.Color color = ColorTranslator.FromHtml(legend.ColorRgb);
                slide.Append(new LineShape(x, y, x + colorFieldSize, y, color, hairline));
                slide.Append(new RectangularShape(new Rectangle(x + colorFieldSize, legendBase, pageWidth, 10)).WithContent(new PresentationParagraph().Append(legend.Text, FontLegend)));
                x += pageWidth + colorFieldSize;
              }

              legendBase += FontLegend.FontSize + hairline;
            }
          }

          if (!string.IsNullOrEmpty(chartModel.Comment)) {
            slide.Append(new RectangularShape(new Rectangle(_doc.SlideExtent.Width - 250, chartExtent.Y, 226, chartExtent.Height)).WithContent(new PresentationParagraph().Append(chartModel.Comment, FontComment)));
          }
        }
      }
    }

    /// <summary>
    /// Delegates to LargePresentationChecker. When it returns true, callers place a rendered bitmap
    /// instead of a native chart.
    /// </summary>
    private static bool Is250SeriesExceeded(ReportChart chart) {
      return LargePresentationChecker.Is250SeriesExceeded(chart);
    }

    /// <summary>
    /// Thumbnail variant: leaves out injection markers, report points and scatter data labels, and
    /// shows the caption as the x-axis title.
    /// </summary>
    private ChartShape CreateNativeThumbnail(Rectangle extent, ReportChart chart, bool isAffinityItem, string thumbnailCaption = "") {
      return CreateNativeChartSpecific(extent, chart, true, isAffinityItem, thumbnailCaption);
    }


    /// <summary>
    /// Full-size variant; axis titles are built from each axis's label and unit.
    /// </summary>
    private ChartShape CreateNativeChart(Rectangle extent, ReportChart chart, bool isAffinityItem) {
      return CreateNativeChartSpecific(extent, chart, false, isAffinityItem, "");
    }

    /// <summary>
    /// Converts a ReportChart into a ChartShape. Line charts turn each curve into a series, with
    /// optional injection markers, an epitope-binning line and report-point segments; scatter
    /// charts turn each curve into one marker from its first X/Y value. Marker images are collected
    /// in a ChartImageList, so the shape gets one image per distinct shape and color, and the
    /// points refer to them by index.
    /// </summary>
    private ChartShape CreateNativeChartSpecific(Rectangle chartExtent, ReportChart chart, bool thumbnail, bool isAffinityItem, string thumbnailCaption) {
      List<ChartSeries> series = new List<ChartSeries>();
      List<ChartPlotPoints> plotPoints = new List<ChartPlotPoints>();
      List<ChartBoundary> chartBoundaries = new List<ChartBoundary>();
      ChartImageList images = new ChartImageList();
      // Boundary lines are added only when the chart has them switched on; otherwise the boundary
      // list stays empty.
      if (chart.BoundaryLinesVisible) {
        foreach (ReportChartBoundary boundary in chart.BoundaryLines) {
          System.Drawing.Color baseColor = ColorTranslator.FromHtml(boundary.ColorRgb);
          // Rebuilds the color from its ARGB components, keeping alpha as parsed.
          System.Drawing.Color boundaryColor = System.Drawing.Color.FromArgb(baseColor.A, baseColor.R, baseColor.G, baseColor.B);
          chartBoundaries.Add(new ChartBoundary(boundaryColor, boundary.Horizontal, boundary.Position, boundary.DashStyles));
        }
      }

      switch (chart.ChartType) {
        case ReportChartType.Line:
          foreach (ReportCurve c in chart.Curves) {
            series.Add(ChartSeries(c));
            // Only sensorgram curves carry injections and epitope-binning data; other curve types
            // skip this block.
            ReportCurveRunSensorgram cs = c as ReportCurveRunSensorgram;
            if (cs != null) {
              if (!thumbnail && cs.IsInjectionsVisible) {
                // All injection markers share the index of a single black marker image.
                plotPoints.AddRange(cs.Injections.Select(i => new ChartPlotPoints(i.X, i.Y, images.ImageIndex(ChartPointShape.InjectionMarker, Colors.Black), "")));
              }

              if (cs.EpitopeBinning != null) {
                // Epitope binning adds a black three-point line from the start point through the
                // center to the end.
                series.Add(new ChartSeries(new List<double> { cs.EpitopeBinning.StartPointX, cs.EpitopeBinning.CenterPointX, cs.EpitopeBinning.EndPointX }, new List<double> { cs.EpitopeBinning.StartPointY, cs.EpitopeBinning.CenterPointY, cs.EpitopeBinning.EndPointY }, System.Drawing.Color.Black, ChartSeriesShape.Line));
              }
            }

            ReportCurveRun run = c as ReportCurveRun;
            if (run != null && !thumbnail && run.IsReportPointsVisible && run.ReportPoints.Any()) {
              // Report points are flattened into one series: each point adds start, center and
              // end, then NaN, which breaks the line so each point draws as its own segment. Two
              // points give X = [s1, c1, e1, NaN, s2, c2, e2, NaN].
              List<double> reportPointX = run.ReportPoints.SelectMany(rp => new[] { rp.StartPointX, rp.CenterPointX, rp.EndPointX, double.NaN }).ToList();
              List<double> reportPointY = run.ReportPoints.SelectMany(rp => new[] { rp.StartPointY, rp.CenterPointY, rp.EndPointY, double.NaN }).ToList();
              // The whole report-point series uses the first report point's color.
              System.Drawing.Color color = ColorTranslator.FromHtml(run.ReportPoints.First().ColorRgb);
              if (run.IsReportPointLabelsVisible) {
                // Label i attaches to index i * 4 + 1, the center of the i-th triple, so the
                // second point's label lands on index 5.
                List<ChartSeriesLabel> labels = run.ReportPoints.Select((rp, i) => new ChartSeriesLabel(rp.Label, i * 4 + 1)).ToList();
                series.Add(new ChartSeries(reportPointX, reportPointY, System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B), ChartSeriesShape.HighLighted, labels));
              }
              else {
                series.Add(new ChartSeries(reportPointX, reportPointY, System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B), ChartSeriesShape.HighLighted));
              }
            }
          }

          // Fitted curves are added after all raw curves and their extras.
          foreach (ReportCurve c in chart.FittedCurves) {
            series.Add(ChartSeries(c));
          }

          // In thumbnail mode the x axis shows the caption and the y axis gets an empty title.
          return new ChartShape(chartExtent, ChartAxis(chart.YAxisSetting, thumbnail), ChartAxis(chart.XAxisSetting, thumbnail, thumbnailCaption), series, plotPoints, images.GetImages(_model), chartBoundaries);
        case ReportChartType.Scatter:
          foreach (ReportCurve curve in chart.Curves) {
            // Scatter charts read only the first value of each curve, and drop a curve from the
            // left axis when its first X or Y is NaN.
            double x = curve.XValues[0];
            double y = curve.YValues[0];
            if (!double.IsNaN(x) && !double.IsNaN(y)) {
              // The marker shape depends on the curve and the affinity flag; thumbnails get no
              // data labels.
              plotPoints.Add(new ChartPlotPoints(x, y, images.ImageIndex(PointShapeResolver.ShapeForCurve(curve, isAffinityItem, false), PointShapeResolver.ColorForCurve(curve)), thumbnail ? "" : curve.DataLabel));
            }
          }

          foreach (ReportCurve curve in chart.FittedCurves) {
            series.Add(ChartSeries(curve));
          }

          // With an active right axis, every curve also gets a point at its first right-axis
          // value, using the right-axis shape variant and no NaN filter, and the overload that
          // also takes a right axis and its points is used.
          if (chart.YRightAxisIsActive) {
            List<ChartPlotPoints> rightPlotPoints = new List<ChartPlotPoints>();
            foreach (ReportCurve curve in chart.Curves) {
              rightPlotPoints.Add(new ChartPlotPoints(curve.XValues[0], curve.YRightValues[0], images.ImageIndex(PointShapeResolver.ShapeForCurve(curve, false, true), PointShapeResolver.ColorForCurve(curve)), thumbnail ? "" : curve.DataLabel));
            }

            return new ChartShape(chartExtent, ChartAxis(chart.YAxisSetting, thumbnail), ChartAxis(chart.XAxisSetting, thumbnail, thumbnailCaption), ChartAxis(chart.YRightAxisSetting, thumbnail), series, plotPoints, rightPlotPoints, images.GetImages(_model), chartBoundaries);
          }
          return new ChartShape(chartExtent, ChartAxis(chart.YAxisSetting, thumbnail), ChartAxis(chart.XAxisSetting, thumbnail, thumbnailCaption), series, plotPoints, images.GetImages(_model), chartBoundaries);
        // Any chart type other than Line or Scatter throws.
        default: throw new Exception("Unknown chart type");
      }
    }

    /// <summary>
    /// Copies input from its current position to the end into a byte array; the input stream is not
    /// disposed here.
    /// </summary>
    public static byte[] ReadFully(Stream input) {
      using (MemoryStream ms = new MemoryStream()) {
        input.CopyTo(ms);
        return ms.ToArray();
      }
    }

    /// <summary>
    /// Turns a curve's full X/Y lists into a series, converting the WPF color from
    /// PointShapeResolver into a System.Drawing color one component at a time.
    /// </summary>
    private static ChartSeries ChartSeries(ReportCurve c) {
      ChartSeriesShape chartSeriesShape = PointShapeResolver.ShapeForCurve(c);
      Color color = PointShapeResolver.ColorForCurve(c);
      return new ChartSeries(c.XValues, c.YValues, System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B), chartSeriesShape);
    }

    /// <summary>
    /// Thumbnail axes show the caption as their title. Full-size axes show the label, plus the unit
    /// in parentheses when it is not blank: 'Time' with 's' gives 'Time (s)'. Scientific tick
    /// labels are on only for the Scientific format.
    /// </summary>
    private static ChartAxis ChartAxis(ReportAxisSetting axisSetting, bool thumbnail, string thumbnailCaption = "") {
      return new ChartAxis(thumbnail ? thumbnailCaption : axisSetting.Label + (string.IsNullOrWhiteSpace(axisSetting.Unit) ? "" : " (" + axisSetting.Unit + ")"), axisSetting.IsLogarithmic, axisSetting.TickLabelFormat == ReportAxisTickLabelFormat.Scientific);
    }

    /// <summary>
    /// Makes two passes over the curve groups, heat maps first and bin charts second, so all of an
    /// item's heat map slides come before its bin chart slides. A pass runs only when the item
    /// supports that image kind and at least one group setting selects it; then every curve group
    /// that has such an image gets a slide.
    /// </summary>
    private void AddImageSlides(ReportEvaluationItemBase item, ReportToolSettingItem itemSettings) {
      foreach (ReportCurveGroup c in item.CurveGroups) {
        // Slide for Heatmaps

        if (itemSettings.HaveHeatMaps) {
          if (itemSettings.Groups.Any(g => g.HeatMapSettings.Selected)) {
            // Uses the group's first heat map image; a group without one gets no slide.
            ReportImage heatMap = (c.Images.FirstOrDefault(i => i is ReportImageItemHeatMap) as ReportImageItemHeatMap)?.HeatMap;
            if (heatMap != null) {
              ReportImage antibodyNameMap = (c.Images.FirstOrDefault(i => i is ReportImageItemAntibodyNameMap) as ReportImageItemAntibodyNameMap)?.AntibodyNameMapImage;
              bool isKeyVisible = antibodyNameMap != null;

              IPresentationSlide slide = AddTitledItemSlide(c.GroupKey, item.Name);
              // The 300 x 300 image goes at x 36 when a key image follows it, otherwise at x 165.
              int xStart = isKeyVisible ? PropertyMargin : 165;
              // Image data is Base64 text, decoded into a memory stream.
              using (MemoryStream ms = new MemoryStream(Convert.FromBase64String(heatMap.Data))) {
                slide.Append(new ImageShape(new Rectangle(xStart, 97, 300, 300), slide.CreateImageReference(ms)));
              }

              // A key, if present, starts 310 to the right of the image, leaving a 10 gap, and is
              // drawn at its pixel size as read through System.Drawing.Image.
              xStart += 310;
              if (isKeyVisible) {
                using (MemoryStream ms = new MemoryStream(Convert.FromBase64String(antibodyNameMap.Data))) {
                  System.Drawing.Image imageKey = System.Drawing.Image.FromStream(ms);
                  ms.Position = 0; // After Image.FromStream the position of the stream has moved.
                  slide.Append(new ImageShape(new Rectangle(xStart, 97, imageKey.Width, imageKey.Height), slide.CreateImageReference(ms)));
                }
              }
            }
          }
        }
      }

      // Slides with bin charts

      foreach (ReportCurveGroup c in item.CurveGroups) {
        if (itemSettings.HaveBinCharts) {
          if (itemSettings.Groups.Any(g => g.BinChartSettings.Selected)) {
            // Uses the group's first bin chart image; its legend image is optional.
            ReportImageItemBinChart binChartSettings = c.Images.FirstOrDefault(i => i is ReportImageItemBinChart) as ReportImageItemBinChart;
            if (binChartSettings != null) {
              ReportImage antibodyNameMap = (c.Images.FirstOrDefault(i => i is ReportImageItemAntibodyNameMap) as ReportImageItemAntibodyNameMap)?.AntibodyNameMapImage;
              bool isKeyVisible = antibodyNameMap != null;
              bool isLegendVisible = binChartSettings.BinChartLegend != null;

              IPresentationSlide slide = AddTitledItemSlide(c.GroupKey, item.Name);
              // The chart is moved left when a key or a legend will follow it.
              int xStart = isLegendVisible || isKeyVisible ? PropertyMargin : 165;
              using (MemoryStream ms = new MemoryStream(Convert.FromBase64String(binChartSettings.BinChart.Data))) {
                slide.Append(new ImageShape(new Rectangle(xStart, 97, 300, 300), slide.CreateImageReference(ms)));
              }

              xStart += 310;

              if (isKeyVisible) {
                using (MemoryStream ms = new MemoryStream(Convert.FromBase64String(antibodyNameMap.Data))) {
                  System.Drawing.Image imageKey = System.Drawing.Image.FromStream(ms);
                  ms.Position = 0; // After Image.FromStream the position of the stream has moved.
                  slide.Append(new ImageShape(new Rectangle(xStart, 97, imageKey.Width, imageKey.Height), slide.CreateImageReference(ms)));
                  // The legend goes right after the key, or where the key would have been when
                  // there is no key.
                  xStart += imageKey.Width;
                }
              }

              if (isLegendVisible) {
                using (MemoryStream ms = new MemoryStream(Convert.FromBase64String(binChartSettings.BinChartLegend.Data))) {
                  System.Drawing.Image imageLegend = System.Drawing.Image.FromStream(ms);
                  ms.Position = 0; // After Image.FromStream the position of the stream has moved.
                  slide.Append(new ImageShape(new Rectangle(xStart, 97, imageLegend.Width, imageLegend.Height), slide.CreateImageReference(ms)));
                }
              }
            }
          }
        }
      }
    }

    #region Tables

    /// <summary>
    /// Splits each table that has at least one selected row into slides of rowsPerTable rows,
    /// keeping only the selected rows and columns.
    /// </summary>
    private void AddTableSlides(ReportEvaluationItemBase item, ReportToolSettingItem itemSettings) {
      const int columnWidths = 35;
      const int rowHeight = 28;
      // Rows per slide: the slide height less TopMargin, 35 and both margins, divided by 28. A
      // 540-high slide gives (540 - 117 - 35 - 48) / 28 = 12.
      int rowsPerTable = (_doc.SlideExtent.Height - TopMargin - columnWidths - Margin * 2) / rowHeight;

      foreach (ReportToolTable table in itemSettings.Tables.Where(t => t.AnyRowSelected())) {
        // Data tables are matched to the table settings by position.
        ReportTable dataTable = item.Tables[itemSettings.Tables.IndexOf(table)];
        // Only kinetics/affinity tables carry acceptance states; for any other table the list is
        // null and every row counts as Undecided.
        List<AcceptanceState> acceptanceStates = (dataTable as ReportTableKineticsAffinity)?.AcceptanceStates;
        // Whether a row is selected is decided by its index in the full grid.
        List<ReportTableRow> rows = dataTable.Grid.Rows.Where((r, i) => table.IsRowSelected(i)).ToList();
        // Columns are built for every grid column, each keeping its original index for cell
        // lookup, and only then filtered by selection, so a skipped column does not shift the cell
        // data. Acceptance is looked up by the row's position in the full grid, so it stays
        // aligned after rows are filtered out.
        List<ITableShapeColumn<ReportTableRow>> columns = dataTable.Grid.Columns.Select((c, i) => new TableColumn(c, i, r => acceptanceStates == null ? AcceptanceState.Undecided : acceptanceStates[dataTable.Grid.Rows.IndexOf(r)])).Cast<ITableShapeColumn<ReportTableRow>>().Where((c, i) => table.IsColumnSelected(i)).ToList();
        // Each chunk of selected rows gets its own titled slide with the same column set.
        foreach (List<ReportTableRow> group in Split(rows, rowsPerTable)) {
          IPresentationSlide slide = AddTitledItemSlide(table.Name.ToUpper(), item.Name);
          slide.Append(new TableShape<ReportTableRow>(Margin, TopMargin, columns, group, columnWidths, rowHeight));
        }
      }
    }

    /// <summary>
    /// A row of the flow-cell table: a fixed label plus a function that maps a flow cell's list
    /// index to the cell text.
    /// </summary>
    private class ImmobilizationS200TableRow
    {
      public string RowHeader { get; }
      private readonly Func<int, string> _valueProvider;

      public ImmobilizationS200TableRow(string header, Func<int, string> valueProvider) {
        RowHeader = header;
        _valueProvider = valueProvider;
      }

      internal string ChannelContent(int channel) {
        return _valueProvider(channel);
      }
    }

    /// <summary>
    /// A row of the per-channel table: its function takes a channel number rather than a list
    /// index.
    /// </summary>
    private class Immobilization8KTableRow
    {
      public string RowHeader { get; }
      private readonly Func<int, string> _valueProvider;

      public Immobilization8KTableRow(string header, Func<int, string> valueProvider) {
        RowHeader = header;
        _valueProvider = valueProvider;
      }

      internal string ChannelContent(int channel) {
        return _valueProvider(channel);
      }
    }

    /// <summary>
    /// Adapts one ReportTableColumn to the table shape: a fixed width of 74, centered text, and a
    /// font picked from the row's acceptance state.
    /// </summary>
    private class TableColumn : ITableShapeColumn<ReportTableRow>
    {
      private static readonly TextDescription FontTableHeader = new TextDescription(FontName, 8, System.Drawing.Color.White);
      private static readonly TextDescription FontTableCell = new TextDescription(FontName, 8, System.Drawing.Color.Black);
      private static readonly TextDescription FontTableAccepted = new TextDescription(FontName, 8, System.Drawing.Color.FromArgb(0x60BD0F));
      private static readonly TextDescription FontTableRejected = new TextDescription(FontName, 8, System.Drawing.Color.FromArgb(0xB6001A), System.Drawing.FontStyle.Strikeout);
      private readonly ReportTableColumn _column;
      /// <summary>
      /// The column's position in the full grid, used to pick this column's cell from row.RowCells.
      /// </summary>
      private readonly int _index;
      private readonly Func<ReportTableRow, AcceptanceState> _acceptanceState;

      public TableColumn(ReportTableColumn column, int index, Func<ReportTableRow, AcceptanceState> acceptanceState) {
        _column = column;
        _index = index;
        _acceptanceState = acceptanceState;
      }

      public bool IsRowHeader => false;
      public int Width => 74;

      /// <summary>
      /// Formats the cell through TableCellFormatter, using the column's metadata.
      /// </summary>
      public PresentationParagraph CellContent(ReportTableRow row) {
        return new PresentationParagraph(TextAlign.Center).Append(TableCellFormatter.Format(row.RowCells[_index], _column), FindFont(row));
      }

      /// <summary>
      /// Accepted rows get the accepted font, rejected rows a struck-out font, and any other state
      /// the regular cell font.
      /// </summary>
      private TextDescription FindFont(ReportTableRow row) {
        if (IsRowHeader) {
          return FontTableHeader;
        }

        switch (_acceptanceState(row)) {
          case AcceptanceState.Accepted: return FontTableAccepted;
          case AcceptanceState.Rejected: return FontTableRejected;
          default: return FontTableCell;
        }
      }

      /// <summary>
      /// The header is two lines, the column's top header then its header, in the white header
      /// font.
      /// </summary>
      public PresentationParagraph HeaderContent() {
        return new PresentationParagraph(TextAlign.Center).Append(_column.TopHeader + "\n" + _column.Header, FontTableHeader);
      }
    }

    /// <summary>
    /// Registry of marker images without duplicates: ImageIndex gives each distinct shape and color
    /// pair a stable position, and GetImages renders them in the same order, so each index points
    /// to its image.
    /// </summary>
    private class ChartImageList
    {
      private readonly List<ImageReference> _images = new List<ImageReference>();

      public List<byte[]> GetImages(ReportExportModel model) {
        // Rendering happens only here, once per registered pair, through the model's ShapeImage
        // stream.
        return _images.Select(r => ReadFully(model.ShapeImage(r.Shape, r.Color))).ToList();
      }

      /// <summary>
      /// Searches the list in order: the first call for a pair appends it, and later calls return
      /// the existing position. Shape A red, shape B red, then shape A red again give 0, 1, 0.
      /// </summary>
      public int ImageIndex(ChartPointShape shape, Color color) {
        // The color is the WPF struct, compared by value through Equals.
        ImageReference reference = _images.FirstOrDefault(r => r.Shape == shape && r.Color.Equals(color));
        if (reference == null) {
          reference = new ImageReference(shape, color);
          _images.Add(reference);
        }

        return _images.IndexOf(reference);
      }

      /// <summary>
      /// A plain pair of shape and color; ImageIndex does the matching itself rather than relying
      /// on this class's equality.
      /// </summary>
      private class ImageReference
      {
        public ChartPointShape Shape { get; }
        public Color Color { get; }

        public ImageReference(ChartPointShape shape, Color color) {
          Shape = shape;
          Color = color;
        }
      }
    }

    /// <summary>
    /// Yields consecutive slices via GetRange, lazily as the caller iterates; the last slice holds
    /// what is left. 25 items in chunks of 12 give 12, 12 and 1, and an empty list yields nothing,
    /// so no slide is made.
    /// </summary>
    private static IEnumerable<List<T>> Split<T>(List<T> items, int chunkSize) {
      int i = 0;
      while (i < items.Count) {
        yield return items.GetRange(i, Math.Min(chunkSize, items.Count - i));
        i += chunkSize;
      }
    }

    #endregion Tables

    /// <summary>
    /// Rows per thumbnail page in the normal layout: 5 columns give 3 rows, 6 columns give 4, and
    /// any other count gives 2.
    /// </summary>
    private int ThumbnailRowCount(int columnCount) {
      switch (columnCount) {
        case 5:
          return 3;
        case 6:
          return 4;
        default:
          return 2;
      }
    }

    #endregion Results

    #region Helpers

    /// <summary>
    /// Each titled slide gets the title at y 47 and the same shared footer shape instance.
    /// </summary>
    private IPresentationSlide AddTitledSlide(string title) {
      IPresentationSlide slide = _doc.AddSlide();
      slide.Append(Title(title));
      slide.Append(_commonFooter);
      return slide;
    }

    /// <summary>
    /// Adds the item name left-aligned in the same rectangle as the right-aligned footer, so both
    /// sit on the bottom line.
    /// </summary>
    private IPresentationSlide AddTitledItemSlide(string title, string itemName) {
      IPresentationSlide slide = AddTitledSlide(title);
      slide.Append(new RectangularShape(28, _doc.SlideExtent.Height - Margin, 672, 30).WithContent(new PresentationParagraph(TextAlign.Left).Append(itemName, FontFooter)));
      return slide;
    }

    /// <summary>
    /// A 648-wide title at PropertyMargin, spanning y 47..77, above both TopMargin and the
    /// second-title line.
    /// </summary>
    private RectangularShape Title(string text) {
      return new RectangularShape(new Rectangle(PropertyMargin, 47, 648, 30)).WithContent(new PresentationParagraph().Append(text, FontTitle));
    }

    /// <summary>
    /// Same font as the title, directly below it at y 77.
    /// </summary>
    private RectangularShape SecondTitle(string text) {
      return new RectangularShape(new Rectangle(PropertyMargin, 77, 648, 30)).WithContent(new PresentationParagraph().Append(text, FontTitle));
    }

    /// <summary>
    /// A bold label followed by a regular value in one paragraph; callers supply the colon and
    /// spacing as part of the label.
    /// </summary>
    private PresentationParagraph PropertyParagraph(string property, string value) {
      return new PresentationParagraph().Append(property, FontPropertyHeader).Append(value, FontProperty);
    }

    /// <summary>
    /// Stacks the paragraphs one per row starting at y, each in its own box, reading the enumerable
    /// once.
    /// </summary>
    private void ParagraphList(IPresentationSlide slide, int x, int y, int rowWidth, int rowHeight, IEnumerable<PresentationParagraph> paragraphs) {
      int i = 0;
      foreach (PresentationParagraph p in paragraphs) {
        slide.Append(new RectangularShape(new Rectangle(x, y + rowHeight * i++, rowWidth, rowHeight)).WithContent(p));
      }
    }

    /// <summary>
    /// The footer text is the current time formatted by ExportFormatting, ' - ', then the
    /// evaluation name, right-aligned in a 672-wide box whose top is Margin above the slide bottom.
    /// </summary>
    private RectangularShape CreateFooter(string text) {
      return new RectangularShape(28, _doc.SlideExtent.Height - Margin, 672, 30).WithContent(new PresentationParagraph(TextAlign.Right).Append(ExportFormatting.FormatDate(DateTime.Now) + " - " + text, FontFooter));
    }

    /// <summary>
    /// A filled rectangle with the drop shadow shared by every shaded panel and the separator band.
    /// </summary>
    private RectangularShape ShadowRect(Rectangle extent, System.Drawing.Color color) {
      return new RectangularShape(extent).WithFillColor(color).WithDropShadow(new ShadowEffect(50800, 38100, 5400000));
    }

    // Date used in cover page and all items slides columns.
    private string FormatDate(string s) {
      // Takes the date as a string and leaves its formatting entirely to
      // ExportFormatting.FormatDateAndTime.
      return ExportFormatting.FormatDateAndTime(s);
    }

    #endregion Helpers
  }
}
