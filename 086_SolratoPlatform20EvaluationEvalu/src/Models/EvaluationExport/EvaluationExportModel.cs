/*
 * Holds the list of export items for an evaluation and hands out typed models over them. Each kind
 * of item is appended with its own default entity. The fixed sections (audit trail, properties,
 * report point table, solvent correction) are found by entity type, while evaluation items are
 * found by their item id. Every accessor wraps the stored entity anew. UpdateAccordingTo merges a
 * newly built export list into this one through EvaluationExportModelUpdater.
 */
#nullable enable

#region

using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport;

#endregion

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.EvaluationExport {
    public class EvaluationExportModel {
        private EvaluationExportEntity Entity { get; set; }

        /// <summary>
        /// Builds a new list through EvaluationExportItemMapper on every read, in the order of the
        /// stored entities.
        /// </summary>
        public IEnumerable<EvaluationExportBaseModel> ExportItems => Entity.ExportItems.Select(EvaluationExportItemMapper.MapToModel).ToList();

        public bool IsEmpty => !Entity.ExportItems.Any();

        /// <summary>
        /// Single throws when there is no audit trail entry or more than one, so AddAuditTrailModel
        /// must have run exactly once; the same holds for the three section properties below.
        /// </summary>
        public EvaluationExportAuditTrailModel AuditTrailModel => new (Entity.ExportItems.OfType<EvaluationExportAuditTrailEntity>().Single());

        public EvaluationExportPropertiesModel PropertiesModel => new (Entity.ExportItems.OfType<EvaluationExportPropertiesEntity>().Single());

        public EvaluationExportReportPointTableModel ReportPointTableModel => new (Entity.ExportItems.OfType<EvaluationExportReportPointTableEntity>().Single());

        public EvaluationExportSolventCorrectionModel SolventCorrectionModel => new (Entity.ExportItems.OfType<EvaluationExportSolventCorrectionEntity>().Single());

        /// <summary>
        /// Lets callers check for the optional solvent correction entry before reading
        /// SolventCorrectionModel, which throws when that entry is absent.
        /// </summary>
        public bool HasSolventCorrection => Entity.ExportItems.OfType<EvaluationExportSolventCorrectionEntity>().Any();

        public EvaluationExportModel() {
            Entity = CreateDefaultEntity();
        }

        public EvaluationExportModel(EvaluationExportEntity entity) {
            Entity = entity;
        }

        public static EvaluationExportEntity CreateDefaultEntity() {
            return new EvaluationExportEntity {
                ExportItems = new List<EvaluationExportBaseEntity>()
            };
        }

        /// <summary>
        /// The Add methods append without checking for an existing entry, so adding a kind twice
        /// makes the matching Single lookup throw later.
        /// </summary>
        public void AddAuditTrailModel() {
            Entity.ExportItems.Add (EvaluationExportAuditTrailModel.CreateDefaultEntity());
        }

        public void AddPropertiesModel() {
            Entity.ExportItems.Add (EvaluationExportPropertiesModel.CreateDefaultEntity());
        }

        public void AddReportPointTableModel() {
            Entity.ExportItems.Add (EvaluationExportReportPointTableModel.CreateDefaultEntity());
        }

        public void AddSolventCorrectionModel() {
            Entity.ExportItems.Add (EvaluationExportSolventCorrectionModel.CreateDefaultEntity());
        }

        public void AddSensorgramModel(Guid itemId) {
            Entity.ExportItems.Add (EvaluationExportSensorgramModel.CreateDefaultEntity (itemId));
        }

        public void AddPlotModel(Guid itemId) {
            Entity.ExportItems.Add (EvaluationExportPlotModel.CreateDefaultEntity (itemId));
        }

        public void AddKineticsAffinityModel(Guid itemId, Evaluation.KineticsAffinityBusiness.Settings.KineticsAffinityPurpose purpose) {
            Entity.ExportItems.Add (EvaluationExportKineticsAffinityModel.CreateDefaultEntity (itemId, purpose));
        }

        public void AddConcentrationModel(Guid itemId) {
            Entity.ExportItems.Add (EvaluationExportConcentrationModel.CreateDefaultEntity (itemId));
        }

        public void AddEpitopeBinningModel(Guid itemId) {
            Entity.ExportItems.Add (EvaluationExportEpitopeBinningModel.CreateDefaultEntity (itemId));
        }




        /// <summary>
        /// Matches on item id alone, whatever the entity type, and Single throws unless exactly one
        /// item carries that id; Guid.Empty is refused up front.
        /// </summary>
        public EvaluationExportBaseModel GetEvaluationItemModel(Guid itemId) {
            if (itemId.Equals (Guid.Empty)) {
                throw new ArgumentException ("Guid is empty.", nameof(itemId));
            }

            return EvaluationExportItemMapper.MapToModel (Entity.ExportItems.Single (e => e.ItemId.Equals (itemId)));
        }

        /// <summary>
        /// The cast throws InvalidCastException when the item with this id is of another kind, for
        /// example when GetPlotModel is given a sensorgram item's id.
        /// </summary>
        public T GetEvaluationItemModel<T>(Guid itemId) where T : EvaluationExportBaseModel {
            return (T) GetEvaluationItemModel (itemId);
        }



        public EvaluationExportSensorgramModel GetSensorgramModel(Guid itemId) {
            return GetEvaluationItemModel<EvaluationExportSensorgramModel> (itemId);
        }

        public EvaluationExportPlotModel GetPlotModel(Guid itemId) {
            return GetEvaluationItemModel<EvaluationExportPlotModel> (itemId);
        }

        public EvaluationExportKineticsAffinityModel GetKineticsAffinityModel(Guid itemId) {
            return GetEvaluationItemModel<EvaluationExportKineticsAffinityModel> (itemId);
        }

        public EvaluationExportConcentrationModel GetConcentrationModel(Guid itemId) {
            return GetEvaluationItemModel<EvaluationExportConcentrationModel> (itemId);
        }

        public EvaluationExportEpitopeBinningModel GetEpitopeBinningModel(Guid itemId) {
            return GetEvaluationItemModel<EvaluationExportEpitopeBinningModel> (itemId);
        }

        /// <summary>
        /// This model's item list takes the new model's order and membership, while matching items
        /// keep their existing entities and settings.
        /// </summary>
        public void UpdateAccordingTo(EvaluationExportModel newExportModel) {
            if (newExportModel == null) {
                throw new ArgumentNullException (nameof(newExportModel));
            }

            EvaluationExportModelUpdater.Update (Entity, newExportModel.Entity);
        }
    }
}
