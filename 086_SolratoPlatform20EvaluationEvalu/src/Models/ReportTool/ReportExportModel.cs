/*
 * Carries everything a report formatter needs for one export: author, evaluation data, settings,
 * and whether the evaluation comes from a published procedure. Image requests go straight to the
 * IReportToolImageCreator given at construction, so the formatter pulls chart, legend, thumbnail,
 * shape and status images as it lays out the document. The property methods build ordered
 * label/value lists for the report's info tables. They are iterators, so none of their lookups or
 * indexing runs until the result is enumerated. PropertyPair is the plain label/value holder they
 * return.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.ReportTool
{
    public class ReportExportModel
    {
        /// <summary>
        /// Every image method forwards to this creator and keeps nothing cached here.
        /// </summary>
        private readonly IReportToolImageCreator _imageCreator;
        public string AuthorName { get; }
        public ReportEvaluation ReportEvaluation { get; }
        public ReportToolSettingsModel Settings { get; }
        public bool IsPublishedProcedure { get; }

        public ReportExportModel(
            string authorName,
            ReportEvaluation reportEvaluation,
            ReportToolSettingsModel settings,
            bool isPublishedProcedure,
            IReportToolImageCreator imageCreator)
        {
            AuthorName = authorName;
            _imageCreator = imageCreator;
            ReportEvaluation = reportEvaluation;
            Settings = settings;
            IsPublishedProcedure = isPublishedProcedure;
        }

        internal Stream ShapeImage(ChartPointShape shape, Color color)
        {
            return _imageCreator.CreateShapeImage(shape, color);
        }

        public Stream ResultStatusImage(ReportResultStatusType status)
        {
            return _imageCreator.ResultStatusImage(status);
        }

        internal Stream ThumbnailImage(int width, int height, string itemName, int thumbnailIndex)
        {
            return _imageCreator.CreateThumbnail(width, height, itemName, thumbnailIndex);
        }

        /// <summary>
        /// The size, indexes and chart-kind flags go unchanged to the image creator, which picks
        /// the chart from them.
        /// </summary>
        internal Stream ChartImage(int width, int height, string itemName, int groupIndex, int chartIndex, bool isOnOffRateChart, bool isKdChart)
        {
            return _imageCreator.CreateChart(width, height, itemName, groupIndex, chartIndex, isOnOffRateChart, isKdChart);
        }

        internal Stream LegendImage(int width, int height, string itemName, int groupIndex, int chartIndex, bool isOnOffrateChart, bool isKdChart)
        {
            return _imageCreator.CreateLegend(width, height, itemName, groupIndex, chartIndex, isOnOffrateChart, isKdChart);
        }

        public IEnumerable<PropertyPair> PublishedProcedurePropertiesToShow()
        {
            // Yields nothing for an evaluation that is not tied to a published procedure, so
            // PublishedProcedureInfo is read only when the flag is set.
            if (!IsPublishedProcedure)
            {
                yield break;
            }
            var procedure = ReportEvaluation.EvaluationProperties.EvaluationInfo.PublishedProcedureInfo;
            yield return new PropertyPair("Name", procedure.Name);
            yield return new PropertyPair("Revision", procedure.VersionNumber.ToString());
            yield return new PropertyPair("Path", procedure.Path);
            // Names and dates go through ExportFormatting so every property table uses the same
            // name-with-id and date layouts.
            yield return new PropertyPair("Created by", ExportFormatting.FormatNameAndId(procedure.CreatedByFullName, procedure.CreatedByIdentityName));
            yield return new PropertyPair("Effective date", ExportFormatting.FormatDateAndTime(procedure.EffectiveDate));
        }

        public IEnumerable<PropertyPair> EvaluationPropertiesToShow()
        {
            // When the settings switch this off, the caller gets an empty sequence with zero
            // pairs, not a null.
            if (!Settings.IncludeEvaluationProperties)
            {
                yield break;
            }
            var evaluationInfo = ReportEvaluation.EvaluationProperties.EvaluationInfo;
            yield return new PropertyPair("Name", evaluationInfo.Name);
            // A version row appears only for published-procedure evaluations, so the table has
            // eight rows in that case and seven otherwise.
            if (IsPublishedProcedure)
            {
                yield return new PropertyPair("Version", evaluationInfo.Version);
            }
            yield return new PropertyPair("Path", evaluationInfo.Path);
            yield return new PropertyPair("Modified by", ExportFormatting.FormatNameAndId(evaluationInfo.ModifiedBy, evaluationInfo.IdentityName));
            yield return new PropertyPair("Date modified", ExportFormatting.FormatDateAndTime(evaluationInfo.DateModified));
            yield return new PropertyPair("Created with", evaluationInfo.SoftwareName + " " + evaluationInfo.SoftwareVersion);
            yield return new PropertyPair("Server name", evaluationInfo.DatabaseServerName);
            yield return new PropertyPair("Database id", evaluationInfo.DatabaseId);
        }

        public IEnumerable<PropertyPair> RunPropertiesToShow(int runIndex)
        {
            // DetailedRunInfos and EvaluationRunInfos are indexed in parallel, so runIndex must be
            // valid in both; an out-of-range index throws when enumeration starts, not when this
            // method is called.
            var run = ReportEvaluation.EvaluationProperties.DetailedRunInfos[runIndex];
            var info = ReportEvaluation.EvaluationProperties.EvaluationRunInfos[runIndex];
            yield return new PropertyPair("Name", run.Name);
            yield return new PropertyPair("Path", run.Path);
            yield return new PropertyPair("Created by", ExportFormatting.FormatNameAndId(run.CreatedBy, info.IdentityName));
            // Procedure and method rows are added only when the run's method is visible and the
            // text is not blank, so a run can list neither, one, or both.
            if (run.IsRunMethodVisible && !string.IsNullOrWhiteSpace(run.RunProcedure))
            {
                yield return new PropertyPair("Procedure", run.RunProcedure);
            }
            if (run.IsRunMethodVisible && !string.IsNullOrWhiteSpace(run.RunMethod))
            {
                yield return new PropertyPair("Method", run.RunMethod);
            }
            yield return new PropertyPair("Instrument type/ID", run.InstrumentType + "/" + run.InstrumentId);
            yield return new PropertyPair("Cycles", run.CyclesCount.ToString());
            // A missing rate shows as an empty value; a rate of 10 shows as 10 Hz.
            yield return new PropertyPair("Data collection rate", !run.DataCollectionRate.HasValue ? "" : $"{run.DataCollectionRate.ToString()} Hz");
            yield return new PropertyPair("Running buffer", run.RunningBuffer);
            yield return new PropertyPair("Start time", ExportFormatting.FormatDateAndTime(run.StartTime));
            yield return new PropertyPair("End time", ExportFormatting.FormatDateAndTime(run.EndTime));
        }

        public IEnumerable<PropertyPair> ChipPropertiesToShow(int runIndex)
        {
            // Chip details come from the same DetailedRunInfos entry as the run table, so runIndex
            // has the same valid range.
            var run = ReportEvaluation.EvaluationProperties.DetailedRunInfos[runIndex];
            yield return new PropertyPair("Chip id", run.ChipInfo.Name);
            yield return new PropertyPair("Chip type", run.ChipInfo.ChipType);
            yield return new PropertyPair("Lot number", run.ChipInfo.LotNumber);
            yield return new PropertyPair("First dock date", ExportFormatting.FormatDateAndTime(run.ChipInfo.FirstDockDate));
        }
    }

    /// <summary>
    /// An immutable label and value shown as one row of a property table; the constructor stores
    /// whatever it is given without checks.
    /// </summary>
    public class PropertyPair
    {
        public string Name { get; }
        public string Value { get; }

        public PropertyPair(string name, string value)
        {
            Name = name;
            Value = value;
        }
    }
}
