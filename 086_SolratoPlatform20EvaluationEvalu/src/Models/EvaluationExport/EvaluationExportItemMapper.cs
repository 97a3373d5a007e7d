/*
 * Turns a stored export entity into its matching export model by switching on the entity's runtime
 * type, one model class per entity class. Null and unlisted entity types are rejected with
 * exceptions.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.EvaluationExport
{
    public static class EvaluationExportItemMapper
    {
        public static EvaluationExportBaseModel MapToModel(EvaluationExportBaseEntity entity)
        {
            if (entity == null)
                throw new ArgumentNullException(nameof(entity));

            switch (entity)
            {
                // Cases are tried from top to bottom and the first matching type wins. An entity
                // class deriving from another listed class must therefore appear above it.
                case EvaluationExportAuditTrailEntity evaluationExportAuditTrailEntity:
                    return new EvaluationExportAuditTrailModel(evaluationExportAuditTrailEntity);

                case EvaluationExportPropertiesEntity properties:
                    return new EvaluationExportPropertiesModel(properties);

                case EvaluationExportReportPointTableEntity reportPointTable:
                    return new EvaluationExportReportPointTableModel(reportPointTable);

                case EvaluationExportSolventCorrectionEntity solventCorrection:
                    return new EvaluationExportSolventCorrectionModel(solventCorrection);

                case EvaluationExportSensorgramEntity sensorgram:
                    return new EvaluationExportSensorgramModel(sensorgram);

                case EvaluationExportPlotEntity plot:
                    return new EvaluationExportPlotModel(plot);

                case EvaluationExportKineticsAffinityEntity kineticsAffinity:
                    return new EvaluationExportKineticsAffinityModel(kineticsAffinity);

                case EvaluationExportConcentrationEntity concentration:
                    return new EvaluationExportConcentrationModel(concentration);

                case EvaluationExportEpitopeBinningEntity epitopeBinning:
                    return new EvaluationExportEpitopeBinningModel(epitopeBinning);

            }

            // Reached only for a non-null entity whose type matches none of the cases above, such
            // as an export entity class that has no case yet.
            throw new ArgumentException("Entity not supported.", nameof(entity));
        }
    }
}
