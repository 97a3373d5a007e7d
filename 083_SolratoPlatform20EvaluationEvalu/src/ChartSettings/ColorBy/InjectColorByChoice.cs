/*
 * Offers a color-by option for one variable of one injection. Its name joins the injection's text
 * and the variable's display name. For any of the three control-type variables, ColorMap gets
 * fixed colors for blank, negative, positive and no control. CreateColorByToAdd yields one view
 * model over an InjectVariableSource unless a root already has a source with the same injection
 * and variable.
 */
using System.Linq;
using System.Collections.Generic;
using ChartColor = Solrato.Platform20.Common.Resources.Styles.BrushesAndCommon.ChartColor;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy
{
    public class InjectColorByChoice:ColorByChoice
    {
        readonly InjectionTypeAndIndexModel _inject;
        readonly InjectVariableType _injectVariable;

        public InjectColorByChoice(InjectionTypeAndIndexModel inject, InjectVariableType injectVariable)
            : base(inject?.ToString() + " " + EnumDisplayNames.ToDisplayName(injectVariable))
        {
            _inject = inject;
            _injectVariable = injectVariable;
            SetupColorMap();
        }

        void SetupColorMap()
        {
            if (_injectVariable == InjectVariableType.ControlType || _injectVariable == InjectVariableType.ControlTypeA || _injectVariable == InjectVariableType.ControlTypeB)
            {
                ColorMap.Add("BlankControl", ChartColor.ControlBlank);
                ColorMap.Add("NegativeControl", ChartColor.ControlNegative);
                ColorMap.Add("PositiveControl", ChartColor.ControlPositive);
                ColorMap.Add("None",  ChartColor.ControlNone);
            }
        }

        public override IEnumerable<ColorByChoiceViewModel> CreateColorByToAdd(IList<ColorByChoiceViewModel> targetRoots)
        {
            // object.Equals treats two null injections as equal and otherwise uses the injection
            // model's own Equals. A duplicate therefore needs both the same variable and an equal
            // injection.
            if (targetRoots.Select(r=>r.PointSource).Where(c=>c is InjectVariableSource).Cast<InjectVariableSource>().Any(c=>c.InjectVariable==_injectVariable && Equals(c.Inject,_inject)))
            {
                yield break;
            }

            // This is built the same way as the base name, so the view model's label matches the
            // choice's name.
            string name = _inject?.ToString() + " " + EnumDisplayNames.ToDisplayName(_injectVariable);
            yield return new ColorByChoiceViewModel(new InjectVariableSource(_inject, _injectVariable), this, name);
        }
    }
}
