/*
 * Aggregate of all variable edits: injection values, concentration units, steps, shown columns and
 * chip spots, plus a default-inclusion flag for chip spots.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.VariableEdit
{
	public class VariableEditEntity
	{
		/// <summary>
		/// Every list starts empty, so callers can add edits without null checks on a new instance.
		/// </summary>
		public VariableEditEntity()
		{
			InjectionEditEntities = new List<InjectionEditEntity>();
			EditedConcentrationUnit = new List<EditedConcentrationUnitEntity>();
			EditedSteps = new List<EditedStepEntity>();
			ShownColumns = new List<ColumnDescriptionEntity>();
			ChipSpotEdits = new List<EvaluationPropertiesChipSpotEntity>();
		}

		public List<InjectionEditEntity> InjectionEditEntities {  get; set; }
		
		public List<EditedConcentrationUnitEntity> EditedConcentrationUnit {  get; set; }
		
		public List<EditedStepEntity> EditedSteps {  get; set; }
		
		public List<ColumnDescriptionEntity> ShownColumns {  get; set; }
		
		public List<EvaluationPropertiesChipSpotEntity> ChipSpotEdits {  get; set; }
		
		public bool IncludeAllChipSpotsAsDefault {  get; set; }
	}
}
