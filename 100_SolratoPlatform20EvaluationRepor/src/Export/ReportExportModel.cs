using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Media;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;

namespace Solrato.Platform20.Evaluation.ReportToolBusiness.Models.Export
{
    /// <summary>
    /// A Model containing all information necessary for an export.
    /// </summary>
    public class ReportExportModel
    {
        /// <summary>
        /// Images are made on demand, at export time, by the supplied creator; this model holds no
        /// image data.
        /// </summary>
        private readonly IReportToolImageCreator _imageCreator;

        /// <summary>
        /// Get the name of the author that is exporting this content.
        /// </summary>
        public string AuthorName { get; }

        /// <summary>
        /// Get the DTO containing the evaluation information used to generate the report.
        /// </summary>
        public ReportEvaluation ReportEvaluation { get; }

        /// <summary>
        /// Get the export settings used to generate the report.
        /// </summary>
        public ReportToolSettingsModel Settings { get; }

        /// <summary>
        /// Get whether the report export is coming from a published process.
        /// </summary>
        public bool IsPublishedProcedure { get; }

        /// <summary>
        /// Create a model for an export.
        /// </summary>
        /// <param name="authorName">The name of the person exporting this report.</param>
        /// <param name="reportEvaluation">The Domain Transfer Object with the evaluation information.</param>
        /// <param name="settings">The export settings.</param>
        /// <param name="isPublishedProcedure">Whether the export is coming from a published process.</param>
        /// <param name="imageCreator">A class capable of generating all images needed for the export.</param>
        public ReportExportModel(string authorName, ReportEvaluation reportEvaluation, ReportToolSettingsModel settings, bool isPublishedProcedure, IReportToolImageCreator imageCreator)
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

        /// <summary>
        /// Generate an image of a status icon.
        /// </summary>
        /// <param name="status">The status to be shown as an image.</param>
        public Stream ResultStatusImage(ReportResultStatusType status)
        {
            return _imageCreator.ResultStatusImage(status);
        }

        internal Stream ThumbnailImage(int width, int height, string itemName, int thumbnailIndex)
        {
            return _imageCreator.CreateThumbnail(width, height, itemName, thumbnailIndex);
        }

        internal Stream ChartImage(int width, int height, string itemName, int groupIndex, int chartIndex, bool isOnOffRateChart, bool isKdChart)
        {
            return _imageCreator.CreateChart(width, height, itemName, groupIndex, chartIndex, isOnOffRateChart, isKdChart);
        }

        internal Stream LegendImage(int width, int height, string itemName, int groupIndex, int chartIndex, bool isOnOffrateChart, bool isKdChart)
        {
            return _imageCreator.CreateLegend(width, height, itemName, groupIndex, chartIndex, isOnOffrateChart, isKdChart);
        }

        /// <summary>
        /// Compose the properties that are related to the published procedure.
        /// This includes properties for the published evaluation / method, but excludes any generic properties
        /// independent of any published procedure.
        /// Includes properties that are selected to show.
        /// </summary>
        public IEnumerable<PropertyPair> PublishedProcedurePropertiesToShow()
        {
            // Without a published procedure this yields nothing, and the procedure info is never
            // read.
            if (!IsPublishedProcedure)
            {
                yield break;
            }

            // Runs lazily: nothing here is read until the caller enumerates.
            var procedure = ReportEvaluation.EvaluationProperties.EvaluationInfo.PublishedProcedureInfo;

            yield return new PropertyPair("Name", procedure.Name);
            // Current culture is used, so the revision text follows the user's number format.
            yield return new PropertyPair("Revision", procedure.VersionNumber.ToString(CultureInfo.CurrentCulture));
            yield return new PropertyPair("Path", procedure.Path);
            yield return new PropertyPair("Created by", ExportFormatting.FormatNameAndId(procedure.CreatedByFullName, procedure.CreatedByIdentityName));
            yield return new PropertyPair("Effective date", ExportFormatting.FormatDateAndTime(procedure.EffectiveDate));
        }

        /// <summary>
        /// Compose the properties that are related to the evaluation.
        /// Includes properties that are selected to show.
        /// </summary>
        public IEnumerable<PropertyPair> EvaluationPropertiesToShow()
        {
            // Honours the user's selection; when evaluation properties are turned off, no rows are
            // produced.
            if (!Settings.IncludeEvaluationProperties)
            {
                yield break;
            }

            var evaluationInfo = ReportEvaluation.EvaluationProperties.EvaluationInfo;

            yield return new PropertyPair("Name", evaluationInfo.Name);
            // Version and status are listed only for a published procedure.
            if (IsPublishedProcedure)
            {
                yield return new PropertyPair("Version", AppendDraftOrUnsaved(evaluationInfo.Version));
                yield return new PropertyPair("Status", evaluationInfo.Status);
            }

            yield return new PropertyPair("Path", evaluationInfo.Path);
            yield return new PropertyPair("Modified by", ExportFormatting.FormatNameAndId(evaluationInfo.ModifiedBy, evaluationInfo.IdentityName));
            yield return new PropertyPair("Date modified", ExportFormatting.FormatDateAndTime(evaluationInfo.DateModified));
            yield return new PropertyPair("Created with", evaluationInfo.SoftwareName + " " + evaluationInfo.SoftwareVersion);
            yield return new PropertyPair("Server name", evaluationInfo.DatabaseServerName);
            yield return new PropertyPair("Database id", evaluationInfo.DatabaseId);
        }

        private string AppendDraftOrUnsaved(string text)
        {
            // Unsaved edits are marked so the report does not look like it reflects the saved
            // version.
            if (ReportEvaluation.HasUnsavedChanges)
            {
                text = text + " (unsaved changes)";
            }

            return text;
        }

        /// <summary>
        /// Compose the properties that are related to the selected run.
        /// Includes properties that are selected to show.
        /// </summary>
        public IEnumerable<PropertyPair> RunPropertiesToShow(int runIndex)
        {
            // Both run lists are read with the same index, so they must be parallel and at least
            // runIndex + 1 long; the error only appears when enumeration starts.
            var run = ReportEvaluation.EvaluationProperties.DetailedRunInfos[runIndex];
            var info = ReportEvaluation.EvaluationProperties.EvaluationRunInfos[runIndex];

            yield return new PropertyPair("Name", run.Name);
            yield return new PropertyPair("Path", run.Path);
            yield return new PropertyPair("Created by", ExportFormatting.FormatNameAndId(run.CreatedBy, info.IdentityName));
            // Procedure and method are listed only when visible and not blank, so the row count
            // can vary from run to run.
            if (run.IsRunMethodVisible && !string.IsNullOrWhiteSpace(run.RunProcedure))
            {
                yield return new PropertyPair("Procedure", run.RunProcedure);
            }

            if (run.IsRunMethodVisible && !string.IsNullOrWhiteSpace(run.RunMethod))
            {
                yield return new PropertyPair("Method", run.RunMethod);
            }

            yield return new PropertyPair("Instrument type/ID", run.InstrumentType + "/" + run.InstrumentId);
            yield return new PropertyPair("Cycles", run.CyclesCount.ToString(CultureInfo.CurrentCulture));
            // A missing rate gives an empty value rather than no row, so the layout stays the
            // same.
            yield return new PropertyPair("Data collection rate", !run.DataCollectionRate.HasValue ? "" : run.DataCollectionRate.ToString() + " Hz");
            yield return new PropertyPair("Running buffer", run.RunningBuffer);
            yield return new PropertyPair("Start time", ExportFormatting.FormatDateAndTime(run.StartTime));
            yield return new PropertyPair("End time", ExportFormatting.FormatDateAndTime(run.EndTime));
        }

        /// <summary>
        /// Compose the properties that are related to the chip on the selected run.
        /// Includes properties that are selected to show.
        /// </summary>
        public IEnumerable<PropertyPair> ChipPropertiesToShow(int runIndex)
        {
            // Chip details come from the same detailed run entry as RunPropertiesToShow.
            var run = ReportEvaluation.EvaluationProperties.DetailedRunInfos[runIndex];

            yield return new PropertyPair("Chip id", run.ChipInfo.Name);
            yield return new PropertyPair("Chip type", run.ChipInfo.ChipType);
            yield return new PropertyPair("Lot number", run.ChipInfo.LotNumber);
            yield return new PropertyPair("First dock date", ExportFormatting.FormatDateAndTime(run.ChipInfo.FirstDockDate));
        }
    }
}
