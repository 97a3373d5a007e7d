/*
 * A curve-source template model that adds one settable BlsMachineLearningColumnType value to
 * everything CurveSourceTemplateModel already carries.
 */
using System;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Table.Template
{
	public class BlsMachineLearningCurveSourceTemplateModel : CurveSourceTemplateModel
	{
		public BlsMachineLearningColumnType Type { get; set; }
	}
}
