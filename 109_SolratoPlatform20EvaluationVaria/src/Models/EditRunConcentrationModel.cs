/*
 * Holds the editable concentration unit for one run and reports each unit change through the
 * callback as an edit.
 */
using System;
using System.Globalization;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.VariableEditor.Models
{
    public class EditRunConcentrationModel
    {
        private readonly IVariableEditedCallback _callback;
        private ConcentrationUnitDataModelType _unitType;

        // Run id can be the same for several models,
        // so we display the run number for the user.
        public string RunNumber { get; private set; }
        public Guid RunId { get; private set; }

        private bool _dirty;
        public bool Dirty
        {
            get => _dirty;
            private set
            {
                _dirty = value;
                _callback?.EditPerformed();
            }
        }

        public ConcentrationUnitDataModelType UnitType
        {
            get => _unitType;
            // Marks the model dirty, and so notifies the callback, even when the new unit equals
            // the current one.
            set
            {
                _unitType = value;
                Dirty = true;
            }
        }

        public EditRunConcentrationModel(Guid runId, int runNumber, ConcentrationUnitDataModelType unitType, IVariableEditedCallback callback)
        {
            _callback = callback;
            // Formatted with the invariant culture, so the displayed run number does not depend on
            // the user's culture.
            RunNumber = runNumber.ToString(CultureInfo.InvariantCulture);
            RunId = runId;
            // Assigned to the field rather than the property, so construction neither marks the
            // model dirty nor calls the callback.
            _unitType = unitType;
        }
    }
}
