/*
 * Defines the items of VariableEditEntity's column, concentration unit, step and chip spot lists,
 * plus a record for one injection data edit. They are plain property bags with no defaults and no
 * checks.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Enums;
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.VariableEdit
{
    public class ColumnDescriptionEntity
    {
        public string MajorHeading { get; set; }
        public string MinorHeading { get; set; }
        public UserDefinedVariableColumnEntity UserDefinedVariableColumnEntity { get; set; }
    }

    public class EditedConcentrationUnitEntity
    {
        /// <summary>
        /// RunId ties each edit to one run, so a single list in VariableEditEntity can hold edits
        /// for several runs.
        /// </summary>
        public Guid RunId { get; set; }
        public ConcentrationUnitTypeDal UnitType { get; set; }
    }

    public class EditedStepEntity
    {
        public Guid RunId { get; set; }
        /// <summary>
        /// Both the step before the edit and the edited step are kept.
        /// </summary>
        public StepEntity Original { get; set; }
        public StepEntity NewValue { get; set; }
    }

    public class EvaluationPropertiesChipSpotEntity
    {
        /// <summary>
        /// Each chip spot entry is identified by run, flow cell and channel, and carries its own
        /// inclusion flag, curve type and ligand data.
        /// </summary>
        public Guid RunId { get; set; }
        public FlowCellTypeDal FlowCell { get; set; }
        public int Channel { get; set; }
        public bool Included { get; set; }
        public SensorgramTypeDal CurveType { get; set; }
        public string Ligand { get; set; }
        /// <summary>
        /// Ligand weight in Daltons [Da]. Not nullable for other evaluation types.
        /// </summary>
        public Int32? LigandWeight { get; set; }
    }

    public class InjectionDataEditEntity
    {
        public VariableEditType VariableEditType { get; set; }
        public bool IsNumeric { get; set; }

        /// <summary>
        /// NumericValue is nullable while IntegerValue is not, so an unset integer reads as zero.
        /// </summary>
        public float? NumericValue { get; set; }
        public string TextValue { get; set; }
        public int IntegerValue { get; set; }
        public int UserVariableIndex { get; set; }
        public string VariableName { get; set; }
    }
}
