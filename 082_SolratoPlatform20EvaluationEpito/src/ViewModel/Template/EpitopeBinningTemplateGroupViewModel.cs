/*
 * Presents one epitope binning template group. It reads the limits and integration positions from
 * the group model and shows them as unrounded text, with non-finite values shown as empty.
 */
using System;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.Template
{
    public class EpitopeBinningTemplateGroupViewModel : EvaluationMethodGroupViewModel
    {
        private readonly EpitopeBinningGroupTemplateModel _model;

        public EpitopeBinningTemplateGroupViewModel(EpitopeBinningGroupTemplateModel model, string name)
            : base(name, PassThroughNonNull(model).GroupId)
        {
            _model = model;
        }

        /// <summary>
        /// Static and constant: it returns true regardless of any instance.
        /// </summary>
        public static bool IsEpitopeBinningActive => true;

        public bool IsDefaults => _model.IsDefaults;

        public string LowerLimit => TableValueDouble2String(_model.LowerLimit, ValueFormatType.NoRounding);

        public string UpperLimit => TableValueDouble2String(_model.UpperLimit, ValueFormatType.NoRounding);

        public string Left => TableValueDouble2String(_model.LeftIntegrationPos, ValueFormatType.NoRounding);

        public string Right => TableValueDouble2String(_model.RightIntegrationPos, ValueFormatType.NoRounding);

        public static string TableValueDouble2String(double value, ValueFormatType type = ValueFormatType.NoRounding)
        {
            // NaN and positive or negative infinity all give an empty string; any finite value
            // goes to ValueFormatter.
            if (double.IsNaN(value) || double.IsInfinity(value))
            {
                return "";
            }
            return ValueFormatter.Format(value, type);
        }

        private static EpitopeBinningGroupTemplateModel PassThroughNonNull(EpitopeBinningGroupTemplateModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }
            return model;
        }
    }
}
