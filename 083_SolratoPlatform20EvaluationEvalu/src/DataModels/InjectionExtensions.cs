/*
 * Extension helpers over injection models: a fixed sort order by injection type then index, and
 * accessors that read solution, plate, position, molecular weight, control type and concentration
 * from whichever model variant is passed. Each accessor switches on type pattern, testing Aba,
 * then Common, then Dual, so a model matching several interfaces takes the first branch. Dual
 * models hold per-sub-injection data, so most accessors take a NamedSubInjectionType, and the
 * PreferSubInjectionA wrappers pass A; Aba and Common ignore the argument. On unknown or null
 * models most accessors return null, but the control type and zero-concentration methods throw
 * ArgumentException.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels {
	public static class InjectionExtensions {
		/// <summary>
		/// Sort priority is the position in this list. A type absent from it gets IndexOf -1 and
		/// sorts ahead of every listed type. For example, Capture (2) comes before Regeneration
		/// (9).
		/// </summary>
		private static readonly IList<InjectionDataModelType> InjectionTypeOrder = new List<InjectionDataModelType> {
			InjectionDataModelType.SolventCorrectionClassic,
			InjectionDataModelType.SolventCorrectionStepwise,
			InjectionDataModelType.Capture,
			InjectionDataModelType.Analyte,
			InjectionDataModelType.SingleCycleKinetics,
			InjectionDataModelType.General,
			InjectionDataModelType.Aba,
			InjectionDataModelType.Dual,
			InjectionDataModelType.Enhancement,
			InjectionDataModelType.Regeneration,
			InjectionDataModelType.Wash,
			InjectionDataModelType.CarryOverControl,
			InjectionDataModelType.Ligand,
			InjectionDataModelType.None
		};

		/// <summary>
		/// OrderBy is stable, so injections with equal type and index keep their input order; the
		/// sort is deferred until the result is enumerated.
		/// </summary>
		public static IEnumerable<IInjectionModel> OrderByInjectionTypeAndIndex(this IEnumerable<IInjectionModel> injections) {
			return injections.OrderBy(inj => InjectionTypeOrder.IndexOf(inj.InjectionType))
				.ThenBy(inj => inj.InjectionTypeAndIndexModel.Index);
		}

		public static IEnumerable<InjectionTypeAndIndexModel> OrderByInjectionTypeAndIndex(this IEnumerable<InjectionTypeAndIndexModel> injections) {
			return injections.OrderBy(inj => InjectionTypeOrder.IndexOf(inj.InjectionType))
				.ThenBy(inj => inj.Index);
		}

		public static string SolutionFromTypePattern(this IInjectionModel model) {
			switch (model) {
				case IInjectionModelAba aba: return aba.Solution;
				case IInjectionModelCommon c: return c.Solution;
				// Without a named sub-injection a Dual model has no single solution, so it yields
				// null here; the overload below picks one.
				case IInjectionModelDual _: return null;
			}

			return null;
		}

		public static string SolutionFromTypePatternPreferSubInjectionA(this IInjectionModel model) {
			return model.SolutionFromTypePattern(NamedSubInjectionType.A);
		}

		public static string SolutionFromTypePattern(this IInjectionModel model, NamedSubInjectionType namedSubInjection) {
			switch (model) {
				case IInjectionModelAba aba: return aba.Solution;
				case IInjectionModelCommon c: return c.Solution;
				case IInjectionModelDual dual: return dual.SubInjectionData(namedSubInjection).Solution;
			}

			return null;
		}

		/// <summary>
		/// Never returns null: a null injection, a model not found on the curve or a null solution
		/// all give an empty string. The lookup ignores the sub-injection, which is then used to
		/// pick the Dual sub-injection's solution.
		/// </summary>
		public static string GetSolution(ICurveModel curve, InjectionTypeAndIndexAndSubInjectionModel injection) {
			return injection != null ? curve.Injections.GetInjectionModel(injection.ToTypeAndIndexIgnoreNamedSubInjection())?.SolutionFromTypePattern(injection.NamedSubInjection) ?? string.Empty : string.Empty;
		}

		public static string PlateIdentityFromTypePatternConcatenateSubInjectionsPreferSubInjectionA(this IInjectionModel model) {
			return model.PlateIdentityFromTypePatternConcatenateSubInjections(NamedSubInjectionType.A);
		}

		/// <summary>
		/// Common models join every sub-injection plate identity with ", ", so P1 and P2 become
		/// "P1, P2"; namedSubInjection only matters for Dual.
		/// </summary>
		private static string PlateIdentityFromTypePatternConcatenateSubInjections(this IInjectionModel model, NamedSubInjectionType namedSubInjection) {
			switch (model) {
				case IInjectionModelAba aba: return aba.PlateIdentity;
				case IInjectionModelCommon c: return string.Join(", ", c.SubInjectionPlateIdentities);
				case IInjectionModelDual dual: return dual.SubInjectionData(namedSubInjection).PlateIdentity;
			}

			return null;
		}

		public static string PositionFromTypePatternConcatenateSubInjectionsPreferSubInjectionA(this IInjectionModel model) {
			return model.PositionFromTypePatternConcatenateSubInjections(NamedSubInjectionType.A);
		}

		/// <summary>
		/// Branches the same way as the plate identity method: Common joins all sub-injection
		/// positions with ", ", and Dual reads only the named one.
		/// </summary>
		private static string PositionFromTypePatternConcatenateSubInjections(this IInjectionModel model, NamedSubInjectionType namedSubInjection) {
			switch (model) {
				case IInjectionModelAba aba: return aba.Position;
				case IInjectionModelCommon c: return string.Join(", ", c.SubInjectionPositions);
				case IInjectionModelDual dual: return dual.SubInjectionData(namedSubInjection).Position;
			}

			return null;
		}

		/// <summary>
		/// Unlike SolutionFromTypePattern, Dual models do not give null here; both sub-injection
		/// solutions are merged into one string.
		/// </summary>
		public static string SolutionFromTypePatternConcatenateSubInjections(this IInjectionModel model) {
			switch (model) {
				case IInjectionModelAba aba: return aba.Solution;
				case IInjectionModelCommon c: return c.Solution;
				case IInjectionModelDual dual: return dual.SolutionConcatenateSubInjections();
			}

			return null;
		}

		/// <summary>
		/// Only sub-injections A and B are read. Empty or null parts are skipped, and the separator
		/// appears only between two present parts. A "x" and B "y" give "A=x; B=y", A empty and B
		/// "y" give "B=y", and both empty give an empty string.
		/// </summary>
		private static string SolutionConcatenateSubInjections(this IInjectionModelDual injectionModelDual) {
			var sb = new StringBuilder();

			var a = injectionModelDual.SubInjectionData(NamedSubInjectionType.A).Solution;
			if (!string.IsNullOrEmpty(a)) {
				sb.Append("A=");
				sb.Append(a);
			}

			var b = injectionModelDual.SubInjectionData(NamedSubInjectionType.B).Solution;
			if (string.IsNullOrEmpty(b)) {
				return sb.ToString();
			}

			if (sb.Length > 0) {
				sb.Append("; ");
			}

			sb.Append("B=");
			sb.Append(b);

			return sb.ToString();
		}

		public static float? MolecularWeightFromTypePatternPreferSubInjectionA(this IInjectionModel model) {
			return model.MolecularWeightFromTypePattern(NamedSubInjectionType.A);
		}

		public static float? MolecularWeightFromTypePattern(this IInjectionModel model, NamedSubInjectionType namedSubInjection) {
			switch (model) {
				case IInjectionModelAba aba: return aba.MolecularWeight;
				case IInjectionModelCommon c: return c.MolecularWeight;
				case IInjectionModelDual dual: return dual.SubInjectionData(namedSubInjection).MolecularWeight;
				default: return null;
			}
		}

		/// <summary>
		/// Without a sub-injection, Dual models give null, as in the solution accessor; use the
		/// overload above to read a Dual weight.
		/// </summary>
		public static float? MolecularWeightFromTypePattern(this IInjectionModel model) {
			switch (model) {
				case IInjectionModelAba aba: return aba.MolecularWeight;
				case IInjectionModelCommon c: return c.MolecularWeight;
				case IInjectionModelDual _: return null;
				default: return null;
			}
		}

		/// <summary>
		/// Nullable counterpart of ControlTypeFromTypePattern: Dual and unknown models give null
		/// instead of a sub-injection value or an exception.
		/// </summary>
		public static ControlDataModelType? ControlTypeFromTypePatternOrNull(this IInjectionModel model) {
			switch (model) {
				case IInjectionModelAba aba: return aba.ControlType;
				case IInjectionModelCommon c: return c.ControlType;
				case IInjectionModelDual _: return null;
				default: return null;
			}
		}

		public static ControlDataModelType ControlTypeFromTypePatternPreferSubInjectionA(this IInjectionModel model) {
			return model.ControlTypeFromTypePattern(NamedSubInjectionType.A);
		}

		/// <summary>
		/// Throws ArgumentException for a null model or any model that is not Aba, Common or Dual,
		/// because no case matches.
		/// </summary>
		public static ControlDataModelType ControlTypeFromTypePattern(this IInjectionModel model, NamedSubInjectionType namedSubInjection) {
			switch (model) {
				case IInjectionModelAba aba: return aba.ControlType;
				case IInjectionModelCommon c: return c.ControlType;
				case IInjectionModelDual dual: return dual.SubInjectionData(namedSubInjection).ControlType;
			}

			throw new System.ArgumentException("Injection type not supported.", nameof(model));
		}

		public static bool IsConcentrationZeroInjectFromTypePatternPreferSubInjectionA(this IInjectionModel model) {
			return model.IsConcentrationZeroInjectFromTypePattern(NamedSubInjectionType.A);
		}

		/// <summary>
		/// Test to see if concentration of injection is zero
		/// </summary>
		public static bool IsConcentrationZeroInjectFromTypePattern(this IInjectionModel model, NamedSubInjectionType namedSubInjection) {
			// Like ControlTypeFromTypePattern, a null or unsupported model throws rather than
			// reporting false.
			switch (model) {
				case IInjectionModelAba aba: return aba.IsConcentrationZeroInject;
				case IInjectionModelCommon c: return c.IsConcentrationZeroInject;
				case IInjectionModelDual dual: return dual.SubInjectionData(namedSubInjection).IsConcentrationZeroInject;
			}

			throw new System.ArgumentException("Injection type not supported.", nameof(model));
		}

		public static float? ConcentrationFromTypePatternPreferSubInjectionA(this IInjectionModel model) {
			return model.ConcentrationFromTypePattern(NamedSubInjectionType.A);
		}

		/// <summary>
		/// Aba and Common report UniqueConcentration, and Dual reports the named sub-injection's
		/// Concentration; other models and null give null.
		/// </summary>
		public static float? ConcentrationFromTypePattern(this IInjectionModel model, NamedSubInjectionType namedSubInjection) {
			switch (model) {
				case IInjectionModelAba aba: return aba.UniqueConcentration;
				case IInjectionModelCommon c: return c.UniqueConcentration;
				case IInjectionModelDual dual: return dual.SubInjectionData(namedSubInjection).Concentration;
				default: return null;
			}
		}


		public static NamedSubInjectionType ToNamedSubInjection(this InjectionTypeAndIndexAndSubIndexModel model) {
			// Any non-Dual model maps to None whatever its SubInjectionIndex; for a Dual model, an
			// index outside 0 to 4 throws.
			if (model.InjectionType != InjectionDataModelType.Dual) return NamedSubInjectionType.None;

			return model.SubInjectionIndex.ToNamedSubInjection();
		}

		/// <summary>
		/// Only 0 to 4 are valid: 0 maps to A, 1 to B and so on up to E. Any other index throws.
		/// </summary>
		internal static NamedSubInjectionType ToNamedSubInjection(this int subInjectionIndex) {
			switch (subInjectionIndex) {
				case 0: return NamedSubInjectionType.A;
				case 1: return NamedSubInjectionType.B;
				case 2: return NamedSubInjectionType.C;
				case 3: return NamedSubInjectionType.D;
				case 4: return NamedSubInjectionType.E;
				default: throw new System.ArgumentException("Invalid sub injection index.", nameof(subInjectionIndex));
			}
		}

		/// <summary>
		/// This is not the full inverse of the index mapping above. None and A both give 0 and B
		/// gives 1, while C, D and E throw ArgumentOutOfRangeException even though index 2 maps to
		/// C.
		/// </summary>
		public static int ToSubInjection(this NamedSubInjectionType namedSubInjectionType) {
			switch (namedSubInjectionType) {
				case NamedSubInjectionType.None: return 0;
				case NamedSubInjectionType.A: return 0;
				case NamedSubInjectionType.B: return 1;
				default: throw new System.ArgumentOutOfRangeException(nameof(namedSubInjectionType), namedSubInjectionType, null);
			}
		}
	}
}
