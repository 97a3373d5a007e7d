using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.VariableEdit
{
    
    /// <summary>
    /// Entity containing data about changes in injection variables (user defined or general)
    /// Also used to contain the list of columns which should be shown.
    /// </summary>
    public class VariableEditEntity
    {
        /// <summary>
        /// All lists start empty, so a new instance has no null collections.
        /// </summary>
        public VariableEditEntity()
        {
            InjectionEditEntities = new List<InjectionEditEntity>();
            EditedConcentrationUnit = new List<EditedConcentrationUnitEntity>();
            EditedSteps = new List<EditedStepEntity>();
            ShownColumns = new List<ColumnDescriptionEntity>();
            ChipSpotEdits=new List<EvaluationPropertiesChipSpotEntity>();
        }
        public List<InjectionEditEntity> InjectionEditEntities { get; set; }
        public List<EditedConcentrationUnitEntity> EditedConcentrationUnit { get; set; }
        public List<EditedStepEntity> EditedSteps { get; set; }
        public List<ColumnDescriptionEntity> ShownColumns { get; set; }
        public List<EvaluationPropertiesChipSpotEntity> ChipSpotEdits { get; set; }
        public bool IncludeAllChipSpotsAsDefault { get; set; }
    }
}
