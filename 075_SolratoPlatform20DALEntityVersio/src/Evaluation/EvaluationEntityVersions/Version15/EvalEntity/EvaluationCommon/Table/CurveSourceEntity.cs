/*
 * Abstract root for table column sources, plus a comparer that decides whether two sources
 * describe the same column. The general SameSource requires identical runtime types, then
 * downcasts both and hands them to a type-specific overload that compares only that type's
 * identifying fields. Arguments must be non-null, as must the nested members each overload reads,
 * except where an overload checks for null.
 */
using System;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EpitopeBinning;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurvePointSource;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Sensorgram.CurvePointSource;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Table
{
	[DataContract]
	[KnownType(typeof(BoundaryValuesSourceEntity))]
	[KnownType(typeof(ConcentrationColumnSourceEntity))]
	[KnownType(typeof(CurrentXValueSourceEntity))]
	[KnownType(typeof(EpitopeBinningColumnSourceEntity))]
	[KnownType(typeof(EpitopeBinningHeatMapColumnSourceEntity))]
	[KnownType(typeof(FormulaPointSourceEntity))]
	[KnownType(typeof(GeneralVariableSourceEntity))]
	[KnownType(typeof(InjectVariableSourceEntity))]
	[KnownType(typeof(NormalizedCurveAnalysisSourceEntity))]
	[KnownType(typeof(ReportPointSourceEntity))]
	[KnownType(typeof(SubtractionCurvePointSourceEntity))]
	[KnownType(typeof(UserDefinedVariableSourceEntity))]
	public abstract class CurveSourceEntity
	{

	}

	public static class CurveSourceEntityComparer
	{
		/// <summary>
		/// Each branch passes statically typed arguments so the compiler picks the specific
		/// overload; a branch for a type without its own overload would resolve back to this method
		/// and recurse without end.
		/// </summary>
		public static Boolean SameSource(CurveSourceEntity entity1, CurveSourceEntity entity2)
		{
			// Exact type match is required, so after this check entity2 as X is non-null whenever
			// entity1 as X is; a null entity1 or entity2 throws here.
			if (entity1.GetType()!=entity2.GetType()) return false;

			GeneralVariableSourceEntity gvs1 = entity1 as GeneralVariableSourceEntity;
			if (gvs1!=null)
			{
				return SameSource(gvs1, entity2 as GeneralVariableSourceEntity);
			}

			ConcentrationColumnSourceEntity ccs1 = entity1 as ConcentrationColumnSourceEntity;
			if (ccs1!=null)
			{
				return SameSource(ccs1, entity2 as ConcentrationColumnSourceEntity);
			}
			
			InjectVariableSourceEntity ivs1 = entity1 as InjectVariableSourceEntity;
			if (ivs1!=null)
			{
				return SameSource(ivs1, entity2 as InjectVariableSourceEntity);
			}
			UserDefinedVariableSourceEntity udvs1 = entity1 as UserDefinedVariableSourceEntity;
			if (udvs1!=null)
			{
				return SameSource(udvs1, entity2 as UserDefinedVariableSourceEntity);
			}
			ReportPointSourceEntity rps1 = entity1 as ReportPointSourceEntity;
			if (rps1!=null)
			{
				return SameSource(rps1, entity2 as ReportPointSourceEntity);
			}
			EpitopeBinningColumnSourceEntity ebcs1 = entity1 as EpitopeBinningColumnSourceEntity;
			if (ebcs1!=null)
			{
				return SameSource(ebcs1, entity2 as EpitopeBinningColumnSourceEntity);
			}

			SubtractionCurvePointSourceEntity scps1 = entity1 as SubtractionCurvePointSourceEntity;
			if (scps1 != null)
			{
				return SameSource(scps1, entity2 as SubtractionCurvePointSourceEntity);
			}
			EpitopeBinningHeatMapColumnSourceEntity ebhcs1 = entity1 as EpitopeBinningHeatMapColumnSourceEntity;
			if (ebhcs1!=null)
			{
				return SameSource(ebhcs1, entity2 as EpitopeBinningHeatMapColumnSourceEntity);
			}
			FormulaPointSourceEntity fpse1 = entity1 as FormulaPointSourceEntity;
			if (fpse1!=null)
			{
				return SameSource(fpse1, entity2 as FormulaPointSourceEntity);
			}

			// Subtypes with no branch above return false even when both have the same type.
			return false;
		}
		
		public static Boolean SameSource(GeneralVariableSourceEntity entity1, GeneralVariableSourceEntity entity2)
		{
			return entity1.VariableType==entity2.VariableType;
		}
		
		public static Boolean SameSource(ConcentrationColumnSourceEntity entity1, ConcentrationColumnSourceEntity entity2)
		{
			return entity1.ColumnType==entity2.ColumnType;
		}

		public static Boolean SameSource(InjectVariableSourceEntity entity1, InjectVariableSourceEntity entity2)
		{
			// Both the variable kind and the injection must match; Inject must be non-null on both
			// sides.
			return entity1.InjectVariable==entity2.InjectVariable && SameInject(entity1.Inject, entity2.Inject);
		}
		
		public static Boolean SameSource(UserDefinedVariableSourceEntity entity1, UserDefinedVariableSourceEntity entity2)
		{
			if (entity1.IsNumeric != entity2.IsNumeric) return false;
			
			// A null InjectionTypeAndIndexModel on either side throws inside SameInject.
			if (!SameInject(entity1.InjectionTypeAndIndexModel, entity2.InjectionTypeAndIndexModel)) return false;
			
			// String.Equals compares ordinally and treats two null names as equal.
			if (!String.Equals(entity1.Name, entity2.Name)) return false;

			return true;
		}
		
		/// <summary>
		/// Example: equal response and report point types with both
		/// InjectionTypeAndIndexAndSubIndexEntity null match; one null and one set differ; both set
		/// must also agree on injection type, index, sub-index and sub-count.
		/// </summary>
		public static Boolean SameSource(ReportPointSourceEntity entity1, ReportPointSourceEntity entity2)
		{
			if (entity1.ResponseType != entity2.ResponseType) return false;
			
			// ReportPointKey must be non-null on both; two null ReportPointType strings compare
			// equal.
			if (!String.Equals(entity1.ReportPointKey.ReportPointType,entity2.ReportPointKey.ReportPointType,StringComparison.Ordinal)) return false;

			// Both null: the checks above already decided, so the sources match.
			if (entity1.ReportPointKey.InjectionTypeAndIndexAndSubIndexEntity==null && entity2.ReportPointKey.InjectionTypeAndIndexAndSubIndexEntity==null) return true;
			// Exactly one null cannot match, and this also guards the dereferences below.
			if (entity1.ReportPointKey.InjectionTypeAndIndexAndSubIndexEntity==null || entity2.ReportPointKey.InjectionTypeAndIndexAndSubIndexEntity==null) return false;
		
			if (!SameInject(entity1.ReportPointKey.InjectionTypeAndIndexAndSubIndexEntity.InjectionTypeAndIndexEntity, 
			                entity2.ReportPointKey.InjectionTypeAndIndexAndSubIndexEntity.InjectionTypeAndIndexEntity)) return false;
			if (entity1.ReportPointKey.InjectionTypeAndIndexAndSubIndexEntity.SubInjectionIndex!= 
			    entity2.ReportPointKey.InjectionTypeAndIndexAndSubIndexEntity.SubInjectionIndex) return false;
			if (entity1.ReportPointKey.InjectionTypeAndIndexAndSubIndexEntity.SubInjectionCount!= 
			    entity2.ReportPointKey.InjectionTypeAndIndexAndSubIndexEntity.SubInjectionCount) return false;
			
			return true;
		}

		/// <summary>
		/// Compares injection type and index only; any other member of the entity is ignored, and a
		/// null argument throws.
		/// </summary>
		public static Boolean SameInject(CurveInjection.InjectionTypeAndIndexEntity inject1, CurveInjection.InjectionTypeAndIndexEntity inject2)
		{
			return inject1.InjectionType == inject2.InjectionType && inject1.Index == inject2.Index;
		}
		
		public static Boolean SameSource(EpitopeBinningColumnSourceEntity entity1, EpitopeBinningColumnSourceEntity entity2)
		{
			return entity1.ColumnType==entity2.ColumnType;
		}
		
		public static Boolean SameSource(EpitopeBinningHeatMapColumnSourceEntity entity1, EpitopeBinningHeatMapColumnSourceEntity entity2)
		{
			return entity1.ColumnType == entity2.ColumnType;
		}

		/// <summary>
		/// Any two subtraction sources match, since the caller has already confirmed the type and
		/// this overload compares no fields.
		/// </summary>
		public static Boolean SameSource(SubtractionCurvePointSourceEntity entity1, SubtractionCurvePointSourceEntity entity2)
		{
			return true;
		}

		/// <summary>
		/// Calls Equals on entity1's members, so Formula, Name and Unit must be non-null on
		/// entity1.
		/// </summary>
		public static Boolean SameSource(FormulaPointSourceEntity entity1, FormulaPointSourceEntity entity2)
		{
			return
				entity1.Formula.Equals(entity2.Formula) &&
				entity1.Name.Equals(entity2.Name) &&
				entity1.Unit.Equals(entity2.Unit);
		}
	}
}
