/*
 * Offers a color-by option for one user-defined variable, named from its injection text and the
 * variable's key. CreateColorByToAdd yields one view model over a UserDefinedVariableSource unless
 * a root's source already has an equal injection model and a Name equal to that key.
 */
using System.Linq;
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy
{
    class UserDefinedColorByChoice: ColorByChoice
    {
        readonly UserDefinedVariableModel _userDefinedVariableModel;

        public UserDefinedColorByChoice(UserDefinedVariableModel userDefinedVariableModel): base(CreateName(userDefinedVariableModel))
        {
            _userDefinedVariableModel = userDefinedVariableModel;
        }

        /// <summary>
        /// This is static because it runs inside the base constructor call, before any fields are
        /// set. The model and its UserDefinedVariable must not be null, but a null injection only
        /// leaves a leading space.
        /// </summary>
        static string CreateName(UserDefinedVariableModel userDefinedVariableModel) => userDefinedVariableModel.InjectionTypeAndIndexModel?.ToString() + " " + userDefinedVariableModel.UserDefinedVariable.Key;

        public override IEnumerable<ColorByChoiceViewModel> CreateColorByToAdd(IList<ColorByChoiceViewModel> targetRoots)
        {
            // This matches on the source's Name and injection rather than on the whole model, so
            // two models with the same key and injection count as one option.
            if (targetRoots.Select(r => r.PointSource).Where(c => c is UserDefinedVariableSource).Cast<UserDefinedVariableSource>().Any(c => Equals(c.InjectionTypeAndIndexModel, _userDefinedVariableModel.InjectionTypeAndIndexModel) && c.Name == _userDefinedVariableModel.UserDefinedVariable.Key))
            {
                yield break;
            }

            var name = CreateName(_userDefinedVariableModel);
            yield return new ColorByChoiceViewModel(new UserDefinedVariableSource(_userDefinedVariableModel), this, name);
        }
    }
}
