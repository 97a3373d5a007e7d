/*
 * A solution column whose cells combine the solution text with a control-type selector. It creates
 * one SolutionWithControlCellViewModel per row, sharing a ControlTypeModel and callback, and
 * records each cell so ControlChanged can be passed on to all of them. Each cell then decides for
 * itself whether the change applies to it.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.VariableEdit;
using Solrato.Platform20.Evaluation.VariableEditor.Models;

namespace Solrato.Platform20.Evaluation.VariableEditor.ViewModels
{
    public class SolutionWithControlColumnViewModel : VariableTableColumnViewModel
    {
        private readonly InjectionTypeAndIndexAndSubIndexModel _typeAndIndexAndSubIndex;
        private readonly Func<EditCurvesModel, IInjectionModel, int, VariableModel> _solutionExtractor;
        private readonly ControlTypeModel _controlTypeModel;
        private readonly IControlTypeChangeCallback _controlChangedCallback;
        /// <summary>
        /// Grows by one for each composite cell created and is never cleared in this class.
        /// </summary>
        private readonly List<SolutionWithControlCellViewModel> _cells = new List<SolutionWithControlCellViewModel>();

        internal SolutionWithControlColumnViewModel(
            string major,
            string minor,
            InjectionTypeAndIndexAndSubIndexModel typeAndIndexAndSubIndex,
            Func<EditCurvesModel, IInjectionModel, int, VariableModel> solutionExtractor,
            ControlTypeModel controlTypeModel,
            IControlTypeChangeCallback controlChangedCallback
        ) : base(major, minor)
        {
            _typeAndIndexAndSubIndex = typeAndIndexAndSubIndex;
            SubInjectIndex = typeAndIndexAndSubIndex.SubInjectionIndex;
            _solutionExtractor = solutionExtractor;
            _controlTypeModel = controlTypeModel;
            _controlChangedCallback = controlChangedCallback;
        }

        protected override IVariableEditorCellViewModel CreateViewModel(
            VariableEditorRowViewModel curve
        )
        {
            if (curve == null)
            {
                return new EmptyCellViewModel();
            }

            IInjectionModel injectionModel = FindInject(curve, _typeAndIndexAndSubIndex);

            // Rows with no matching injection get an empty cell, which is not recorded and so
            // never receives ControlChanged.
            if (injectionModel == null)
            {
                return new EmptyCellViewModel();
            }

            VariableModel model = _solutionExtractor(curve.Model, injectionModel, SubInjectIndex);
            AddVariableModel(model);

            // A locked solution is shown as non-numeric fixed text, and the same lock flag is
            // passed on so the control type is locked as well.
            VariableTableCellViewModel solutionCell = model.IsGxPLocked
                ? new GxPLockedCellViewModel(model.Value, false)
                : new EditableVariableTableCellViewModel(model);

            var solutionWithControlCellViewModel = new SolutionWithControlCellViewModel(
                solutionCell, model.IsGxPLocked, _controlTypeModel, curve.RunId, _controlChangedCallback);
            _cells.Add(solutionWithControlCellViewModel);
            return solutionWithControlCellViewModel;
        }

        /// <summary>
        /// Sends the change to every recorded cell; a cell that does not match the run and solution
        /// ignores it.
        /// </summary>
        public void ControlChanged(Guid run, string solution)
        {
            foreach (SolutionWithControlCellViewModel cell in _cells)
            {
                cell.ControlChanged(run, solution);
            }
        }
    }
}
