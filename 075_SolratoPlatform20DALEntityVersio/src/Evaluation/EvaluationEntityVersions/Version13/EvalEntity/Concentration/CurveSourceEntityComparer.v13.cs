/*
 * Decides whether two curve source entities denote the same source by comparing identifying fields
 * rather than references. The base-typed SameSource first requires identical runtime types, then
 * dispatches through a type switch to a typed overload. Each overload compares its fields, and for
 * inject-bound sources it calls SameInject to compare injection type and index. Null arguments are
 * not handled: calling GetType or reading a property on null throws NullReferenceException.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Concentration
{
	using System;

	using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.CurveInjection;
	using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Table;

	public static class CurveSourceEntityComparer
	{
		public static bool SameSource(CurveSourceEntity entity1, CurveSourceEntity entity2)
		{
			// The check requires exact type equality, so a derived type never matches its base
			// even when the fields are equal. It also guarantees that the as casts below never
			// yield null.
			if (entity1.GetType() != entity2.GetType())
			{
				return false;
			}

			switch (entity1)
			{
				// Both arguments are statically the derived type here, so overload resolution
				// picks the typed SameSource instead of recursing into this one.
				case GeneralVariableSourceEntity generalVariableSourceEntity:
				{
					return SameSource(generalVariableSourceEntity, entity2 as GeneralVariableSourceEntity);
				}

				case ConcentrationColumnSourceEntity concentrationColumnSourceEntity:
				{
					return SameSource(concentrationColumnSourceEntity, entity2 as ConcentrationColumnSourceEntity);
				}

				case InjectVariableSourceEntity injectVariableSourceEntity:
				{
					return SameSource(injectVariableSourceEntity, entity2 as InjectVariableSourceEntity);
				}

				case UserDefinedVariableSourceEntity userDefinedVariableSourceEntity:
				{
					return SameSource(userDefinedVariableSourceEntity, entity2 as UserDefinedVariableSourceEntity);
				}

				case ReportPointSourceEntity reportPointSourceEntity:
				{
					return SameSource(reportPointSourceEntity, entity2 as ReportPointSourceEntity);
				}

				// Any other type yields false, even for two equal instances of one unlisted type.
				default:
				{
					return false;
				}
			}
		}

		public static bool SameSource(GeneralVariableSourceEntity entity1, GeneralVariableSourceEntity entity2)
		{
			return entity1.VariableType == entity2.VariableType;
		}

		public static bool SameSource(ConcentrationColumnSourceEntity entity1, ConcentrationColumnSourceEntity entity2)
		{
			return entity1.ColumnType == entity2.ColumnType;
		}

		public static bool SameSource(InjectVariableSourceEntity entity1, InjectVariableSourceEntity entity2)
		{
			// Equal InjectVariable values are not enough; both sources must also come from the
			// same injection type and index.
			return entity1.InjectVariable == entity2.InjectVariable &&
					SameInject(entity1.Inject, entity2.Inject);
		}

		public static bool SameSource(UserDefinedVariableSourceEntity entity1, UserDefinedVariableSourceEntity entity2)
		{
			if (entity1.IsNumeric != entity2.IsNumeric)
			{
				return false;
			}

			if (!SameInject(entity1.InjectionTypeAndIndexModel, entity2.InjectionTypeAndIndexModel))
			{
				return false;
			}

			// Static string.Equals on two strings is ordinal and case-sensitive, and it treats two
			// null names as equal.
			if (!string.Equals(entity1.Name, entity2.Name))
			{
				return false;
			}

			return true;
		}

		public static bool SameSource(ReportPointSourceEntity entity1, ReportPointSourceEntity entity2)
		{
			if (entity1.ResponseType != entity2.ResponseType)
			{
				return false;
			}

			// ReportPointKey and its nested injection entity are dereferenced on both sides, so a
			// missing one on either side throws.
			if (!SameInject(
					entity1.ReportPointKey.InjectionTypeAndIndexAndSubIndexEntity.InjectionTypeAndIndexEntity,
					entity2.ReportPointKey.InjectionTypeAndIndexAndSubIndexEntity.InjectionTypeAndIndexEntity))
			{
				return false;
			}

			if (!string.Equals(entity1.ReportPointKey.ReportPointType, entity2.ReportPointKey.ReportPointType,
				StringComparison.Ordinal))
			{
				return false;
			}

			// Example: two keys with the same response type, injection and report point type but
			// SubInjectionIndex 0 versus 1 return false here. The next check catches keys that
			// differ only in SubInjectionCount.
			if (entity1.ReportPointKey.InjectionTypeAndIndexAndSubIndexEntity.SubInjectionIndex !=
				entity2.ReportPointKey.InjectionTypeAndIndexAndSubIndexEntity.SubInjectionIndex)
			{
				return false;
			}

			if (entity1.ReportPointKey.InjectionTypeAndIndexAndSubIndexEntity.SubInjectionCount !=
				entity2.ReportPointKey.InjectionTypeAndIndexAndSubIndexEntity.SubInjectionCount)
			{
				return false;
			}

			return true;
		}

		public static bool SameInject(InjectionTypeAndIndexEntity inject1, InjectionTypeAndIndexEntity inject2)
		{
			// Only injection type and index are compared; any further fields of the injection
			// entity do not affect the result.
			return inject1.InjectionType == inject2.InjectionType &&
					inject1.Index == inject2.Index;
		}
	}
}
