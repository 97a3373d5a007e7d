/*
 * Builds the export name of a curve from its identifier and from the solutions of the three
 * assigned injections, Ab1, Ab2 and Ag. Each solution is resolved by looking up the assigned
 * injection in the curve's own injections and reading the solution that matches the injection
 * model's kind.
 */
using System;
using System.Globalization;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Sensorgram
{
	internal static class CurveNameBuilder
	{
		/// <summary>
		/// A null curve gives a null name. Otherwise the result has the form "&lt;curve info&gt;;
		/// Ab1=x, Ab2=y, Ag=z" in the current culture.
		/// </summary>
		public static string CreateCurveNameWithSolutionsFromAssignedInjections(ICurveModel curveModel, EpitopeBinningAssignableInjectionsModel assignableInjectionsModel)
		{
			if (curveModel == null)
			{
				return null;
			}

			string solutions = GetSolution(curveModel, assignableInjectionsModel);

			return string.Format(CultureInfo.CurrentCulture, "{0}; {1}", CurveIdentifierStringProvider.SemicolonCurveInfo(curveModel), solutions);
		}

		private static string GetSolution(ICurveModel curveModel, EpitopeBinningAssignableInjectionsModel assignableInjectionsModel)
		{
			string ab1 = GetSolution(curveModel.Injections, assignableInjectionsModel.PrimaryAntibodyInjection);
			string ab2 = GetSolution(curveModel.Injections, assignableInjectionsModel.SecondaryAntibodyInjection);
			string ag = GetSolution(curveModel.Injections, assignableInjectionsModel.AntigenInjection);

			string solutions = string.Format(CultureInfo.CurrentCulture, "Ab1={0}, Ab2={1}, Ag={2}", ab1, ab2, ag);

			return solutions;
		}

		private static string GetSolution(InjectionsModel curveInjectionsModel, EpitopeBinningAssignableInjection assignedInjection)
		{
			// The immobilized-ligand and none cases are checked before any lookup, so they need no
			// matching injection on the curve.
			if (assignedInjection.IsImmobilizedLigand)
			{
				return "Immobilized ligand";
			}

			if (assignedInjection.IsNone)
			{
				return "None";
			}

			// The lookup ignores the named sub-injection. For a dual injection, the sub-injection
			// is used below to choose between A and B.
			IInjectionModel injectionModel = curveInjectionsModel.GetInjectionModel(assignedInjection.TypeAndIndexAndSubInjection.ToTypeAndIndexIgnoreNamedSubInjection());

			if (injectionModel is IInjectionModelAba a)
			{
				return a.Solution;
			}

			if (injectionModel is IInjectionModelCommon c)
			{
				return c.Solution;
			}

			if (injectionModel is IInjectionModelDual d)
			{
				if (assignedInjection.TypeAndIndexAndSubInjection.NamedSubInjection == NamedSubInjectionType.A)
				{
					return d.A.Solution;
				}
				
				if (assignedInjection.TypeAndIndexAndSubInjection.NamedSubInjection == NamedSubInjectionType.B)
				{
					return d.B.Solution;
				}
				// A dual injection with a sub-injection other than A or B yields an empty
				// solution.
				return string.Empty;
			}

			// Any other injection model kind, including a null lookup result, throws here.
			throw new InvalidOperationException("Invalid injection type.");
		}
	}
}
