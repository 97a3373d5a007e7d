/*
 * Writes a report export model into the given stream as an OpenXml presentation; PageBuilder fills
 * the package, which is disposed once building finishes.
 */
using System.IO;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportPresentation.OpenXmlImplementation;

namespace Solrato.Platform20.Evaluation.ReportToolBusiness.Models.Export.PresentationExport
{
	public class PresentationExporter : IDocumentExporter
	{
		public void ExportTo(Stream stream, ReportExportModel model)
		{
			using (var packageDoc = new OpenXmlPresentationFactory().Create(stream))
			{
				var pageBuilder = new PageBuilder(packageDoc, model);
				pageBuilder.Build();
			}
		}
	}
}
