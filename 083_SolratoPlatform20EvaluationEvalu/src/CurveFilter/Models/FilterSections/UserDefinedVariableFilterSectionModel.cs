/*
 * Provides the injection-based filter section that groups curves by one user-defined variable on
 * an injection, named by a key stored in the entity. The entity also says whether the variable is
 * numerical, and that flag picks the key type throughout: float keys for numerical sections and
 * string keys otherwise. Item handling comes from InjectionCurveFilterSectionModel. This class
 * adds the display name, a default entity that carries the variable key and flag, and the key for
 * each curve.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models.FilterSections
{
    public class UserDefinedVariableFilterSectionModel : InjectionCurveFilterSectionModel
    {
        public UserDefinedVariableFilterSectionModel(CurveFilterSectionEntity entity, IEnumerable<ICurveModel> curves)
            : base(entity, curves)
        {
            // With the variable key Buffer, the text passed to CreateDisplayName is "User defined:
            // Buffer".
            DisplayName = CreateDisplayName($"User defined: {UserDefinedVariableKey}");
        }

        #region Properties

        public string UserDefinedVariableKey => Entity.UserDefinedVariableKey;
        /// <summary>
        /// The flag is read from the entity on each access, so the key type always follows the
        /// entity.
        /// </summary>
        private bool IsNumerical => Entity.IsNumericalUserDefinedVariable;

        #endregion

        #region Creation

        public static CurveFilterSectionEntity CreateDefaultEntity(InjectionTypeAndIndexModel injectionTypeAndIndex, string userDefinedVariableKey,
                                                                   bool isNumericalUserDefinedVariable)
        {
            return new CurveFilterSectionEntity(CurveFilterSectionType.UserDefinedVariableFilterSection, false,
                injectionTypeAndIndex.Entity, userDefinedVariableKey, isNumericalUserDefinedVariable);
        }

        #endregion

        #region FilterCurves

        protected override CurveFilterSectionItemKey GetInjectionDependentFilterItemKey(ICurveModel curve,
                                                                                        InjectionTypeAndIndexModel
                                                                                            injectionTypeAndIndex)
        {
            if (!curve.Injections.HasInjectionModel(injectionTypeAndIndex))
            {
                // A missing injection still respects the section's key type: numerical sections
                // get the float missing key and text sections get the string missing key.
                return IsNumerical
                    ? CurveFilterSectionItemFloatKey.CreateMissingInjectionKey()
                    : CurveFilterSectionItemStringKey.CreateMissingInjectionKey();
            }

            // Variables are matched by calling Equals on the key, and the first match wins. If
            // nothing matches, variable is null.
            var variable = curve.Injections.GetInjectionModel(injectionTypeAndIndex).UserDefinedVariables
                .FirstOrDefault(i => i.Key.Equals(UserDefinedVariableKey));

            if (IsNumerical)
            {
                // A numerical section gives a float key of null when the variable is absent or is
                // not numerical, for example when it is stored as text.
                return (variable?.IsNumericalValue == true)
                    ? new CurveFilterSectionItemFloatKey(variable.NumericalValue)
                    : new CurveFilterSectionItemFloatKey((float?)null);
            }

            // A text section falls back to an empty-string key when the variable is absent or
            // holds no text value.
            return (variable?.IsTextValue == true)
                ? new CurveFilterSectionItemStringKey(variable.TextValue)
                : new CurveFilterSectionItemStringKey(string.Empty);
        }

        #endregion
    }
}
