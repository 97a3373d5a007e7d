/*
 * Adds classifications to the result table's visible set without removing any that are already
 * shown.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ResultTable;


namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
    internal sealed class VisibleClassificationsModifier : IVisibleClassificationsModifier
    {
        private readonly ResultTableModel _resultTableModel;

        public VisibleClassificationsModifier(ResultTableModel resultTableModel)
        {
            _resultTableModel = resultTableModel;
        }

        public void ShowClassification(ClassificationType classification)
        {
            ShowClassifications(new[] { classification });
        }

        public void ShowClassifications(IEnumerable<ClassificationType> classifications)
        {
            // Union keeps existing entries first and drops duplicates, e.g. visible [A, B] plus
            // [B, C] gives [A, B, C]; the result is assigned as a new list through the property
            // setter.
            _resultTableModel.VisibleClassifications =
                _resultTableModel.VisibleClassifications.Union(classifications).ToList();
        }
    }
}
