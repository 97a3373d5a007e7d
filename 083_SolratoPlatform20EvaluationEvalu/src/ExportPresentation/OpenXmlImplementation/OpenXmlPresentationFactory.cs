/*
 * Creates an OpenXmlPresentationDocument on the stream the caller passes in.
 */
using System.IO;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportPresentation.OpenXmlImplementation
{
public class OpenXmlPresentationFactory
{
  
  public IPresentationDocument Create(Stream targetStream)
  {
    return new OpenXmlPresentationDocument(targetStream);
  }
}
}
