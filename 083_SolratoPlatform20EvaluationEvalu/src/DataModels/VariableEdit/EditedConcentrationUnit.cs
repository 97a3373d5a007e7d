namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.VariableEdit
{
    using System;

    /// <summary>
    /// The concentration unit the user chose for one run.
    /// </summary>
    public class EditedConcentrationUnit
    {
        public Guid RunId { get; private set; }
        public ConcentrationUnitDataModelType UnitType { get; private set; }

        public EditedConcentrationUnit(Guid runId, ConcentrationUnitDataModelType unitType)
        {
            RunId = runId;
            UnitType = unitType;
        }
    }
}
