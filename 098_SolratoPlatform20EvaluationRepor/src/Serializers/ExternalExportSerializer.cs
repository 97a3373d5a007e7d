using Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects;
using Solrato.Platform20.Common.XmlSerialization;

namespace Solrato.Platform20.Evaluation.ReportDataExport.Serializers
{
    /// <summary>
    /// Serializes a data transfer object graph to json or xml format.
    /// </summary>
    public class ExternalExportSerializer
    {
        /// <summary>
        /// Serializes a data transfer object graph to json format.
        /// </summary>
        /// <param name="evaluationExportRoot">The root of the dto to be serialized.</param>
        public ExternalExportSerializer(EvaluationExportRoot evaluationExportRoot)
            : this(evaluationExportRoot, false)
        {
        }

        /// <summary>
        /// Serializes a data transfer object graph to json or xml format.
        /// </summary>
        /// <param name="evaluationExportRoot">The root of the dto to be serialized.</param>
        /// <param name="isXml">True if the dto should be serialized to xml format, false if it should be serialized to json.</param>
        public ExternalExportSerializer(EvaluationExportRoot evaluationExportRoot, bool isXml)
        {
            // Serialization runs once in the constructor; the result is fixed afterwards and a
            // serialization failure surfaces at construction.
            SerializedExternalExportRoot = isXml ? SerializeToXml(evaluationExportRoot) : Serialize(evaluationExportRoot);
        }

        /// <summary>
        /// Gets the serialized report data as json or xml string.
        /// </summary>
        public string SerializedExternalExportRoot { get; }

        private static string Serialize(EvaluationExportRoot evaluationExportRoot)
        {
            var serializer = new JsonSerializer<EvaluationExportRoot>();
            var jsonString = serializer.ToJsonString(evaluationExportRoot);

            return jsonString;
        }

        private static string SerializeToXml(EvaluationExportRoot evaluationExportRoot)
        {
            var serializer = new XmlSerializer<EvaluationExportRoot>();
            // The false flag is passed to the XML serializer; it is part of the output contract,
            // so changing it can alter the exported text and any checksum built on it.
            var xmlString = serializer.ToXmlString(evaluationExportRoot, false);

            return xmlString;
        }
    }
}
