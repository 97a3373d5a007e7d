namespace Solrato.Platform20.Evaluation.PlotBusiness.Models
{
	using System.Linq;

	using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

	/// <summary>
	/// Check if any concentration is set.
	/// </summary>
	public class AnyConcentrationChecker : IAnyConcentrationChecker
	{
		private readonly EvaluationData _evaluationData;

		/// <summary>
		/// Initializes a new instance of the <see cref="AnyConcentrationChecker"/> class and set the evaluation data.
		/// </summary>
		/// <param name="evaluationData">Evaluation data</param>
		public AnyConcentrationChecker(EvaluationData evaluationData)
		{
			this._evaluationData = evaluationData;
		}

		/// <summary>
		/// Gets a value indicating whether any concentration is set.
		/// </summary>
		public bool IsAnyConcentrations
		{
			// Recomputed on each read, so it follows later changes to the included run curves.
			get { return this.AnyConcentrations(); }
		}

		/// <summary>
		/// Gets a value indicating whether any concentration A is set.
		/// </summary>
		public bool IsAnyConcentrationsA
		{
			get { return this.AnyConcentrationsA(); }
		}

		/// <summary>
		/// Gets a value indicating whether any concentration B is set.
		/// </summary>
		public bool IsAnyConcentrationsB
		{
			get { return this.AnyConcentrationsB(); }
		}

		/// <summary>
		/// Check if any set concentration A.
		/// </summary>
		/// <returns>If any concentration A is set</returns>
		private bool AnyConcentrationsA()
		{
			// Only dual injection models are checked, so single injections never make this true.
			return this._evaluationData.IncludedRunCurves().Any(c => c.InjectionModels.OfType<IInjectionModelDual>().Any(i => i.A.Concentration.HasValue));
		}

		/// <summary>
		/// Check if any set concentration B.
		/// </summary>
		/// <returns>If any concentration B is set</returns>
		private bool AnyConcentrationsB()
		{
			// Same rule as for A, checked against the second component of dual injections only.
			return this._evaluationData.IncludedRunCurves().Any(c => c.InjectionModels.OfType<IInjectionModelDual>().Any(i => i.B.Concentration.HasValue));
		}

		/// <summary>
		/// Check if any set concentration.
		/// </summary>
		/// <returns>If any concentration is set</returns>
		private bool AnyConcentrations()
		{
			// Every injection model counts here, through its UniqueConcentration, whether or not
			// it is dual.
			return this._evaluationData.IncludedRunCurves().Any(c => c.InjectionModels.Any(i => i.UniqueConcentration.HasValue));
		}
	}
}
