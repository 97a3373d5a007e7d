/*
 * Groups curves into filter items by the control type in slot B of a poly injection, using enum
 * keys. Three cases map to one missing-injection key based on ControlDataModelType.None: no
 * injection at this index, a non-poly model, or an empty slot B. The factory can attach
 * preselected keys to the default entity.
 */
using System.Collections.Generic;

using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.FilterSections.Poly
{
	public class ControlTypePolyBFilterSectionModel : InjectionCurveFilterSectionModel
    {
		/// <summary>
		/// This is the fixed base text for the display name and is visible inside the assembly.
		/// </summary>
		internal const string Name = "Control type B";

		public ControlTypePolyBFilterSectionModel(
			CurveFilterSectionEntity entity,
			IEnumerable<CurveLogic.ICurveModel> curves)
			: base(entity, curves)
		{
			this.DisplayName = this.CreateDisplayName(Name);
		}

		public static InjectionInterfaceType InjectionInterfaceType => InjectionInterfaceType.Poly;

		public static CurveFilterSectionEntity CreateDefaultEntity(
			CurveInjection.InjectionTypeAndIndexModel injectionTypeAndIndex,
			IEnumerable<CurveFilterSectionItemKeyEntity> preselectFilterSectionItemKeys)
		{
			var entity = CreateDefaultCurveFilterSectionEntity(CurveFilterSectionType.ControlTypePolyB, injectionTypeAndIndex);
			// The caller's key collection is assigned directly to the new entity.
			entity.PreselectedFilterSectionItemKeys = preselectFilterSectionItemKeys;
			return entity;
		}

        protected override CurveFilterSectionItemKey GetInjectionDependentFilterItemKey(
            CurveLogic.ICurveModel curve,
            CurveInjection.InjectionTypeAndIndexModel injectionTypeAndIndex)
        {
            var hasModel = curve.Injections.HasInjectionModel(injectionTypeAndIndex);
            if (!hasModel)
            {
                return CreateMissingInjectionKey();
            }

            var control = curve.Injections.GetInjectionModel(injectionTypeAndIndex) as IInjectionModelPoly;
            // The || short-circuits, so B is only read after the cast has produced a non-null poly
            // model.
            if (control == null || control.B.IsEmpty)
            {
                return CreateMissingInjectionKey();
            }

            // For example, a poly injection whose B slot is filled gives an enum key of B's
            // ControlType, while an empty B slot falls back to the None-based key above.
            return new CurveFilterSectionItemEnumKey(control.B.ControlType);
        }

		private static CurveFilterSectionItemKey CreateMissingInjectionKey()
		{
			return CurveFilterSectionItemEnumKey.CreateMissingInjectionKey(ControlDataModelType.None);
		}
	}
}
