/*
 * Supplies a text column naming the secondary antibody for each curve, as the solution found for
 * the assigned secondary injection's type, index and sub-injection. Unlike the antigen and primary
 * antibody columns, it has no immobilized-ligand branch, so it never returns the ligand name.
 */
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.Table.CurvePointSources
{
	public class SecondaryAntibodySource : ICurvePointSource
	{
		private readonly EpitopeBinningAssignableInjectionsModel _assignableInjections;

		public bool IsNumeric
		{
			get { return false; }
		}

		public ValueFormatType ValueFormatType
		{
			get { return ValueFormatType.Text; }
		}

		public SecondaryAntibodySource(EpitopeBinningAssignableInjectionsModel assignableInjections)
		{
			_assignableInjections = assignableInjections;
		}

		public object ValueFor(ICurveModel curve)
		{
			return InjectionExtensions.GetSolution(curve, _assignableInjections.SecondaryAntibodyInjection.TypeAndIndexAndSubInjection);
		}
	}
}
