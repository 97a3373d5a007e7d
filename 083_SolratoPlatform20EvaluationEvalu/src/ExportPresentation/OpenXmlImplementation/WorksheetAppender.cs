/*
 * Lays out chart data series in a worksheet, using two adjacent columns per series with the series
 * name above its y column. StartNewDataSeries must come before the first InsertDatapoint, since it
 * moves to the next column pair and resets the row. Cells are buffered without saving until Save
 * is called. Callers read SeriesXColumn and SeriesYColumn after starting a series to refer to its
 * columns.
 */
using System;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Expressions;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportPresentation.OpenXmlImplementation
{
    internal sealed class WorksheetAppender
    {
        public WorksheetAppender(SpreadsheetWorksheet worksheet)
        {
            Worksheet = worksheet ?? throw new ArgumentNullException(nameof(worksheet));
            ColumnIndexer = new ExcelColumnIndexer();
        }

        private ExcelColumnIndexer ColumnIndexer { get; }

        private SpreadsheetWorksheet Worksheet { get; }

        public string SeriesXColumn { get; private set; }
        public string SeriesYColumn { get; private set; }

        private int CurrentRowIndex { get; set; } = -1;
        private int CurrentSeriesIndex { get; set; } = -1;

        public void StartNewDataSeries(string name)
        {
            CurrentSeriesIndex++;
            CurrentRowIndex = 1; // first row will be the series name, all data points will then be at rowIndex*+1
            // Series 0 gets its name at row 0, column 1, and its points in columns 0 and 1 from
            // row 1 on; series 1 uses columns 2 and 3 in the same way.
            Worksheet.InsertCellWithoutSaving(0, CurrentSeriesIndex * 2 + 1, name);

            // Two consecutive values are drawn from the indexer per series, so the indexer
            // advances in step with CurrentSeriesIndex.
            SeriesXColumn = ColumnIndexer.next();
            SeriesYColumn = ColumnIndexer.next();
        }

        public void InsertDatapoint(double x, double y)
        {
            Worksheet.InsertCellWithoutSaving(CurrentRowIndex, CurrentSeriesIndex * 2, x, null);
            Worksheet.InsertCellWithoutSaving(CurrentRowIndex, CurrentSeriesIndex * 2 + 1, y, null);
            CurrentRowIndex++;
        }

        public void Save()
        {
            Worksheet.Save();
        }
    }
}
