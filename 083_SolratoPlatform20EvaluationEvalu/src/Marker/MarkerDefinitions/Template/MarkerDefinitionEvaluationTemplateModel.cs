/*
 * Plain data holder for one marker definition in a template: its type, name and description,
 * without a key.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.Marker.MarkerDefinitions.Template
{
	public class MarkerDefinitionEvaluationTemplateModel
	{
		public MarkerDefinitionType MarkerDefinitionType { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
	}
}
