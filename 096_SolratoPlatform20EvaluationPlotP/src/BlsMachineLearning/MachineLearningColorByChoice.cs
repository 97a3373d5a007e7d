/*
 * Supplies the "color by" option for one kind of machine-learning column. For shape-quality
 * columns it sets up a fixed color for each curve-shape display name, while other column types get
 * no entries here. When a new option is requested, it creates a column source for its own type on
 * the shared model. It offers nothing if a source of that type is already among the target roots.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.BlsMachineLearning;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning.Table;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.BlsMachineLearning
{
    internal class MachineLearningColorByChoice : ColorByChoice
    {
        private readonly BlsMachineLearningColumnType _columnType;

        private readonly BlsMachineLearningModel _model;

        internal MachineLearningColorByChoice(BlsMachineLearningColumnType columnType, BlsMachineLearningModel model) 
            : base("")
        {
            _columnType = columnType;
            _model = model;
            SetupColorMap();
        }

        /// <summary>
        /// Keys are produced with ToDisplayNameWithEmpty, so they must match the display strings
        /// that the column produces for each curve for the colors to apply.
        /// </summary>
        private void SetupColorMap()
        {
            if (_columnType == BlsMachineLearningColumnType.ShapeQuality)
            {
                ColorMap.Add(BlsAnnotationDisplayName.ToDisplayNameWithEmpty(BlsCurveShape.Na),
                    Common.Resources.Styles.BrushesAndCommon.ChartColor.Annotation1);
                ColorMap.Add(BlsAnnotationDisplayName.ToDisplayNameWithEmpty(BlsCurveShape.Good),
                    Common.Resources.Styles.BrushesAndCommon.ChartColor.Annotation2);
                ColorMap.Add(BlsAnnotationDisplayName.ToDisplayNameWithEmpty(BlsCurveShape.Poor),
                    Common.Resources.Styles.BrushesAndCommon.ChartColor.Annotation3);
                ColorMap.Add(BlsAnnotationDisplayName.ToDisplayNameWithEmpty(BlsCurveShape.Uncertain),
                    Common.Resources.Styles.BrushesAndCommon.ChartColor.Annotation5);
            }
        }

        /// <summary>
        /// As an iterator, this method runs the duplicate check only when the result is enumerated,
        /// not when it is called.
        /// </summary>
        public override IEnumerable<ColorByChoiceViewModel> CreateColorByToAdd(IList<ColorByChoiceViewModel> targetRoots)
        {
            //don't add more than one column of the same type
            if (targetRoots.Select(r => r.PointSource).OfType<BlsMachineLearningSource>().Where(c => c.Type == _columnType).Any())
            {
                yield break;
            }
            // The DAL column type is mapped by enum member name, which relies on
            // BlsMachineLearningColumnType and BlsMachineLearningColumnTypeDal sharing member
            // names.
            var columnSource = new BlsMachineLearningSource(_model, new BlsMachineLearningCurveSourceEntity
            {
                Type = EnumConverter.MapByNameFast<BlsMachineLearningColumnTypeDal>(_columnType)
            });
            yield return new ColorByChoiceViewModel(columnSource, this, columnSource.HeaderAndName);
        }
    }
}
