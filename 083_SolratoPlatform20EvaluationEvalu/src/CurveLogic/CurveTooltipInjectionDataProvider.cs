/*
 * Builds tooltip entries that describe the injections of a curve. For each configured assignable
 * injection type, it asks IAssignableInjections which injection is assigned. It then looks that
 * injection up in the curve's own injections and fills an InjectionToolTipData with a
 * concentration (if enabled and present), the solution and the control type. Dual injections are
 * split into their A and B sub-injections according to the assigned named sub-injection. Types
 * whose injection is not found in the curve produce no entry.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.Formatting;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic
{
    public sealed class CurveTooltipInjectionDataProvider : ICurveTooltipInjectionDataProvider
    {
        private readonly IAssignableInjections _assignableInjections;
        private readonly IEnumerable<AssignableInjectionType> _assignableInjectionTypes;
        private readonly bool _isShowConcentration;

        /// <summary>
        /// The delegated array has one element with the enum's default value, so this provider
        /// covers only that single injection type and shows concentrations.
        /// </summary>
        public CurveTooltipInjectionDataProvider(IAssignableInjections assignableInjections)
            : this(assignableInjections, new AssignableInjectionType[1], true)
        {
        }

        /// <summary>
        /// The injection types are enumerated again on every CreateTooltipDataForInjections call,
        /// in the order the sequence yields them.
        /// </summary>
        public CurveTooltipInjectionDataProvider(IAssignableInjections assignableInjections, IEnumerable<AssignableInjectionType> assignableInjectionTypes, bool isShowConcentration)
        {
            _assignableInjections = assignableInjections;
            _assignableInjectionTypes = assignableInjectionTypes;
            _isShowConcentration = isShowConcentration;
        }

        /// <summary>
        /// Returns a new list each call, holding only the types that resolved to an injection, in
        /// the same order as the configured types.
        /// </summary>
        public IEnumerable<InjectionToolTipData> CreateTooltipDataForInjections(ICurveModel curve)
        {
            var collection = new List<InjectionToolTipData>();

            foreach (var ait in _assignableInjectionTypes)
            {
                var toolTipData = CreateTooltipDataForAssignableInjectionType(ait, curve);
                if (toolTipData != null)
                {
                    collection.Add(toolTipData);
                }
            }

            return collection;
        }

        /// <summary>
        /// Returns null when the curve has no injection for the assigned slot. The type checks run
        /// in the order common, ABA, dual, so an injection implementing several interfaces is
        /// handled by the first match. An injection matching none of them still yields an entry,
        /// but with only its name.
        /// </summary>
        public InjectionToolTipData CreateTooltipDataForAssignableInjectionType(AssignableInjectionType assignableInjectionType, ICurveModel curve)
        {
            var injection = GetInjection(curve, assignableInjectionType);
            if (injection == null)
            {
                return null;
            }

            var injectionToolTipData = new InjectionToolTipData(assignableInjectionType, injection.InjectionName);

            var injectionModelCommon = injection as IInjectionModelCommon;
            var injectionModelAba = injection as IInjectionModelAba;
            var injectionModelDual = injection as IInjectionModelDual;
            if (injectionModelCommon != null)
            {
                AddConcentration(injectionToolTipData, injection, curve);
                AddSolution(injectionToolTipData, injectionModelCommon.Solution);
                AddControlType(injectionToolTipData, injectionModelCommon.ControlType);
            }
            else if (injectionModelAba != null)
            {
                AddConcentration(injectionToolTipData, injection, curve);
                AddSolution(injectionToolTipData, injectionModelAba.Solution);
                AddControlType(injectionToolTipData, injectionModelAba.ControlType);
            }
            else if (injectionModelDual != null)
            {
                // The assignment is looked up again because GetInjection returns only the whole
                // injection, not which sub-injection was chosen.
                var assignedNamedSubInjection = _assignableInjections.AssignedInjection(assignableInjectionType).NamedSubInjection;
                injectionToolTipData = AddNamedSubInjectionToInjectionName(assignedNamedSubInjection, injectionToolTipData);

                // With no specific sub-injection assigned, both A and B are listed. For example,
                // with assignment B and injection name "Inj", the entry is named "Inj (B)" and
                // holds only B's items, with no suffix.
                if (assignedNamedSubInjection == NamedSubInjectionType.None || assignedNamedSubInjection == NamedSubInjectionType.A)
                {
                    string appendix = NamedSubInjectionAppendix(NamedSubInjectionType.A, assignedNamedSubInjection);
                    AddConcentration(injectionToolTipData, curve, injectionModelDual.A.Concentration, appendix);
                    AddSolution(injectionToolTipData, injectionModelDual.A.Solution, appendix);
                    AddControlType(injectionToolTipData, injectionModelDual.A.ControlType);
                }

                if (assignedNamedSubInjection == NamedSubInjectionType.None || assignedNamedSubInjection == NamedSubInjectionType.B)
                {
                    string appendix = NamedSubInjectionAppendix(NamedSubInjectionType.B, assignedNamedSubInjection);
                    AddConcentration(injectionToolTipData, curve, injectionModelDual.B.Concentration, appendix);
                    AddSolution(injectionToolTipData, injectionModelDual.B.Solution, appendix);
                    AddControlType(injectionToolTipData, injectionModelDual.B.ControlType);
                }
            }

            return injectionToolTipData;

        }

        private IInjectionModel GetInjection(ICurveModel curve, AssignableInjectionType assignableInjectionType)
        {
            var injectionTypeAndIndexAndSubInjectionModel = _assignableInjections.AssignedInjection(assignableInjectionType);
            // The lookup ignores the named sub-injection, so a dual injection is found as a whole
            // and the A/B choice is made by the caller.
            return curve.Injections.GetInjectionModel(injectionTypeAndIndexAndSubInjectionModel.ToTypeAndIndexIgnoreNamedSubInjection());
        }

        private static InjectionToolTipData AddNamedSubInjectionToInjectionName(NamedSubInjectionType assignedNamedSubInjection, InjectionToolTipData injectionToolTipData)
        {
            if (assignedNamedSubInjection != NamedSubInjectionType.None)
            {
                // InjectionName is read-only, so a new instance carries the suffix. This runs
                // before any items are added, so none are lost. The enum member name is used as
                // text, for example "Inj (A)".
                return new InjectionToolTipData(injectionToolTipData.AssignableInjectionType, injectionToolTipData.InjectionName + " (" + assignedNamedSubInjection + ")");
            }
            return injectionToolTipData;
        }

        private void AddConcentration(InjectionToolTipData injectionToolTipData, IInjectionModel injection, ICurveModel curve)
        {
            var concentration = injection.UniqueConcentration;
            AddConcentration(injectionToolTipData, curve, concentration, string.Empty);
        }

        private void AddConcentration(InjectionToolTipData injectionToolTipData, ICurveModel curve, float? concentration, string namedSubInjectionAppendix)
        {
            // Nothing is added when concentrations are hidden or the injection has no single
            // concentration value. The text is the formatted value, a space, then the curve's own
            // unit string.
            if (_isShowConcentration && concentration.HasValue)
            {
                var valueAsString = Formatter.WithNoRounding(concentration.Value) + " " + curve.ConcentrationUnitAsString;
                var nameString = "Concentration" + namedSubInjectionAppendix;
                injectionToolTipData.AddDataItem(nameString, valueAsString);
            }
        }

        private static void AddSolution(InjectionToolTipData injectionToolTipData, string solution)
        {
            AddSolution(injectionToolTipData, solution, string.Empty);
        }

        private static void AddSolution(InjectionToolTipData injectionToolTipData, string solution, string namedSubInjectionAppendix)
        {
            injectionToolTipData.AddDataItem("Solution" + namedSubInjectionAppendix, solution);
        }

        private static void AddControlType(InjectionToolTipData injectionToolTipData, ControlDataModelType controlType)
        {
            // A None control type adds nothing. Other types add a nameless item holding only the
            // display name.
            if (controlType != ControlDataModelType.None)
            {
                injectionToolTipData.AddDataItemNoName(EnumDisplayNames.ToDisplayName(controlType));
            }
        }

        /// <summary>
        /// The suffix is used only when both sub-injections are listed (assigned None), so their
        /// items stay distinct. For example, current A with assigned None gives " A", hence
        /// "Concentration A" and "Solution A".
        /// </summary>
        private static string NamedSubInjectionAppendix(NamedSubInjectionType currentSubinjection, NamedSubInjectionType assignedNamedSubInjection)
        {
            if (currentSubinjection != NamedSubInjectionType.None && assignedNamedSubInjection == NamedSubInjectionType.None)
            {
                return " " + currentSubinjection;
            }
            return string.Empty;
        }
    }
}
