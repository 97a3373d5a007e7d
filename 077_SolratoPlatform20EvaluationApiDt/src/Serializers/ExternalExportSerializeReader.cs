/*
 * Loads an export file by reading the whole file as text and parsing it as JSON into an
 * EvaluationExportRoot. A missing or unreadable file makes File.ReadAllText throw before any
 * parsing.
 */
using System.IO;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects;
using Solrato.Platform20.Common.XmlSerialization;

namespace Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Serializers
{
    public static class ExternalExportSerializeReader
    {
        public static EvaluationExportRoot ReadFromJsonFile(string exportFileName)
        {
            var serializer = new JsonSerializer<EvaluationExportRoot>();
            var jsonString = File.ReadAllText(exportFileName);
            var externalExportRoot = serializer.ParseJson(jsonString);
            return externalExportRoot;
        }
    }
}
