/*
 * Provides the shared molar-ratio calculation behind numeric, two-decimal table columns.
 * Subclasses implement ValueFor by calling one of the four protected ratio methods, and each of
 * those picks a numerator and a denominator from the assigned antigen, primary antibody and
 * secondary antibody injections. MolarRatio first requires all three assignments to be set and
 * distinct. It then takes each injection's relative response from a report point, or from the
 * ligand immobilization level for the immobilized ligand, together with its molecular weight. Any
 * missing piece yields null instead of a number.
 */
using System;
using System.Linq;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.Table.CurvePointSources
{
	public abstract class MolarRatioSourceBase : ICurvePointSource
	{
		private readonly EpitopeBinningAssignableInjectionsModel _assignableInjections;
		public abstract object ValueFor(ICurveModel curve);

		public bool IsNumeric
		{
			get { return true; }
		}

		public ValueFormatType ValueFormatType
		{
			get { return ValueFormatType.TwoDecimals; }
		}

		protected MolarRatioSourceBase(EpitopeBinningAssignableInjectionsModel assignableInjections)
		{
			_assignableInjections = assignableInjections;
		}

		protected double? AgVsAb1MolarRatio(ICurveModel curve)
		{
			var numeratorInjection = _assignableInjections.AntigenInjection;
			var denominatorInjection = _assignableInjections.PrimaryAntibodyInjection;
			return MolarRatio(curve, numeratorInjection, denominatorInjection);
		}

		/// <summary>
		/// Uses the same antigen and primary pair as AgVsAb1MolarRatio but swaps the arguments,
		/// giving primary antibody over antigen, the reciprocal of that ratio whenever both are
		/// defined.
		/// </summary>
		protected double? Ab1VsAgMolarRatio(ICurveModel curve)
		{
			var numeratorInjection = _assignableInjections.AntigenInjection;
			var denominatorInjection = _assignableInjections.PrimaryAntibodyInjection;
			return MolarRatio(curve, denominatorInjection, numeratorInjection);
		}

		protected double? Ab2VsAgMolarRatio(ICurveModel curve)
		{
			var numeratorInjection = _assignableInjections.SecondaryAntibodyInjection;
			var denominatorInjection = _assignableInjections.AntigenInjection;
			return MolarRatio(curve, numeratorInjection, denominatorInjection);
		}

		protected double? Ab2VsAb1MolarRatio(ICurveModel curve)
		{
			var numeratorInjection = _assignableInjections.SecondaryAntibodyInjection;
			var denominatorInjection = _assignableInjections.PrimaryAntibodyInjection;
			return MolarRatio(curve, numeratorInjection, denominatorInjection);
		}

		/// <summary>
		/// Computes (numerator response / numerator weight) over (denominator response /
		/// denominator weight), rearranged as a cross product. For example, numerator response 200
		/// and weight 50 against denominator response 100 and weight 150 gives 200*150 = 30000 over
		/// 100*50 = 5000, which is 6.
		/// </summary>
		private double? MolarRatio(ICurveModel curve, EpitopeBinningAssignableInjection numeratorInjection, EpitopeBinningAssignableInjection denominatorInjection)
		{
			// The check covers all three roles, even though each ratio uses only two of them.
			if ( !IsValidInjectionAssignmentsForMolarRatioCalculation() )
			{
				return null;
			}

			var numeratorResponse = GetRelativeResponse(curve, numeratorInjection);
			var denominatorResponse = GetRelativeResponse(curve, denominatorInjection);
			var numeratorMW = GetMolecularWeight(curve, numeratorInjection);
			var denominatorMW = GetMolecularWeight(curve, denominatorInjection);
			
			var numeratorResponseTimesMW = numeratorResponse * denominatorMW;
			var denominatorResponseTimesMW = denominatorResponse * numeratorMW;

			// Nullable arithmetic carries null through, so this one test catches a missing
			// response or weight on either side. A zero in the divisor is not caught here and
			// gives an infinite or NaN double.
			if ( numeratorResponseTimesMW == null || denominatorResponseTimesMW == null )
			{
				return null;
			}

			return numeratorResponseTimesMW / denominatorResponseTimesMW;
		}

		/// <summary>
		/// Requires all three roles to be assigned and to point at three different injections,
		/// compared by the string form of type, index and sub-injection. For example, if the
		/// primary and secondary antibody are both assigned to the same injection, only two
		/// distinct strings remain and no ratio is computed.
		/// </summary>
		private bool IsValidInjectionAssignmentsForMolarRatioCalculation()
		{
			var assignableInjections = new[]
			                           	{
			                           		_assignableInjections.PrimaryAntibodyInjection, 
											_assignableInjections.AntigenInjection,
											_assignableInjections.SecondaryAntibodyInjection,
			                           	};
			
			if (assignableInjections.Any(i => i.IsNone))
			{
				return false;
			}

			if (assignableInjections.Select(i => i.TypeAndIndexAndSubInjection.ToString()).Distinct().Count() < 3)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// The immobilized ligand's weight comes from the ligand model. Any other injection's
		/// weight is read from the injection model for its type and index, with the named
		/// sub-injection choosing which weight applies.
		/// </summary>
		private static float? GetMolecularWeight(ICurveModel curve, EpitopeBinningAssignableInjection injection)
		{
			if ( injection.IsImmobilizedLigand )
			{
				var ligandMolecularWeight = curve.LigandModel.ImmobilizationMolecularWeight;

				return ligandMolecularWeight == null ? null : ligandMolecularWeight.Value;
			}
			var typeAndIndexAndSubInjection = injection.TypeAndIndexAndSubInjection;
			return curve.Injections.GetInjectionModel(typeAndIndexAndSubInjection.ToTypeAndIndexIgnoreNamedSubInjection())
			            .MolecularWeightFromTypePattern(typeAndIndexAndSubInjection.NamedSubInjection);
		}

		/// <summary>
		/// Uses the ligand immobilization level for the immobilized ligand. Otherwise it uses the
		/// relative response at the report point named for the injection type. It returns null when
		/// no name applies or when the curve has no matching report point.
		/// </summary>
		private static double? GetRelativeResponse(ICurveModel curve, EpitopeBinningAssignableInjection injection)
		{
			if ( injection.IsImmobilizedLigand )
			{
				return curve.LigandModel.ImmobilizationLevel;
			}

			var stabilityEarlyName = GetStabilityEarlyName(injection.TypeAndIndexAndSubInjection);
			if ( stabilityEarlyName == null )
			{
				return null;
			}
			var stabilityReportPointKey = GetReportPointKey(curve, injection.TypeAndIndexAndSubInjection, stabilityEarlyName);
			if ( !curve.ReportPoints.HasKey(stabilityReportPointKey) )
			{
				return null;
			}
			var stabilityEarlyResponse = curve.ReportPoints.GetReportPoint(stabilityReportPointKey).RelativeResponse;
			// A dual B value is re-based by subtracting the same injection's "Dual A binding late"
			// point. For example, a B value of 300 with an A binding-late value of 120 gives 180,
			// and it gives null if that A point is absent.
			if ( IsDualB(injection.TypeAndIndexAndSubInjection) )
			{
				return DualBResponseWithDualABindingLateAsBaseline(stabilityEarlyResponse, curve, injection); 
			}
			return stabilityEarlyResponse;
		}

		private static double? DualBResponseWithDualABindingLateAsBaseline(double? dualBStabilityEarlyResponse, ICurveModel curve, EpitopeBinningAssignableInjection injection)
		{
			const string dualABindingLateTypeName = "Dual A binding late";

			var stabilityReportPointKey = GetReportPointKey(curve, injection.TypeAndIndexAndSubInjection, dualABindingLateTypeName);

			return curve.ReportPoints.HasKey(stabilityReportPointKey) 
				? (dualBStabilityEarlyResponse - curve.ReportPoints.GetReportPoint(stabilityReportPointKey).RelativeResponse) 
				: null;
		}

		/// <summary>
		/// Matches on injection type and index, with the sub-injection dropped, plus the report
		/// point type name. It returns the first match, or the type's default when none matches,
		/// and callers check HasKey before reading.
		/// </summary>
		private static ReportPointDataModelKey GetReportPointKey(ICurveModel curve, InjectionTypeAndIndexAndSubInjectionModel typeAndIndexAndSubInjectionModel, string reportPointType)
		{
			return curve.ReportPoints.Keys.FirstOrDefault(
				reportPointDataModelKey => reportPointDataModelKey.HasInjection 
					&& reportPointDataModelKey.InjectionTypeAndIndexModel.Equals(typeAndIndexAndSubInjectionModel.ToTypeAndIndexIgnoreNamedSubInjection()) 
					&& reportPointDataModelKey.ReportPointType == reportPointType);
		}

		/// <summary>
		/// General, dual A and capture injections have fixed names here, and dual A uses its
		/// binding-late point. Every other type, dual B included, goes to the shared
		/// ReportPointTypes lookup, and the caller treats a null result as no response.
		/// </summary>
		private static string GetStabilityEarlyName(InjectionTypeAndIndexAndSubInjectionModel typeAndIndexAndSubInjectionModel)
		{
			if ( typeAndIndexAndSubInjectionModel.InjectionType == InjectionDataModelType.General )
			{
				return "General stability early";
			}
			if ( IsDualA(typeAndIndexAndSubInjectionModel) )
			{
				return "Dual A binding late";
			}
			if ( typeAndIndexAndSubInjectionModel.InjectionType == InjectionDataModelType.Capture )
			{
				return "Capture level";
			}
			return ReportPointTypes.GetStabilityEarlyName(typeAndIndexAndSubInjectionModel.InjectionType);
		}

		private static bool IsDualA(InjectionTypeAndIndexAndSubInjectionModel typeAndIndexAndSubInjectionModel)
		{
			return typeAndIndexAndSubInjectionModel.InjectionType == InjectionDataModelType.Dual
				&& typeAndIndexAndSubInjectionModel.NamedSubInjection == NamedSubInjectionType.A;
		}

		private static bool IsDualB(InjectionTypeAndIndexAndSubInjectionModel typeAndIndexAndSubInjectionModel)
		{
			return typeAndIndexAndSubInjectionModel.InjectionType == InjectionDataModelType.Dual
				&& typeAndIndexAndSubInjectionModel.NamedSubInjection == NamedSubInjectionType.B;
		}
	}
}
