/*
 * Groups curves into filter items by the contact time of slot D of a poly injection, using integer
 * keys. The base class receives the entity and curves, and this type adds a display name, a
 * default-entity factory and the per-curve key lookup.
 */
using System.Collections.Generic;

using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.FilterSections.Poly
{
	public class ContactTimePolyDFilterSectionModel : InjectionCurveFilterSectionModel
	{
		public ContactTimePolyDFilterSectionModel(
			CurveFilterSectionEntity entity,
			IEnumerable<CurveLogic.ICurveModel> curves)
			: base(entity, curves)
		{
			var baseDisplayName = Common.EnumDisplayNames.ToDisplayName(InjectVariableType.ContactTimePolyD);
			this.DisplayName = this.CreateDisplayName(baseDisplayName);
		}

		public static InjectionInterfaceType InjectionInterfaceType => InjectionInterfaceType.Poly;

		public static CurveFilterSectionEntity CreateDefaultEntity(CurveInjection.InjectionTypeAndIndexModel injectionTypeAndIndex)
		{
			// The default entity records only the ContactTimePolyD section type and the injection
			// type and index.
			var entity = CreateDefaultCurveFilterSectionEntity(CurveFilterSectionType.ContactTimePolyD, injectionTypeAndIndex);
			return entity;
		}

		protected override CurveFilterSectionItemKey GetInjectionDependentFilterItemKey(CurveLogic.ICurveModel curve, CurveInjection.InjectionTypeAndIndexModel injectionTypeAndIndex)
		{
			var hasModel = curve.Injections.HasInjectionModel(injectionTypeAndIndex);
			if (!hasModel)
			{
				return CurveFilterSectionItemIntegerKey.CreateMissingInjectionKey();
			}
			// A non-poly model makes the ?. chain null, so the key is built from null. That
			// differs from the missing-injection key returned above when the curve has no
			// injection at this index.
			var contactTime = (curve.Injections.GetInjectionModel(injectionTypeAndIndex) as IInjectionModelPoly)?.D.ContactTime;
			return new CurveFilterSectionItemIntegerKey(contactTime);
		}
	}
}
