// Rest of VariableEditorViewModel: the constructor the public one chains to (model, dialog service, columns, rows).
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.VariableEditor.Models;

namespace Solrato.Platform20.Evaluation.VariableEditor.ViewModels
{
    public sealed partial class VariableEditorViewModel
    {
        /// <summary>
        /// Passes the fixed title "Variables", the variable table item type and the GxP feature to
        /// the base class.
        /// </summary>
        private VariableEditorViewModel(IDialogService dialogService, IGxPFeature gxPFeature, VariablesModel model)
            : base("Variables", EvaluationItemType.VariableTable, gxPFeature)
        {
            _model                    = model;
            _dialogService            = dialogService;
            // The column factory receives this view model as well as the model.
            _columnFactory            = new ColumnGroupFactory(model, this);
            // Every concentration unit except None becomes a choice, in the order Enum.GetValues
            // returns them.
            _concentrationUnitChoices = Enum.GetValues(typeof(ConcentrationUnitDataModelType)).Cast<ConcentrationUnitDataModelType>()
                                            .Where(u => u != ConcentrationUnitDataModelType.None)
                                            .Select(u => new ConcentrationUnitViewModel(u)).ToList();
            // The model, dialog service, column factory and unit choices are all set before rows
            // and columns are built, so both steps can use them.
            Rows = CreateRows(model);
            CreateColumns();
        }
    }
}
