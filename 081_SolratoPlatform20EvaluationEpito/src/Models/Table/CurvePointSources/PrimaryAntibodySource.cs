/*
 * Supplies a text column naming the primary antibody for each curve. If the primary role is
 * assigned to the immobilized ligand, the ligand model's name is returned. Otherwise the solution
 * is looked up for the assigned injection's type, index and sub-injection. The assignment is read
 * afresh on every call.
 */
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.Table.CurvePointSources
{
	public class PrimaryAntibodySource : ICurvePointSource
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

		public PrimaryAntibodySource(EpitopeBinningAssignableInjectionsModel assignableInjections)
		{
			_assignableInjections = assignableInjections;
		}

		public object ValueFor(ICurveModel curve)
		{
			return _assignableInjections.PrimaryAntibodyInjection.IsImmobilizedLigand 
				? curve.LigandModel.ImmobilizationLigandName 
				: InjectionExtensions.GetSolution(curve, _assignableInjections.PrimaryAntibodyInjection.TypeAndIndexAndSubInjection);
		}
	}
}
