/*
 * Provides the shared base for injection models, built over an ordered read-only list of
 * sub-injections. Derived classes may narrow SubInjectionsForAnalysis, and most aggregate
 * properties read from that subset, while index lookups and IsEmpty use every sub-injection.
 * Aggregates that need one common value use Distinct().Single(), so they throw when the analysed
 * sub-injections disagree. On an empty subset they fall back to None, 0, null or an empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
	internal abstract class InjectionModel : IInjectionModel
	{
		private readonly IReadOnlyCollection<InjectDataDataModel> _allSubInjections;
		private readonly ICollection<IUserDefinedVariable> _userDefinedVariables;

		/// <summary>
		/// Any null argument throws ArgumentNullException, so the fields are never null afterwards.
		/// </summary>
		protected InjectionModel(IReadOnlyCollection<InjectDataDataModel> subInjections, ICollection<IUserDefinedVariable> userDefinedVariables,
			InjectionTypeAndIndexModel injectionTypeAndIndexModel)
		{
			_allSubInjections = subInjections ?? throw new ArgumentNullException(nameof(subInjections));
			_userDefinedVariables = userDefinedVariables ?? throw new ArgumentNullException(nameof(userDefinedVariables));
			InjectionTypeAndIndexModel = injectionTypeAndIndexModel ?? throw new ArgumentNullException(nameof(injectionTypeAndIndexModel));
		}

		protected IReadOnlyCollection<InjectDataDataModel> AllSubInjections => _allSubInjections;

		/// <summary>
		/// Defaults to every sub-injection; overriding it changes every aggregate below that reads
		/// the analysis subset.
		/// </summary>
		protected virtual IReadOnlyCollection<InjectDataDataModel> SubInjectionsForAnalysis => AllSubInjections;

		#region IInjectionModel Members

		/// <summary>
		/// Counts all sub-injections, so a model whose analysis subset is empty still reports
		/// non-empty.
		/// </summary>
		public bool IsEmpty => SubInjectionCount(SubInjectionFilter.All) == 0;

		/// <summary>
		/// Filter values other than All and ForAnalysis throw ArgumentOutOfRangeException.
		/// </summary>
		public IEnumerable<IInjectWindow> SubInjections(SubInjectionFilter subInjectionFilter)
		{
			switch (subInjectionFilter)
			{
				case SubInjectionFilter.All:
					return AllSubInjections;
				case SubInjectionFilter.ForAnalysis:
					return SubInjectionsForAnalysis;
				default:
					throw new ArgumentOutOfRangeException(nameof(subInjectionFilter));
			}
		}

		public int SubInjectionCount(SubInjectionFilter subInjectionFilter) => SubInjections(subInjectionFilter).Count();

		public InjectionTypeAndIndexModel InjectionTypeAndIndexModel { get; private set; }

		/// <summary>
		/// Builds a new list on each read with one entry per sub-injection, each carrying its
		/// zero-based index and the total count; three sub-injections give indices 0, 1 and 2, each
		/// with count 3.
		/// </summary>
		public IEnumerable<InjectionTypeAndIndexAndSubIndexModel> InjectionTypeAndIndexAndSubIndexModels
		{
			get
			{
				var models = new List<InjectionTypeAndIndexAndSubIndexModel>();
				var count = SubInjectionCount(SubInjectionFilter.All);
				for (var i = 0; i < count; i++)
				{
					models.Add(new InjectionTypeAndIndexAndSubIndexModel(InjectionTypeAndIndexModel, i, count));
				}
				return models;
			}
		}

		/// <summary>
		/// Returns null when the sub-injection is not in the list; with duplicates, IndexOf gives
		/// the first position.
		/// </summary>
		public InjectionTypeAndIndexAndSubIndexModel InjectionTypeAndIndexAndSubIndexOfSubInjection(InjectDataDataModel subInjection)
		{
			if (AllSubInjections.Contains(subInjection))
			{
				var index = AllSubInjections.ToList().IndexOf(subInjection);
				return new InjectionTypeAndIndexAndSubIndexModel(InjectionTypeAndIndexModel, index, AllSubInjections.Count);
			}
			return null;
		}

		/// <summary>
		/// Throws InvalidOperationException when the analysed sub-injections have more than one
		/// injection type; FlowRate, MixSolution, MixFraction and Dilution follow the same rule.
		/// </summary>
		public virtual InjectionDataModelType InjectionType => SubInjectionsForAnalysis.Any()
			? SubInjectionsForAnalysis.Select(i => i.InjectType).Distinct().Single()
			: InjectionDataModelType.None;

		public IEnumerable<float?> SubInjectionConcentrations => SubInjectionsForAnalysis.Select(i => i.Concentration);

		public IEnumerable<string> SubInjectionPositions => SubInjectionsForAnalysis.Select(i => i.Position);

		public IEnumerable<string> SubInjectionPlateIdentities => SubInjectionsForAnalysis.Select(i => i.PlateIdentity);

		/// <summary>
		/// The index counts over all sub-injections, not the analysis subset; an out-of-range index
		/// makes ElementAt throw.
		/// </summary>
		public float? SubInjectionConcentration(int allSubInjectionIndex) => _allSubInjections.ElementAt(allSubInjectionIndex).Concentration;

		public float? UniqueConcentration
		{
			get
			{
				// Nulls are dropped before Distinct, so concentrations 1, 1 and null give 1, while
				// 1 and 2, or all null, give null.
				var uniqueConcentrations = SubInjectionsForAnalysis.Where(i => i.Concentration.HasValue).Select(i => i.Concentration.Value).Distinct().ToList();
				return uniqueConcentrations.Count == 1 ? uniqueConcentrations[0] : null;
			}
		}

		public double? FlowRate => SubInjectionsForAnalysis.Any()
			? SubInjectionsForAnalysis.Select(i => i.Flow).Distinct().Single()
			: null;

		/// <summary>
		/// Start comes from the first analysed sub-injection and the stop, dissociation and ready
		/// values from the last, so these rely on the list order.
		/// </summary>
		public double StartTime => SubInjectionsForAnalysis.Any()
			? SubInjectionsForAnalysis.First().StartTime
			: 0;

		public double? StopTime => SubInjectionsForAnalysis.Any()
			? SubInjectionsForAnalysis.Last().StopTime
			: null;

		public double? DissociationEndTime => SubInjectionsForAnalysis.Any()
			? SubInjectionsForAnalysis.Last().DissociationEndTime
			: null;

		public short? DissociationTime => SubInjectionsForAnalysis.Any()
			? SubInjectionsForAnalysis.Last().DissociationTime
			: null;
		
		public double ReadyTime => SubInjectionsForAnalysis.Any()
			? SubInjectionsForAnalysis.Last().ReadyTime
			: 0;

		public string MixSolution => SubInjectionsForAnalysis.Any()
			? SubInjectionsForAnalysis.Select(i => i.MixSolution).Distinct().Single()
			: string.Empty;
		
		public short? MixFraction => SubInjectionsForAnalysis.Any()
			? SubInjectionsForAnalysis.Select(i => i.MixFraction).Distinct().Single()
			: null;

		public float? Dilution => SubInjectionsForAnalysis.Any()
			? SubInjectionsForAnalysis.Select(i => i.Dilution).Distinct().Single()
			: null;

		public ICollection<IUserDefinedVariable> UserDefinedVariables => _userDefinedVariables;

		/// <summary>
		/// Returns the first variable whose key matches by string Equals, or null when none does.
		/// </summary>
		public IUserDefinedVariable UserDefinedVariable(string key) => _userDefinedVariables.FirstOrDefault(i => i.Key.Equals(key));

		/// <summary>
		/// Like SubInjectionConcentration, this index counts over all sub-injections.
		/// </summary>
		public GxPInjectLocks GxPInjectLocks(int subInjectIndex) => _allSubInjections.ElementAt(subInjectIndex).GxPInjectLocks;

		public string InjectionName => InjectionTypeAndIndexModel.ToString();

		#endregion

		/// <summary>
		/// Because float.Epsilon is the smallest positive float, only 0 and -0 pass; null gives
		/// false.
		/// </summary>
		internal static bool IsZero(float? value) => value.HasValue && Math.Abs(value.Value) < float.Epsilon;
	}
}
