/*
 * Serializes an EvaluationExportRoot to a string once, in the constructor, and exposes it through
 * a read-only property. The one-argument constructor chains with isXml false, so JSON is the
 * default. Because the string is produced at construction, changes made to the root afterwards do
 * not appear in SerializedExternalExportRoot.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects;
using Solrato.Platform20.Common.XmlSerialization;

namespace Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.Serializers
{
    public class ExternalExportSerializer
    {
        public ExternalExportSerializer(EvaluationExportRoot evaluationExportRoot): 
            this(evaluationExportRoot, false)
        {
        }

        public ExternalExportSerializer(EvaluationExportRoot evaluationExportRoot, bool isXml)
        {
            SerializedExternalExportRoot = isXml ? SerializeToXml(evaluationExportRoot) : Serialize(evaluationExportRoot);
        }

        public string SerializedExternalExportRoot { get; }

        private static string Serialize(EvaluationExportRoot evaluationExportRoot)
        {
            var jsonSerializer = new JsonSerializer<EvaluationExportRoot>();
            return jsonSerializer.ToJsonString(evaluationExportRoot);
        }

        private static string SerializeToXml(EvaluationExportRoot evaluationExportRoot)
        {
            var xmlSerializer = new XmlSerializer<EvaluationExportRoot>();
            var evaluationExportRootXml = xmlSerializer.ToXmlString(evaluationExportRoot, false);

            return evaluationExportRootXml;
        }
    }
}
