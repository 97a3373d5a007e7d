/*
 * Holds the marker definitions of an evaluation template; the mapper fills MarkerDefinitions with
 * a List.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.MarkerDefinitions.Template;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model.Template
{
    public class MarkerEvaluationTemplateModel
    {
        public IEnumerable<MarkerDefinitionEvaluationTemplateModel> MarkerDefinitions { get; set; }
    }
}
