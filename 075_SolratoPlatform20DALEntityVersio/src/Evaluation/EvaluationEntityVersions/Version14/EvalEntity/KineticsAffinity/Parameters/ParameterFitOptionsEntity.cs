/*
 * Holds the fit options of a template parameter: a list of fit settings and a list of start value
 * strings.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.FitModels;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.Parameters
{
	public class ParameterFitOptionsEntity
	{
		public List<ParameterFitDal> Fit { get; set; }
		public List<string> StartValue { get; set; }

		/// <summary>
		/// ConvertAll with an identity function builds new lists with the same elements, so entries
		/// can be added or removed without changing the source. A null list throws
		/// NullReferenceException.
		/// </summary>
		public ParameterFitOptionsEntity Clone()
		{
			return new ParameterFitOptionsEntity()
			{
				Fit = Fit.ConvertAll(fit => fit),
				StartValue = StartValue.ConvertAll(s => s)
			};
		}
	}
}
