/*
 * Describes one template parameter of a fit model: how it is fitted, positivity, its fit options,
 * mapping, start value expression, format, unit, description, injection, connection and several
 * display flags.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.Parameters {
	public class TemplateParameterItemEntity
	{
		public string Name { get; set; }
		public ParameterFitDal Fit { get; set; }
		public bool Positive { get; set; }
		public ParameterFitOptionsEntity FitOptions { get; set; }
		public MapParameterTo MapTo { get; set; }
		public string StartValueExpression { get; set; }
		public ParameterFormat Format { get; set; }
		public string Unit { get; set; }
		public string Description { get; set; }
		public ParameterInjection Injection { get; set; }
		public bool Visible { get; set; }
		public bool Displayed { get; set; }
		public bool TableDisplayed { get; set; }
		public string ConnectedTo {get; set; }
		public bool ControllingOrder { get; set; }
		public bool CurveDisplayed { get; set; }

		/// <summary>
		/// Only FitOptions gets its own copy, with new lists; every other member keeps the source's
		/// value or reference. A null FitOptions throws NullReferenceException, so FitOptions must
		/// be set before cloning.
		/// </summary>
		public TemplateParameterItemEntity Clone()
		{
			TemplateParameterItemEntity c = (TemplateParameterItemEntity) MemberwiseClone();
			c.FitOptions = FitOptions.Clone();
			return c;
		}
	}
}
