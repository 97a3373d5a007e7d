/*
 * Manages calculated columns passed as untyped objects. It adds, renames and deletes them, checks
 * whether a caption already exists or other columns depend on one, and exposes the selected
 * target.
 */
using System;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.ViewModels
{
    public interface IColumnCalculator
    {
        void AddCalculatedColumn(Object formulaColumn);
        void RenameCalculatedColumn(Object formulaColumn);
        Boolean DoColumnCaptionExist(String caption);
        Object TargetSelected { get; }
        void DeleteColumn();
        Boolean OtherColumnsDependOn(Object source);
    }
}
