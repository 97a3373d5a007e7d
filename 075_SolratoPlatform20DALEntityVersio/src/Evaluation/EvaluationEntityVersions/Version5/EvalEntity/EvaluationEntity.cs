/*
 * Holds the saved state of one evaluation item in the version 5 layout, as a plain property bag
 * with no logic of its own. It extends EvaluationCommon.ItemEntityBase and groups marker
 * assignments and definitions, variable edits, solvent correction, template messages, export
 * settings, report point definitions and a run order.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Common;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity
{
    public class EvaluationEntity : EvaluationCommon.ItemEntityBase
    {
        public bool IsHomeActive { get; set; }

        public EvaluationCommon.MarkerAssignment.MarkerAssignmentsEntity MarkerAssignments { get; set; }

        public EvaluationCommon.MarkerDefinitions.MarkerDefinitionsEntity MarkerDefinitions { get; set; }

        public EvaluationCommon.VariableEdit.VariableEditEntity VariableEditEntity { get; set; }
        
        public EvaluationCommon.SolventCorrection.SolventCorrectionEntity SolventCorrectionEntity { get; set; }
        
        public List<EvaluationCommon.EvaluationTemplate.EvaluationTemplateMessageEntity> EvaluationTemplateMessages { get; set; }
        
        public EvaluationCommon.EvaluationExport.EvaluationExportEntity EvaluationExport { get; set; }
        
        public List<EvaluationCommon.ReportPointDefinition.ReportPointDefinitionEntity> ReportPointDefinitions { get; set; }
        
        /// <summary>
        /// Runs are kept as Guids in list order; like every reference property here, the list stays
        /// null until assigned.
        /// </summary>
        public List<Guid> RunOrder { get; set; }
    }
}
