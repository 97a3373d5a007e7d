/*
 * Writes an evaluation's properties to a new worksheet as a free-form layout of labelled cells
 * rather than one table. Every write goes through the AddRow overloads, which put cells at a
 * row/column cursor held in two fields and then move that cursor down one row. The section methods
 * move the cursor with SetCurrentAnchorIndex and AddCurrentAnchorIndex to build blocks side by
 * side. ExportEvaluation sets the order: title, evaluation details with the run list and
 * signatures to their right, then one block per run below. Because the cursor is shared instance
 * state, the section methods must run in this order and leave the column where the next section
 * expects it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.RunPropertiesEditor.ViewModels;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportPresentation.Services
{
    /// <summary>
    /// Exports spreadsheet content when an evaluation properties is selected.
    /// </summary>
    public class EvaluationExportServiceEvaluationProperties
    {
        /// <summary>
        /// Row of the cell the next AddRow writes; every AddRow moves it down by one. All section
        /// methods share it, so the rows they produce depend on call order.
        /// </summary>
        private int _currentRowAnchorIndex;
        /// <summary>
        /// Column of the first cell the next AddRow writes; multi-cell overloads fill the columns
        /// to its right. AddRow never changes it, only the section methods do.
        /// </summary>
        private int _currentColumnAnchorIndex;

        /// <summary>
        /// Exports the specified evaluation properties view model data.
        /// </summary>
        /// <param name="itemName">The name of the item to export.</param>
        /// <param name="propertiesViewModel">The evaluation properties view model with the data to export.</param>
        /// <param name="connectionStringParser">Contains methods for parsing and extracting connection string information.</param>
        /// <param name="evaluationUnsavedChangesChecker">Provides utility methods for checking for unsaved evaluation file changes.</param>
        /// <param name="workbook">The spreadsheet workbook to which the data will be exported.</param>
        public void ExportEvaluation(string itemName, EvaluationPropertiesViewModel propertiesViewModel, ConnectionStringParser connectionStringParser, IEvaluationUnsavedChangesChecker evaluationUnsavedChangesChecker, SpreadsheetWorkbook workbook)
        {
            const int titleRowOffset = 0;
            const int titleColumnOffset = 0;
            // The item name is used both as the worksheet name and as the title written in cell
            // (0, 0).
            var worksheet = workbook.AddWorksheet(itemName);
            SetCurrentAnchorIndex(titleRowOffset, titleColumnOffset);
            AddRow(worksheet, itemName);

            // Leaves one empty row under the title, so the details start at row 2.
            AddRow();

            // Direct cast: a ShownItem of any other type throws InvalidCastException here, after
            // the title has been written.
            EvaluationPropertiesDetailsViewModel detailsViewModel = (EvaluationPropertiesDetailsViewModel)propertiesViewModel.ShownItem;
            ExportEvaluationDetails(detailsViewModel, connectionStringParser, evaluationUnsavedChangesChecker, worksheet);

            IEnumerable<EvaluationRunViewModel> runViewModels = propertiesViewModel.RunItems;
            // Run blocks come last because ExportRunDetails places itself below the lowest used
            // row of everything written so far.
            ExportRunDetails(runViewModels, worksheet);
        }

        /// <summary>
        /// Writes the regulated procedure, evaluation and software details down the starting
        /// column. It then goes back up to the same starting row and writes the run list, and
        /// possibly signatures, three columns to the right. On the normal path the cursor ends
        /// below both columns in the starting column. On the early return it is set to an absolute
        /// position instead.
        /// </summary>
        private void ExportEvaluationDetails(EvaluationPropertiesDetailsViewModel detailsViewModel, ConnectionStringParser connectionStringParser, IEvaluationUnsavedChangesChecker evaluationUnsavedChangesChecker, SpreadsheetWorksheet worksheet)
        {
            // Remembered so the run list can start on the same row as the first detail line.
            var evaluationDetailsAnchorRowOffset = _currentRowAnchorIndex;
            // The regulated procedure block and its trailing blank row appear only for published
            // procedures, which pushes the evaluation block lower when the flag is set.
            if (detailsViewModel.IsGxPPublishedProcedure)
            {
                AddRow(worksheet, "Regulated procedure");
                AddRow(worksheet, "Name", detailsViewModel.PublishedProcedureName);
                AddRow(worksheet, "Revision", detailsViewModel.PublishedProcedureVersionAsNumber);
                AddRow(worksheet, "Server name", connectionStringParser.ServerName);
                AddRow(worksheet, "Database id", connectionStringParser.DatabaseId);
                AddRow(worksheet, "Path", detailsViewModel.PublishedProcedurePath);
                AddRow(worksheet, "Created by", detailsViewModel.PublishedProcedureCreatedByFullName);
                AddRow(worksheet, "User id", detailsViewModel.PublishedProcedureCreatedByIdentityName);
                AddRow(worksheet, "Effective date", detailsViewModel.PublishedProcedureEffectiveDate);
                AddRow();
            }

            AddRow(worksheet, "Evaluation");
            const string unsavedChangeText = " (unsaved changes)";
            // One flag drives both the name suffix and the version suffix, so the two always
            // agree.
            var hasAnyUnsavedChanges = evaluationUnsavedChangesChecker.HasUnsavedChangesIgnoreReportExportSettings;
            // Example: a name "Kinetics" with unsaved changes is written as "Kinetics (unsaved
            // changes)".
            var evaluationName = hasAnyUnsavedChanges
                ? detailsViewModel.EvaluationName + unsavedChangeText
                : detailsViewModel.EvaluationName;
            AddRow(worksheet, "Name", evaluationName);
            if (detailsViewModel.IsGxPPublishedProcedure)
            {
                if (detailsViewModel.EvaluationVersionAsNumber.HasValue)
                {
                    if (hasAnyUnsavedChanges)
                    {
                        // Concatenating the suffix turns the number into text, so this cell is
                        // written through the string overload, while the unchanged case below
                        // stays a numeric cell.
                        AddRow(worksheet, "Version", detailsViewModel.EvaluationVersionAsNumber.Value + unsavedChangeText);
                    }
                    else
                    {
                        AddRow(worksheet, "Version", detailsViewModel.EvaluationVersionAsNumber.Value);
                    }
                }
                else
                {
                    // With no number, the label is written alone and the value cell stays empty.
                    AddRow(worksheet, "Version");
                }

                AddRow(worksheet, "Status", detailsViewModel.EvaluationStatus);
            }

            AddRow(worksheet, "Path", detailsViewModel.EvaluationFolderPath);
            AddRow(worksheet, "Modified by", detailsViewModel.ModifiedBy);
            if (detailsViewModel.IsGxPPublishedProcedure)
            {
                AddRow(worksheet, "User id", detailsViewModel.IdentityName);
            }

            AddRow(worksheet, "Date modified", detailsViewModel.LastModifiedTime);
            AddRow();

            AddRow(worksheet, "Software");
            AddRow(worksheet, "Name", detailsViewModel.SoftwareName);
            AddRow(worksheet, "Version", detailsViewModel.SoftwareVersion);

            // The row just below the software block, with one blank row in between. The signatures
            // section later pushes the cursor down to at least this row so it ends below both
            // columns.
            var runDetailsAnchorRowOffset = 1 + _currentRowAnchorIndex;
            // Jumps back up to the top of the details so the run list sits beside them, not under
            // them.
            _currentRowAnchorIndex = evaluationDetailsAnchorRowOffset;
            const int runColumnsOffset = 3;
            // Shifts all following writes three columns right: label, value and a spacer column.
            // The AddCurrentAnchorIndex(0, -runColumnsOffset) at the end of this method undoes
            // this shift.
            AddCurrentAnchorIndex(0, runColumnsOffset);
            AddRow(worksheet, "Run(s) in this evaluation");

            foreach (var runViewModel in detailsViewModel.Runs)
            {
                // With visible run numbers, each line uses three cells: the number on the first
                // line only, empty text under it, then label and value. Otherwise the label/value
                // pairs start one column further left.
                if (runViewModel.RunNumberVisible)
                {
                    AddRow(worksheet, runViewModel.RunNumber, "Name", runViewModel.RunName);
                    AddRow(worksheet, string.Empty, "Path", runViewModel.RunFolderPath);
                    AddRow(worksheet, string.Empty, "Created by", runViewModel.CreatedBy);
                    if (runViewModel.IsGxPPublishedProcedure)
                    {
                        AddRow(worksheet, string.Empty, "User id", runViewModel.IdentityName);
                    }

                    AddRow(worksheet, string.Empty, "Date created", runViewModel.CreatedOn);
                }
                else
                {
                    AddRow(worksheet, "Name", runViewModel.RunName);
                    AddRow(worksheet, "Path", runViewModel.RunFolderPath);
                    AddRow(worksheet, "Created by", runViewModel.CreatedBy);
                    if (runViewModel.IsGxPPublishedProcedure)
                    {
                        AddRow(worksheet, "User id", runViewModel.IdentityName);
                    }

                    AddRow(worksheet, "Date created", runViewModel.CreatedOn);
                }

                // A blank row after every run keeps consecutive runs apart.
                AddRow();
            }

            // The signature block is skipped only when there are no applied signatures and no
            // published procedure name. A published procedure without signatures still gets a "No
            // signatures" line.
            if (!detailsViewModel.AppliedSignatures.Any() && detailsViewModel.PublishedProcedureName == null)
            {
                // Sets an absolute position. Resetting the column to 0 also removes the run
                // block's column shift, because the shift back at the end of this method is not
                // reached on this path.
                // ExportRunDetails computes its own start row from the last used row.
                SetCurrentAnchorIndex(12, 0);
                return;
            }

            // Materialised once, so the count check and the loop see the same items.
            var signatures = detailsViewModel.AppliedSignatures.ToList();
            // Moves three more rows down, on top of the blank row the last run left, so the
            // signatures stand apart from the run list.
            AddCurrentAnchorIndex(3, 0);
            AddRow(worksheet, "Signatures");
            if (signatures.Count <= 0)
            {
                AddRow(worksheet, "No signatures");
            }
            else
            {
                // Header row of a five-column table; the rows below fill it in the same column
                // order.
                AddRow(worksheet, "Signature", "User", "Date", "Decision", "Comment");

                foreach (var signature in signatures)
                {
                    // The User cell holds the full name and the identity joined by one space.
                    AddRow(worksheet, signature.Purpose, (signature.SignedByUserFullName + " " + signature.SignedByUserIdentity), signature.SignatureDate, signature.Decision, signature.Comment);
                }
            }

            // If the run list and signatures end above the software block, the cursor drops to the
            // row below that block, so the next section never overlaps the left-hand details.
            if (_currentRowAnchorIndex < runDetailsAnchorRowOffset)
            {
                _currentRowAnchorIndex = runDetailsAnchorRowOffset;
            }

            // Undoes the three-column shift made before the run list.
            AddCurrentAnchorIndex(0, -runColumnsOffset);
        }

        /// <summary>
        /// Writes one block per run: name, header grid, chip table and method summary, separated by
        /// blank rows, with another blank row closing the block.
        /// </summary>
        private void ExportRunDetails(IEnumerable<EvaluationRunViewModel> runViewModels, SpreadsheetWorksheet worksheet)
        {
            const int gapSize = 2;
            // The start row is two past the index GetLastUsedRowIndex returns, so the row left by
            // the details section does not matter here; only its column is kept.
            SetCurrentAnchorIndex(gapSize + worksheet.GetLastUsedRowIndex(), _currentColumnAnchorIndex);
            foreach (var runViewModel in runViewModels)
            {
                AddRow(worksheet, runViewModel.Name);
                // The header must come before the chip table because it leaves the cursor below
                // its whole grid.
                ExportRunDetailsHeader(worksheet, runViewModel.RunDetailsViewModel.HeaderViewModel);
                AddRow();
                ExportRunDetailsChip(worksheet, runViewModel.RunDetailsViewModel.ChipViewModel);
                AddRow();
                ExportRunMethodSummary(worksheet, runViewModel.RunDetailsViewModel.HeaderViewModel);

                AddRow();
            }
        }

        /// <summary>
        /// Writes each assay step as a name line followed by its commands, indented one column.
        /// When RunMethodSummary is null it writes nothing, not even the heading.
        /// </summary>
        private void ExportRunMethodSummary(SpreadsheetWorksheet worksheet, EvaluationPropertiesRunDetailsHeaderViewModel headerViewModel)
        {
            if (headerViewModel.RunMethodSummary == null)
            {
                return;
            }
          
            const int commandColumnsOffset = 1;
            AddRow(worksheet, "Method summary");
            foreach (var reportAssayStepSummary in headerViewModel.RunMethodSummary.AssayStepSummaries)
            {
                // Step name, prefixed by the cycle count formatted in the current culture when a
                // count is set. Example: 3 cycles of "Wash" give "3 Wash ", with a trailing space.
                // Written not bold.
                AddRow(worksheet, reportAssayStepSummary.NumberOfCycles == null ? $"{reportAssayStepSummary.Name} " : $"{reportAssayStepSummary.NumberOfCycles.ToString(CultureInfo.CurrentCulture)} {reportAssayStepSummary.Name} ", false);

                // Joins the values with ", " and no separator after the last, e.g. a, b, c become
                // "a, b, c". Count() is evaluated again on every pass.
                var assayStepValueText = "";
                var assayStepValueIndex = 0;
                foreach (var assayStepValue in reportAssayStepSummary.Values)
                {
                    assayStepValueText += assayStepValue;
                    if (++assayStepValueIndex < reportAssayStepSummary.Values.Count())
                    {
                        assayStepValueText += ", ";
                    }
                }
                // With values, the cursor goes back up to the step name's row and one column
                // right, so the values share that line. Without values it only moves right. Either
                // way the commands start on the next row, one column in.
                if (!string.IsNullOrEmpty(assayStepValueText))
                {
                    AddCurrentAnchorIndex(-1, commandColumnsOffset);
                    AddRow(worksheet, assayStepValueText);
                }
                else
                {
                    AddCurrentAnchorIndex(0, commandColumnsOffset);
                }

                foreach (var command in reportAssayStepSummary.Commands)
                {

                    // Each command name takes its own row and its joined values the row beneath
                    // it, in the same indented column. An empty value list still writes an empty
                    // cell and uses that row.
                    AddRow(worksheet, command.CommandName, false);
                    var commandValueText = "";
                    var commandValueIndex = 0;
                    foreach (var commandValue in command.Values)
                    {
                        commandValueText += commandValue;
                        if (++commandValueIndex < command.Values.Count())
                        {
                            commandValueText += ", ";
                        }
                    }

                    AddRow(worksheet, commandValueText);
                }

                // Removes the indent before the next step.
                AddCurrentAnchorIndex(0, -commandColumnsOffset);
            }
        }

        /// <summary>
        /// Lays out four blocks from the same top row r at column c. Chip information sits at c,
        /// run information at c+3, cycles and instrument data at c+6, and start/end times at c+10.
        /// The last two start at r+1.
        /// </summary>
        private void ExportRunDetailsHeader(SpreadsheetWorksheet worksheet, EvaluationPropertiesRunDetailsHeaderViewModel headerViewModel)
        {
            const int sectionColumnsOffset = 3;

            var evaluationDetailsAnchorRowOffset = _currentRowAnchorIndex;

            AddRow(worksheet, "Chip information");
            AddRow(worksheet, "Chip type", headerViewModel.ChipInfoType);
            AddRow(worksheet, "Chip id", headerViewModel.ChipInfoName);
            AddRow(worksheet, "Lot number", headerViewModel.ChipInfoLotNumber);
            AddRow(worksheet, "First dock date", headerViewModel.ChipInfoFirstDockTime);

            // Back to the top row for the next block. The row is restored each time, while the
            // column shifts add up.
            _currentRowAnchorIndex = evaluationDetailsAnchorRowOffset;

            AddCurrentAnchorIndex(0, sectionColumnsOffset);
            AddRow(worksheet, "Run information");
            AddRow(worksheet, "Name", headerViewModel.RunInfoName);
            AddRow(worksheet, "Path", headerViewModel.RunInfoFolderPath);
            if (headerViewModel.ShowMethodInfo)
            {
                AddRow(worksheet, headerViewModel.MethodOrProcedureHeader, headerViewModel.RunInfoMethodOrProcedureName);
            }

            AddRow(worksheet, "Instrument type", headerViewModel.InstrumentType);
            
            _currentRowAnchorIndex = evaluationDetailsAnchorRowOffset;

            // One row lower and three columns further right: this block starts at (r+1, c+6),
            // level with the "Chip type" row.
            AddCurrentAnchorIndex(1, sectionColumnsOffset);
            if (headerViewModel.RunInfoCycleCountAsNumber.HasValue)
            {
                AddRow(worksheet, "Cycles", headerViewModel.RunInfoCycleCountAsNumber.Value);
            }
            else
            {
                AddRow(worksheet, "Cycles");
            }

            if (headerViewModel.RunInfoDataCollectionRateAsNumber.HasValue)
            {
                if (headerViewModel.IsDataCollectionRateInteger())
                {
                    // Integral rates are written as an int cell, rounding half away from zero,
                    // e.g. 10.0 becomes 10. Other rates go through the float overload with the
                    // "0.0" format. The unit "Hz" fills the third cell.
                    AddRow(worksheet, "Data collection rate", (int)Math.Round(headerViewModel.RunInfoDataCollectionRateAsNumber.Value, MidpointRounding.AwayFromZero), "Hz");
                }
                else
                {
                    AddRow(worksheet, "Data collection rate", headerViewModel.RunInfoDataCollectionRateAsNumber.Value, "Hz");
                }
            }
            else
            {
                AddRow(worksheet, "Data collection rate");
            }
            AddRow(worksheet, "Running buffer", headerViewModel.RunInfoRunningBuffer);
            AddRow(worksheet, "Instrument id", headerViewModel.InstrumentId);

            _currentRowAnchorIndex = evaluationDetailsAnchorRowOffset;

            // Four columns further right rather than three, so the block starts at (r+1, c+10).
            // This leaves c+9 empty after the three cells of the data collection rate row.
            AddCurrentAnchorIndex(1, sectionColumnsOffset + 1);
            AddRow(worksheet, "Start", headerViewModel.RunInfoStartTime);
            AddRow(worksheet, "End", headerViewModel.RunInfoEndTime);
            AddRow(worksheet, "Created by", headerViewModel.RunInfoCreatedBy);
            AddRow(worksheet, "Date created", headerViewModel.RunInfoCreatedOn);

            // Subtracts the 3 + 3 + 4 = 10 columns added above to return to column c. The row ends
            // at r+5, below all four blocks, since none is taller than five rows.
            AddCurrentAnchorIndex(0, -3 * sectionColumnsOffset - 1);
        }

        private void ExportRunDetailsChip(SpreadsheetWorksheet worksheet, EvaluationPropertiesRunDetailsChipViewModel chipViewModel)
        {
            // The Channel column is shown only when the first flow cell has more than one channel,
            // and that choice applies to every flow cell. First throws if FlowCells is empty.
            var isChannelColumnVisible = chipViewModel.FlowCells.First().Channels.Count > 1;
            var chipColumnsOffset = _currentColumnAnchorIndex;
            ExportRunDetailsChipColumnHeaders(worksheet, chipViewModel, isChannelColumnVisible);

            // Flow cells are numbered 1, 2, 3 by their position in the list.
            var flowCellNumber = 0;
            foreach (var flowCell in chipViewModel.FlowCells)
            {
                flowCellNumber++;
                foreach (var channelProperties in flowCell.Channels)
                {
                    ExportRunDetailsChipFlowCellChannel(worksheet, flowCellNumber, channelProperties.ChannelNumber, channelProperties, isChannelColumnVisible);
                    // Each channel row walks the cursor right across its cells, so the column is
                    // reset to the table's first column for the next row.
                    _currentColumnAnchorIndex = chipColumnsOffset;
                }
            }
        }

        /// <summary>
        /// Writes the header cells across one row: each AddRow moves down, then
        /// AddCurrentAnchorIndex(-1, 1) moves back up and one column right. That gives eight cells,
        /// or nine with the Channel column. It ends one row below the headers, at the starting
        /// column.
        /// </summary>
        private void ExportRunDetailsChipColumnHeaders(SpreadsheetWorksheet worksheet, EvaluationPropertiesRunDetailsChipViewModel chipViewModel, bool isChannelColumnVisible)
        {
            var chipColumnsOffset = _currentColumnAnchorIndex;
            AddRow(worksheet, "Flow cell");
            if (isChannelColumnVisible)
            {
                AddCurrentAnchorIndex(-1, 1);
                AddRow(worksheet, "Channel");
            }

            AddCurrentAnchorIndex(-1, 1);
            AddRow(worksheet, "Included");
            AddCurrentAnchorIndex(-1, 1);
            AddRow(worksheet, "Sensorgram type");
            AddCurrentAnchorIndex(-1, 1);
            AddRow(worksheet, "Ligand");
            AddCurrentAnchorIndex(-1, 1);
            AddRow(worksheet, "MW (Da)");
            AddCurrentAnchorIndex(-1, 1);
            AddRow(worksheet, "Level (RU)");
            AddCurrentAnchorIndex(-1, 1);
            AddRow(worksheet, "Run name");
            AddCurrentAnchorIndex(-1, 1);
            // The last heading is the DateText of the first flow cell, read by index.
            AddRow(worksheet, chipViewModel.FlowCells[0].DateText);

            _currentColumnAnchorIndex = chipColumnsOffset;
        }

        /// <summary>
        /// Writes one table row in the same column order as the headers, moving right cell by cell.
        /// The caller resets the column afterwards.
        /// </summary>
        private void ExportRunDetailsChipFlowCellChannel(SpreadsheetWorksheet worksheet, int flowCellNumber, int channelNumber, EvaluationPropertiesChannelPropertiesViewModel channelProperties, bool isChannelColumnVisible)
        {
            AddRow(worksheet, flowCellNumber);
            if (isChannelColumnVisible)
            {
                AddCurrentAnchorIndex(-1, 1);
                AddRow(worksheet, channelNumber);
            }

            AddCurrentAnchorIndex(-1, 1);
            AddRow(worksheet, ToYesNo(channelProperties.IncludeIsChecked));
            AddCurrentAnchorIndex(-1, 1);
            AddRow(worksheet, channelProperties.SelectedCurveType.ToString());
            AddCurrentAnchorIndex(-1, 1);
            AddRow(worksheet, channelProperties.Ligand);
            AddCurrentAnchorIndex(-1, 1);
            if (channelProperties.WeightAsNumber.HasValue)
            {
                AddRow(worksheet, channelProperties.WeightAsNumber.Value);
            }
            else
            {
                // A missing weight writes nothing but still advances the row, so the next -1 step
                // keeps later cells on this row and this cell stays empty.
                AddRow();
            }
            AddCurrentAnchorIndex(-1, 1);
            if (channelProperties.LevelAsNumber.HasValue)
            {
                AddRow(worksheet, channelProperties.LevelAsNumber.Value);
            }
            else
            {
                // Same as for the weight: an empty cell that keeps the following cells aligned.
                AddRow();
            }
            AddCurrentAnchorIndex(-1, 1);
            AddRow(worksheet, channelProperties.ImmobilizationRunName);
            AddCurrentAnchorIndex(-1, 1);
            AddRow(worksheet, channelProperties.Timestamp);
        }

        private static string ToYesNo(bool value)
        {
            return value ? "Yes" : "No";
        }

        /// <summary>
        /// Writes one text cell at the cursor and moves down a row without changing the column. The
        /// overloads below follow the same pattern, filling the columns to the right of the cursor.
        /// </summary>
        private void AddRow(SpreadsheetWorksheet worksheet, string cellText)
        {
            worksheet.InsertCell(_currentRowAnchorIndex, _currentColumnAnchorIndex, cellText);
            const int rowOffset = 1;
            AddCurrentAnchorIndex(rowOffset, 0);
        }

        /// <summary>
        /// Like the text overload, but passes the bold flag through; the callers here pass false.
        /// </summary>
        private void AddRow(SpreadsheetWorksheet worksheet, string cellText, bool isBold)
        {
            worksheet.InsertCell(_currentRowAnchorIndex, _currentColumnAnchorIndex, cellText, isBold);
            const int rowOffset = 1;
            AddCurrentAnchorIndex(rowOffset, 0);
        }

        private void AddRow(SpreadsheetWorksheet worksheet, int cellValue)
        {
            worksheet.InsertCell(_currentRowAnchorIndex, _currentColumnAnchorIndex, cellValue);
            const int rowOffset = 1;
            AddCurrentAnchorIndex(rowOffset, 0);
        }

        /// <summary>
        /// The value is passed with the "0.0" format string.
        /// </summary>
        private void AddRow(SpreadsheetWorksheet worksheet, double cellValue)
        {
            worksheet.InsertCell(_currentRowAnchorIndex, _currentColumnAnchorIndex, cellValue, "0.0");
            const int rowOffset = 1;
            AddCurrentAnchorIndex(rowOffset, 0);
        }

        private void AddRow(SpreadsheetWorksheet worksheet, string leftText, string rightText)
        {
            worksheet.InsertCell(_currentRowAnchorIndex, _currentColumnAnchorIndex, leftText);
            worksheet.InsertCell(_currentRowAnchorIndex, _currentColumnAnchorIndex + 1, rightText);
            const int rowOffset = 1;
            AddCurrentAnchorIndex(rowOffset, 0);
        }

        private void AddRow(SpreadsheetWorksheet worksheet, string leftText, int rightValue)
        {
            worksheet.InsertCell(_currentRowAnchorIndex, _currentColumnAnchorIndex, leftText);
            worksheet.InsertCell(_currentRowAnchorIndex, _currentColumnAnchorIndex + 1, rightValue);
            const int rowOffset = 1;
            AddCurrentAnchorIndex(rowOffset, 0);
        }

        private void AddRow(SpreadsheetWorksheet worksheet, string leftText, int middleValue, string rightText)
        {
            worksheet.InsertCell(_currentRowAnchorIndex, _currentColumnAnchorIndex, leftText);
            worksheet.InsertCell(_currentRowAnchorIndex, _currentColumnAnchorIndex + 1, middleValue);
            worksheet.InsertCell(_currentRowAnchorIndex, _currentColumnAnchorIndex + 2, rightText);
            const int rowOffset = 1;
            AddCurrentAnchorIndex(rowOffset, 0);
        }

        /// <summary>
        /// Label, number with the "0.0" format, and unit text in three neighbouring cells.
        /// </summary>
        private void AddRow(SpreadsheetWorksheet worksheet, string leftText, float middleValue, string rightText)
        {
            worksheet.InsertCell(_currentRowAnchorIndex, _currentColumnAnchorIndex, leftText);
            worksheet.InsertCell(_currentRowAnchorIndex, _currentColumnAnchorIndex + 1, middleValue, "0.0");
            worksheet.InsertCell(_currentRowAnchorIndex, _currentColumnAnchorIndex + 2, rightText);
            const int rowOffset = 1;
            AddCurrentAnchorIndex(rowOffset, 0);
        }

        private void AddRow(SpreadsheetWorksheet worksheet, string leftText, string middleText, string rightText)
        {
            worksheet.InsertCell(_currentRowAnchorIndex, _currentColumnAnchorIndex, leftText);
            worksheet.InsertCell(_currentRowAnchorIndex, _currentColumnAnchorIndex + 1, middleText);
            worksheet.InsertCell(_currentRowAnchorIndex, _currentColumnAnchorIndex + 2, rightText);
            const int rowOffset = 1;
            AddCurrentAnchorIndex(rowOffset, 0);
        }

        private void AddRow(SpreadsheetWorksheet worksheet, int leftValue, string middleText, string rightText)
        {
            worksheet.InsertCell(_currentRowAnchorIndex, _currentColumnAnchorIndex, leftValue);
            worksheet.InsertCell(_currentRowAnchorIndex, _currentColumnAnchorIndex + 1, middleText);
            worksheet.InsertCell(_currentRowAnchorIndex, _currentColumnAnchorIndex + 2, rightText);
            const int rowOffset = 1;
            AddCurrentAnchorIndex(rowOffset, 0);
        }

        /// <summary>
        /// Five neighbouring cells, used for the signature table's header and rows.
        /// </summary>
        private void AddRow(SpreadsheetWorksheet worksheet, string leftValue, string middleLeftValue, string middleValue, string middleRightValue, string rightValue)
        {
            worksheet.InsertCell(_currentRowAnchorIndex, _currentColumnAnchorIndex, leftValue);
            worksheet.InsertCell(_currentRowAnchorIndex, _currentColumnAnchorIndex + 1, middleLeftValue);
            worksheet.InsertCell(_currentRowAnchorIndex, _currentColumnAnchorIndex + 2, middleValue);
            worksheet.InsertCell(_currentRowAnchorIndex, _currentColumnAnchorIndex + 3, middleRightValue);
            worksheet.InsertCell(_currentRowAnchorIndex, _currentColumnAnchorIndex + 4, rightValue);
            const int rowOffset = 1;
            AddCurrentAnchorIndex(rowOffset, 0);
        }

        /// <summary>
        /// Moves down a row without writing. This leaves an empty row or, after a -1 step, an empty
        /// cell.
        /// </summary>
        private void AddRow()
        {
            const int rowOffset = 1;
            AddCurrentAnchorIndex(rowOffset, 0);
        }

        /// <summary>
        /// Absolute placement, used for the title, the early return in the details and the start of
        /// the run blocks.
        /// </summary>
        private void SetCurrentAnchorIndex(int offsetRow, int offsetColumn)
        {
            _currentRowAnchorIndex = offsetRow;
            _currentColumnAnchorIndex = offsetColumn;
        }

        /// <summary>
        /// Relative move; negative values move up or left.
        /// </summary>
        private void AddCurrentAnchorIndex(int offsetRow, int offsetColumn)
        {
            _currentRowAnchorIndex += offsetRow;
            _currentColumnAnchorIndex += offsetColumn;
        }
    }
}
