/*
 * Reads an export file as JSON and parses it into an EvaluationExportRoot with the common generic
 * JsonSerializer.
 */
using System.IO;

using Solrato.Platform20.Common.XmlSerialization;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;

namespace Solrato.Platform20.Evaluation.ReportDataExport.Serializers
{
    public static class ExternalExportSerializeReader
    {
        public static EvaluationExportRoot ReadFromJsonFile(string exportFileName)
        {
            var jsonSerializer = new JsonSerializer<EvaluationExportRoot>();
            // The whole file is read into one string before parsing.
            var json = File.ReadAllText(exportFileName);
            var evaluationExportRoot = jsonSerializer.ParseJson(json);
            return evaluationExportRoot;
        }
    }
}
