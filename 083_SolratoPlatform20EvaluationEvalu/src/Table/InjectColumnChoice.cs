/*
 * Offers one variable of a given injection as a column choice named after the variable's display
 * name. A column is yielded only if no root column already holds an injection-variable source with
 * the same variable and an equal injection model. The display-name provider passed in is shared by
 * every column this choice creates.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Table
{
    public class InjectColumnChoice : TableColumnChoice
    {
        private readonly InjectionTypeAndIndexModel _inject;
        private readonly DataModels.InjectVariableType _injectVariable;
        private readonly ICurvePointSourceDisplayNames _displayNames;

        public InjectColumnChoice(InjectionTypeAndIndexModel inject, DataModels.InjectVariableType injectVariable, ICurvePointSourceDisplayNames displayNames)
            : base(Common.EnumDisplayNames.ToDisplayName(injectVariable))
        {
            _inject = inject;
            _injectVariable = injectVariable;
            _displayNames = displayNames;
        }

        public override IEnumerable<CurvePointSourceTableColumnViewModel> CreateColumnsToAdd(IList<CurvePointSourceTableColumnViewModel> targetRoots)
        {
            // The injection model's Equals decides which injections count as the same; a matching
            // variable alone does not block the new column.
            if (targetRoots.Select(r => r.PointSource).Where(c => c is InjectVariableSource).Cast<InjectVariableSource>().Any(c => c.InjectVariable == _injectVariable && Equals(c.Inject, _inject)))
            {
                yield break;
            }
            yield return new CurvePointSourceTableColumnViewModel(new InjectVariableSource(_inject, _injectVariable), _displayNames);
        }
    }
}
