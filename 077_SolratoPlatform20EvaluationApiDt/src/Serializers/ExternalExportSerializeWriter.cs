/*
 * Writes an EvaluationExportRoot to a file as either JSON or XML, each through a new generic
 * serializer created per call. The XML writer passes false as the serializer's second argument.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects;
using Solrato.Platform20.Common.XmlSerialization;

namespace Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Serializers
{
    public static class ExternalExportSerializeWriter
    {
        public static void WriteToFileJson(EvaluationExportRoot evaluationExportRoot, string exportFileName)
        {
            var serializer = new JsonSerializer<EvaluationExportRoot>();
            serializer.ToJsonFile(evaluationExportRoot, exportFileName);
        }

        public static void WriteToFileXml(EvaluationExportRoot evaluationExportRoot, string exportFileName)
        {
            var serializer = new XmlSerializer<EvaluationExportRoot>();
            serializer.ToXmlFile(evaluationExportRoot, false, exportFileName);
        }
    }
}
