/*
 * Writes an EvaluationExportRoot to a file as either JSON or XML, using the common generic
 * serializers.
 */
using Solrato.Platform20.Common.XmlSerialization;
using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;

namespace Solrato.Platform20.Evaluation.ReportDataExport.Serializers
{
    public static class ExternalExportSerializeWriter
    {
        public static void WriteToFileJson(EvaluationExportRoot evaluationExportRoot, string exportFileName)
        {
            // A new serializer is created per call, so the writer keeps no state between exports.
            var jsonSerializer = new JsonSerializer<EvaluationExportRoot>();
            jsonSerializer.ToJsonFile(evaluationExportRoot, exportFileName);
        }

        public static void WriteToFileXml(EvaluationExportRoot evaluationExportRoot, string exportFileName)
        {
            var xmlExportSerializer = new XmlSerializer<EvaluationExportRoot>();
            // Unlike the JSON path, the XML write passes an extra false option to ToXmlFile.
            xmlExportSerializer.ToXmlFile(evaluationExportRoot, false, exportFileName);
        }
    }
}
