/*
 * Offers one user-defined variable as a table column choice and supplies the headings for such
 * columns. The choice is named after the variable's injection model and key. It adds a column only
 * if none with the same injection model and name exists. Each new column gets a display-names
 * provider that heads it with the injection model and the variable name.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Table
{
    public class UserDefinedColumnChoice : TableColumnChoice
    {
        private readonly UserDefinedVariableModel _userDefinedVariableModel;

        public UserDefinedColumnChoice(UserDefinedVariableModel userDefinedVariableModel)
            : base(CreateName(userDefinedVariableModel))
        {
            _userDefinedVariableModel = userDefinedVariableModel;
        }

        private static string CreateName(UserDefinedVariableModel userDefinedVariableModel)
        {
            // A null injection model is concatenated as empty text, so the name then starts with a
            // space before the key.
            return userDefinedVariableModel.InjectionTypeAndIndexModel?.ToString() + " " + userDefinedVariableModel.UserDefinedVariable.Key;
        }

        public override IEnumerable<CurvePointSourceTableColumnViewModel> CreateColumnsToAdd(IList<CurvePointSourceTableColumnViewModel> targetRoots)
        {
            // Both injection models may be null, and static Equals treats two nulls as equal.
            // Because this method is an iterator, the check runs when the result is enumerated,
            // which AddColumnsFromChoice does at once.
            if (targetRoots.Select(r => r.PointSource).Where(c => c is UserDefinedVariableSource).Cast<UserDefinedVariableSource>()
                .Any(c => Equals(c.InjectionTypeAndIndexModel, _userDefinedVariableModel.InjectionTypeAndIndexModel) && c.Name == _userDefinedVariableModel.UserDefinedVariable.Key)) yield break;
            yield return new CurvePointSourceTableColumnViewModel(new UserDefinedVariableSource(_userDefinedVariableModel), new UserDefinedCurvePointSourceDisplayNames());
        }
    }

    public class UserDefinedCurvePointSourceDisplayNames : ICurvePointSourceDisplayNames
    {
        public string FindMajorColumnHeading(ICurvePointSource pointSource)
        {
            var userDefinedVariableSource = (pointSource as UserDefinedVariableSource);
            if (userDefinedVariableSource != null)
                return userDefinedVariableSource.InjectionTypeAndIndexModel?.ToString() ?? "";
            return "";
        }

        public string FindMinorColumnHeading(ICurvePointSource pointSource)
        {
            var userDefinedVariableSource = (pointSource as UserDefinedVariableSource);
            if (userDefinedVariableSource != null)
                return userDefinedVariableSource.Name;
            return "";
        }

        public string FindColumnHeadingToolTip(ICurvePointSource pointSource)
        {
            return null;
        }

        public string FindVariableDescription(ICurvePointSource pointSource)
        {
            return string.Empty;
        }
    }
}
