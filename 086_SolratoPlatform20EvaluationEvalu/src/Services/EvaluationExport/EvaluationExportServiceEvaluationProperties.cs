/*
 * Builds a properties worksheet with a private row/column cursor: every AddRow writes at the
 * cursor and moves down one row, keeping the column. It has no base class and its cursor is
 * separate from the item exporters' anchor. ExportEvaluation resets the cursor and writes the
 * title, then the evaluation details and then one block per run. Side-by-side columns are made by
 * saving the start row, writing one column, restoring the row and shifting the column. Every block
 * must put the column back where it began, or later blocks drift to the right.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.MethodSummary;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet;
using Solrato.Platform20.Evaluation.RunPropertiesEditor.ViewModels;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Services.EvaluationExport
{
    public class EvaluationExportServiceEvaluationProperties
    {
        /// <summary>
        /// Row of the next cell to write. AddRow moves it down, and the block methods rewind it to
        /// lay columns side by side.
        /// </summary>
        private int _currentRowAnchorIndex;

        /// <summary>
        /// Column of the next cell. Block methods shift it right for extra columns and must shift
        /// it back by the same amount before returning.
        /// </summary>
        private int _currentColumnAnchorIndex;

        /// <summary>
        /// ShownItem is cast directly, so a shown item of another type throws InvalidCastException.
        /// The title takes row 0 and row 1 is left blank, so details start on row 2.
        /// </summary>
        public void ExportEvaluation(string itemName, EvaluationPropertiesViewModel propertiesViewModel,
            ConnectionStringParser connectionStringParser, SpreadsheetWorkbook workbook)
        {

            var worksheet = workbook.AddWorksheet(itemName);
            SetCurrentAnchorIndex(0, 0);

            AddRow(worksheet, itemName);
            AddRow();
            ExportEvaluationDetails((EvaluationPropertiesDetailsViewModel)propertiesViewModel.ShownItem, connectionStringParser, worksheet);
            ExportRunDetails(propertiesViewModel.RunItems, worksheet);
        }

        /// <summary>
        /// Writes procedure, evaluation and software at the cursor's column, and the run list three
        /// columns to the right from the same start row. The row then drops below the longer of the
        /// two columns. Example outside a regulated procedure: the left column runs from row 2 to
        /// row 9, so firstColumnEnd is 11. One unnumbered run fills rows 2–6 plus a blank row,
        /// leaving the row at 7. It is raised to 11.
        /// </summary>
        private void ExportEvaluationDetails(EvaluationPropertiesDetailsViewModel detailsViewModel,
            ConnectionStringParser connectionStringParser, SpreadsheetWorksheet worksheet)
        {
            var firstColumnStart = _currentRowAnchorIndex;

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
            AddRow(worksheet, "Name", detailsViewModel.EvaluationName);
            if (detailsViewModel.IsGxPPublishedProcedure)
            {
                if (detailsViewModel.EvaluationVersionAsNumber.HasValue)
                {
                    AddRow(worksheet, "Version", detailsViewModel.EvaluationVersionAsNumber.Value);
                }
                else
                {
                    AddRow(worksheet, "Version");
                }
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

            // The extra 1 makes the block end with one blank row after the software version when
            // the left column is the longer one.
            var firstColumnEnd = 1 + _currentRowAnchorIndex;

            _currentRowAnchorIndex = firstColumnStart;
            AddCurrentAnchorIndex(0, 3);

            AddRow(worksheet, "Run(s) in this evaluation");

            foreach (var run in detailsViewModel.Runs)
            {
                // Numbered runs use three cells (number, label, value), with the number only on
                // the first line. Unnumbered runs use label and value only.
                if (run.RunNumberVisible)
                {
                    AddRow(worksheet, run.RunNumber, "Name", run.RunName);
                    AddRow(worksheet, string.Empty, "Path", run.RunFolderPath);
                    AddRow(worksheet, string.Empty, "Created by", run.CreatedBy);
                    if (run.IsGxPPublishedProcedure)
                    {
                        AddRow(worksheet, string.Empty, "User id", run.IdentityName);
                    }
                    AddRow(worksheet, string.Empty, "Date created", run.CreatedOn);
                }
                else
                {
                    AddRow(worksheet, "Name", run.RunName);
                    AddRow(worksheet, "Path", run.RunFolderPath);
                    AddRow(worksheet, "Created by", run.CreatedBy);
                    if (run.IsGxPPublishedProcedure)
                    {
                        AddRow(worksheet, "User id", run.IdentityName);
                    }
                    AddRow(worksheet, "Date created", run.CreatedOn);
                }

                AddRow();
            }

            // Drops the row only when the run column ended above the left column's end. A longer
            // run list keeps its own end row.
            if (_currentRowAnchorIndex < firstColumnEnd)
            {
                _currentRowAnchorIndex = firstColumnEnd;
            }

            AddCurrentAnchorIndex(0, -3);
        }

        /// <summary>
        /// Each run gets its name, then the header, chip and method summary blocks, each followed
        /// by a blank row. All three blocks start at the cursor's column and return to it.
        /// </summary>
        private void ExportRunDetails(IEnumerable<EvaluationRunViewModel> runViewModels, SpreadsheetWorksheet worksheet)
        {
            foreach (var runViewModel in runViewModels)
            {
                AddRow(worksheet, runViewModel.Name);
                ExportRunDetailsHeader(worksheet, runViewModel.RunDetailsViewModel.HeaderViewModel);
                AddRow();
                ExportRunDetailsChip(worksheet, runViewModel.RunDetailsViewModel.ChipViewModel);
                AddRow();
                ExportRunMethodSummary(worksheet, runViewModel.RunDetailsViewModel.HeaderViewModel);
                AddRow();
            }
        }

        /// <summary>
        /// Writes no heading at all when there is no method summary.
        /// </summary>
        private void ExportRunMethodSummary(SpreadsheetWorksheet worksheet, EvaluationPropertiesRunDetailsHeaderViewModel headerViewModel)
        {
            var runMethodSummary = headerViewModel.RunMethodSummary;

            if (runMethodSummary == null)
            {
                return;
            }

            AddRow(worksheet, "Method summary");

            foreach (var assayStep in runMethodSummary.AssayStepSummaries)
            {
                string text;
                // The step line is "<cycles> <name> " with the cycle count in the current culture
                // and a trailing space. It is not bold.
                AddRow(worksheet, assayStep.NumberOfCycles.ToString(CultureInfo.CurrentCulture) + " " + assayStep.Name + " ", false);
                text = "";
                var valueIndex = 0;

                foreach (var val in assayStep.Values) {
                    text += val;

                    // Every value but the last gets a separator after it, by position.
                    if (++valueIndex < assayStep.Values.Count()) {
                        text += ", ";
                    }
                }

                // With values, the cursor moves back up to the step line and one column right, so
                // the joined values sit beside the step name. Values "a", "b" become "a, b".
                // Without values it only shifts right, staying on the row below the step.
                if (!string.IsNullOrEmpty(text))
                {
                    AddCurrentAnchorIndex(-1, 1);
                    AddRow(worksheet, text);
                }
                else {
                    AddCurrentAnchorIndex(0, 1);
                }

                // Each command takes two rows in the shifted column: its name, then its joined
                // values. An empty value list still takes a row and writes an empty cell.
                foreach (CommandSummary command in assayStep.Commands) {
                    AddRow(worksheet, command.CommandName, false);
                    string commandValuesString = "";
                    var commandValueIndex = 0;

                    foreach (string value in command.Values) {
                        commandValuesString += value;
                        if (++commandValueIndex < command.Values.Count()) {
                            commandValuesString += ", ";
                        }
                    }

                    AddRow(worksheet, commandValuesString);

                }
                // Undoes the one-column shift so the next step starts in the original column.
                AddCurrentAnchorIndex(0, -1);
            }
        }

        /// <summary>
        /// Lays out four groups side by side starting at row R and column C. Chip info is at C
        /// (rows R..R+4) and run info at C+3. Cycles, rate, buffer and instrument id are at C+6 and
        /// the times at C+10, both from row R+1. The cursor ends at row R+5, column C.
        /// </summary>
        private void ExportRunDetailsHeader(SpreadsheetWorksheet worksheet, EvaluationPropertiesRunDetailsHeaderViewModel headerViewModel)
        {
            var firstColumnStart = _currentRowAnchorIndex;
            AddRow(worksheet, "Chip information");
            AddRow(worksheet, "Chip type", headerViewModel.ChipInfoType);
            AddRow(worksheet, "Chip id", headerViewModel.ChipInfoName);
            AddRow(worksheet, "Lot number", headerViewModel.ChipInfoLotNumber);
            AddRow(worksheet, "First dock date", headerViewModel.ChipInfoFirstDockTime);

            _currentRowAnchorIndex = firstColumnStart;
            AddCurrentAnchorIndex(0, 3);

            AddRow(worksheet, "Run information");
            AddRow(worksheet, "Name", headerViewModel.RunInfoName);
            AddRow(worksheet, "Path", headerViewModel.RunInfoFolderPath);
            if (headerViewModel.ShowMethodInfo)
            {
                AddRow(worksheet, headerViewModel.MethodOrProcedureHeader, headerViewModel.RunInfoMethodOrProcedureName);
            }
            AddRow(worksheet, "Instrument type", headerViewModel.InstrumentType);

            _currentRowAnchorIndex = firstColumnStart;
            AddCurrentAnchorIndex(1, 3);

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
                // A whole rate is rounded and written as an int, so 10.0 appears as 10. A
                // fractional rate such as 10.5 uses the overload that applies a "0.0" number
                // format. The unit goes in the third cell.
                if (headerViewModel.IsDataCollectionRateInteger())
                {
                    AddRow(worksheet, "Data collection rate", (int) Math.Round(headerViewModel.RunInfoDataCollectionRateAsNumber.Value, MidpointRounding.AwayFromZero), "Hz");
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

            _currentRowAnchorIndex = firstColumnStart;
            AddCurrentAnchorIndex(1, 4);

            AddRow(worksheet, "Start", headerViewModel.RunInfoStartTime);
            AddRow(worksheet, "End", headerViewModel.RunInfoEndTime);
            AddRow(worksheet, "Created by", headerViewModel.RunInfoCreatedBy);
            AddRow(worksheet, "Date created", headerViewModel.RunInfoCreatedOn);

            // Undoes the +3, +3 and +4 column shifts made above.
            AddCurrentAnchorIndex(0, -10);
        }

        /// <summary>
        /// Despite its name, startRow holds the column anchor. It is restored after each flow cell
        /// so every flow cell block begins in the same column.
        /// </summary>
        private void ExportRunDetailsChip(SpreadsheetWorksheet worksheet, EvaluationPropertiesRunDetailsChipViewModel chipViewModel)
        {
            var startRow = _currentColumnAnchorIndex;
            foreach (var flowCellViewModel in chipViewModel.FlowCells)
            {
                ExportRunDetailsChipFlowCell(worksheet, flowCellViewModel.FlowCellName,
                    flowCellViewModel.CurveTypeSelectionVisible, flowCellViewModel.DateText);

                foreach (var channelViewModel in flowCellViewModel.Channels)
                {
                    ExportRunDetailsChipChannel(worksheet, channelViewModel.ChannelNumber,
                        channelViewModel.CurveTypeSelectionVisible, channelViewModel);
                }

                _currentColumnAnchorIndex = startRow;
                // A flow cell column has 7 rows, or 8 with the sensorgram type, and each writer
                // returns to its top row. Moving down 8, or 9, leaves one blank row before the
                // next flow cell.
                AddCurrentAnchorIndex(8, 0);

                if (flowCellViewModel.CurveTypeSelectionVisible)
                {
                    AddCurrentAnchorIndex(1, 0);
                }
            }
        }

        /// <summary>
        /// Writes the label column for one flow cell, then moves back to its top row and one column
        /// right, where the first channel column goes.
        /// </summary>
        private void ExportRunDetailsChipFlowCell(SpreadsheetWorksheet worksheet, string name, bool showCurveType,
            string dateText)
        {
            AddRow(worksheet, name);
            AddRow(worksheet, "Include");
            if (showCurveType)
            {
                AddRow(worksheet, "Sensorgram type");
            }
            AddRow(worksheet, "Ligand");
            AddRow(worksheet, "MW (Da)");
            AddRow(worksheet, "Level (RU)");
            AddRow(worksheet, "Run name");
            AddRow(worksheet, dateText);

            // Seven rows were written, or eight with the sensorgram row, so this rewinds by that
            // many.
            AddCurrentAnchorIndex(-7, 1);

            if (showCurveType)
            {
                AddCurrentAnchorIndex(-1, 0);
            }
        }

        /// <summary>
        /// Writes one channel's values in the same row order as the flow cell labels. Missing
        /// weight or level leave an empty row, so later values still line up with their labels.
        /// </summary>
        private void ExportRunDetailsChipChannel(SpreadsheetWorksheet worksheet, int name, bool showCurveType,
            EvaluationPropertiesChannelPropertiesViewModel channelProperties)
        {
            AddRow(worksheet, name);
            AddRow(worksheet, ToYesNo(channelProperties.IncludeIsChecked));
            if (showCurveType)
            {
                AddRow(worksheet, channelProperties.SelectedCurveType.ToString());
            }
            AddRow(worksheet, channelProperties.Ligand);
            if (channelProperties.WeightAsNumber.HasValue)
            {
                AddRow(worksheet, channelProperties.WeightAsNumber.Value);
            }
            else
            {
                AddRow();
            }
            if (channelProperties.LevelAsNumber.HasValue)
            {
                AddRow(worksheet, channelProperties.LevelAsNumber.Value);
            }
            else
            {
                AddRow();
            }
            AddRow(worksheet, channelProperties.ImmobilizationRunName);
            AddRow(worksheet, channelProperties.Timestamp);

            // Rewinds to the top row and steps right for the next channel. The rewind relies on
            // this channel's showCurveType matching how many rows it wrote.
            AddCurrentAnchorIndex(-7, 1);

            if (showCurveType)
            {
                AddCurrentAnchorIndex(-1, 0);
            }
        }

        private static string ToYesNo(bool value)
        {
            return value ? "Yes" : "No";
        }

        /// <summary>
        /// Every AddRow overload writes its cells at the cursor row, in the current column and the
        /// columns to its right. It then moves down one row and keeps the column.
        /// </summary>
        private void AddRow(SpreadsheetWorksheet worksheet, string cellText)
        {
            worksheet.InsertCell(_currentRowAnchorIndex, _currentColumnAnchorIndex, cellText);
            AddCurrentAnchorIndex(1, 0);
        }

        private void AddRow(SpreadsheetWorksheet worksheet, string cellText, bool isBold)
        {
            worksheet.InsertCell(_currentRowAnchorIndex, _currentColumnAnchorIndex, cellText, isBold);
            AddCurrentAnchorIndex(1, 0);
        }

        private void AddRow(SpreadsheetWorksheet worksheet, int cellValue)
        {
            worksheet.InsertCell(_currentRowAnchorIndex, _currentColumnAnchorIndex, cellValue);
            AddCurrentAnchorIndex(1, 0);
        }

        /// <summary>
        /// Doubles are written with a "0.0" number format. Ints use the overload without a format.
        /// </summary>
        private void AddRow(SpreadsheetWorksheet worksheet, double cellValue)
        {
            worksheet.InsertCell(_currentRowAnchorIndex, _currentColumnAnchorIndex, cellValue, "0.0");
            AddCurrentAnchorIndex(1, 0);
        }

        private void AddRow(SpreadsheetWorksheet worksheet, string leftText, string rightText)
        {
            worksheet.InsertCell(_currentRowAnchorIndex, _currentColumnAnchorIndex, leftText);
            worksheet.InsertCell(_currentRowAnchorIndex, _currentColumnAnchorIndex + 1, rightText);
            AddCurrentAnchorIndex(1, 0);
        }

        private void AddRow(SpreadsheetWorksheet worksheet, string leftText, int rightValue)
        {
            worksheet.InsertCell(_currentRowAnchorIndex, _currentColumnAnchorIndex, leftText);
            worksheet.InsertCell(_currentRowAnchorIndex, _currentColumnAnchorIndex + 1, rightValue);
            AddCurrentAnchorIndex(1, 0);
        }

        private void AddRow(SpreadsheetWorksheet worksheet, string leftText, int middleValue, string rightText)
        {
            worksheet.InsertCell(_currentRowAnchorIndex, _currentColumnAnchorIndex, leftText);
            worksheet.InsertCell(_currentRowAnchorIndex, _currentColumnAnchorIndex + 1, middleValue);
            worksheet.InsertCell(_currentRowAnchorIndex, _currentColumnAnchorIndex + 2, rightText);
            AddCurrentAnchorIndex(1, 0);
        }

        private void AddRow(SpreadsheetWorksheet worksheet, string leftText, float middleValue, string rightText)
        {
            worksheet.InsertCell(_currentRowAnchorIndex, _currentColumnAnchorIndex, leftText);
            worksheet.InsertCell(_currentRowAnchorIndex, _currentColumnAnchorIndex + 1, middleValue, "0.0");
            worksheet.InsertCell(_currentRowAnchorIndex, _currentColumnAnchorIndex + 2, rightText);
            AddCurrentAnchorIndex(1, 0);
        }

        private void AddRow(SpreadsheetWorksheet worksheet, string leftText, string middleText, string rightText)
        {
            worksheet.InsertCell(_currentRowAnchorIndex, _currentColumnAnchorIndex, leftText);
            worksheet.InsertCell(_currentRowAnchorIndex, _currentColumnAnchorIndex + 1, middleText);
            worksheet.InsertCell(_currentRowAnchorIndex, _currentColumnAnchorIndex + 2, rightText);
            AddCurrentAnchorIndex(1, 0);
        }

        private void AddRow(SpreadsheetWorksheet worksheet, int leftValue, string middleText, string rightText)
        {
            worksheet.InsertCell(_currentRowAnchorIndex, _currentColumnAnchorIndex, leftValue);
            worksheet.InsertCell(_currentRowAnchorIndex, _currentColumnAnchorIndex + 1, middleText);
            worksheet.InsertCell(_currentRowAnchorIndex, _currentColumnAnchorIndex + 2, rightText);
            AddCurrentAnchorIndex(1, 0);
        }

        /// <summary>
        /// Leaves the current row empty and moves to the next one.
        /// </summary>
        private void AddRow()
        {
            AddCurrentAnchorIndex(1, 0);
        }

        private void SetCurrentAnchorIndex(int offsetRow, int offsetColumn)
        {
            _currentRowAnchorIndex = offsetRow;
            _currentColumnAnchorIndex = offsetColumn;
        }

        private void AddCurrentAnchorIndex(int offsetRow, int offsetColumn)
        {
            _currentRowAnchorIndex += offsetRow;
            _currentColumnAnchorIndex += offsetColumn;
        }
    }
}
