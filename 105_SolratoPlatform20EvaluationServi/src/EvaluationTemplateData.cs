/*
 * Holds an opened evaluation template: its name, description, raw definition text, features, and
 * the entity root converted from that definition. EvaluationTemplateEntity reads the entity
 * through the root. It yields null when no root was given, as happens for a template without
 * definition text.
 */
using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.Services
{
	public class EvaluationTemplateData
	{
		public string Name { get; }
		public string Description { get; }
		public string Definition { get; }
		public IEnumerable<Feature> Features { get; }

		private readonly EvaluationEntityRoot _evaluationTemplateEntityRoot;
		public EvaluationEntity EvaluationTemplateEntity => _evaluationTemplateEntityRoot?.EvaluationEntity;

		public EvaluationTemplateData(string name, string description, string definition, EvaluationEntityRoot evaluationTemplateEntityRoot, IEnumerable<Feature> features)
		{
			Name = name;
			Description = description;
			Definition = definition;
			Features = features;
			_evaluationTemplateEntityRoot = evaluationTemplateEntityRoot;
		}
	}
}
