using System;
using System.Collections.Generic;
using System.Linq;

using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models
{
    /// <summary>
    /// Provides a modifiable representation of an Evaluation export.
    /// </summary>
    public class EvaluationExportModel
    {
        #region Instance Fields

        /// <summary>
        /// The entity is the persisted form; every change to the item list is made on both it and
        /// _exportItems so the two stay in the same order and count.
        /// </summary>
        private readonly EvaluationExportEntity _entity;
        /// <summary>
        /// Models wrap the entities of _entity.ExportItems, so setting a property on a model writes
        /// straight through to the stored entity.
        /// </summary>
        private readonly List<EvaluationExportBaseModel> _exportItems;

        #endregion

        #region Instance Properties

        /// <summary>
        /// Gets the export items.
        /// </summary>
        /// <value>
        /// The export items.
        /// </value>
        public IEnumerable<EvaluationExportBaseModel> ExportItems => _exportItems;

        /// <summary>
        /// Gets a value indicating whether this EvaluationExportModel is empty.
        /// </summary>
        public bool IsEmpty => !_exportItems.Any();

        /// <summary>
        /// Gets the audit trail model.
        /// </summary>
        /// <value>
        /// The audit trail model.
        /// </value>
        public EvaluationExportAuditTrailModel AuditTrailModel => _exportItems.OfType<EvaluationExportAuditTrailModel>().Single();

        /// <summary>
        /// Gets the properties model.
        /// </summary>
        /// <value>
        /// The properties model.
        /// </value>
        public EvaluationExportPropertiesModel PropertiesModel => _exportItems.OfType<EvaluationExportPropertiesModel>().Single();

        /// <summary>
        /// Gets the report point table model.
        /// </summary>
        /// <value>
        /// The report point table model.
        /// </value>
        public EvaluationExportReportPointTableModel ReportPointTableModel => _exportItems.OfType<EvaluationExportReportPointTableModel>().Single();

        /// <summary>
        /// Gets the solvent correction model.
        /// </summary>
        /// <value>
        /// The solvent correction model.
        /// </value>
        public EvaluationExportSolventCorrectionModel SolventCorrectionModel => _exportItems.OfType<EvaluationExportSolventCorrectionModel>().Single();

        /// <summary>
        /// Gets a value indicating whether this evaluation has solvent correction.
        /// </summary>
        public bool HasSolventCorrection => _exportItems.OfType<EvaluationExportSolventCorrectionModel>().Any();
#endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EvaluationExportModel"/> class.
        /// </summary>
        /// <param name="entity">The entity.</param>
        public EvaluationExportModel(EvaluationExportEntity entity)
        {
            this._entity = entity;
            // Each stored entity is wrapped by the mapper, so the model list matches the entity
            // list item for item.
            this._exportItems = this._entity.ExportItems.Select(EvaluationExportItemMapper.MapToModel).ToList();
        }

        #endregion Constructors

        #region Instance Methods

        /// <summary>
        /// Creates a default instance of an evaluation export.
        /// </summary>
        /// <returns></returns>
        public static EvaluationExportEntity CreateDefaultEntity()
        {
            // Starts with an empty item list, so IsEmpty is true until sections are added.
            return new EvaluationExportEntity
            {
                ExportItems = new List<EvaluationExportBaseEntity>()
            };
        }

        /// <summary>
        /// Adds the audit trail model.
        /// </summary>
        public void AddAuditTrailModel()
        {
            // Nothing prevents adding a second audit trail item, and the Single-based getters
            // throw once there are two.
            this.Add(EvaluationExportAuditTrailModel.CreateDefaultEntity());
        }

        /// <summary>
        /// Adds the properties model.
        /// </summary>
        public void AddPropertiesModel()
        {
            this.Add(EvaluationExportPropertiesModel.CreateDefaultEntity());
        }

        /// <summary>
        /// Adds the report point table model.
        /// </summary>
        public void AddReportPointTableModel()
        {
            this.Add(EvaluationExportReportPointTableModel.CreateDefaultEntity());
        }

        /// <summary>
        /// Adds the solvent correction model.
        /// </summary>
        public void AddSolventCorrectionModel()
        {
            this.Add(EvaluationExportSolventCorrectionModel.CreateDefaultEntity());
        }
        
        /// <summary>
        /// Adds the sensorgram model to the export.
        /// </summary>
        /// <param name="itemId">The item id.</param>
        public void AddSensorgramModel(Guid itemId)
        {
            // The same item id can be added twice; GetEvaluationItemModel then throws because it
            // uses Single.
            this.Add(EvaluationExportSensorgramModel.CreateDefaultEntity(itemId));
        }

         /// <summary>
        /// Adds the plot model to the export.
        /// </summary>
        /// <param name="itemId">The item id.</param>
        public void AddPlotModel(Guid itemId)
        {
            this.Add(EvaluationExportPlotModel.CreateDefaultEntity(itemId));
        }

        /// <summary>
        /// Adds the Kinetics Affinity model to the export.
        /// </summary>
        /// <param name="itemId">The item id.</param>
        /// <param name="purpose">The Kinetics Affinity purpose.</param>
        public void AddKineticsAffinityModel(Guid itemId,KineticsAffinityPurpose purpose)
        {
            this.Add(EvaluationExportKineticsAffinityModel.CreateDefaultEntity(itemId, purpose));
        }

        /// <summary>
        /// Adds the concentration model to the export.
        /// </summary>
        /// <param name="itemId">The item id.</param>
        public void AddConcentrationModel(Guid itemId)
        {
            this.Add(EvaluationExportConcentrationModel.CreateDefaultEntity(itemId));
        }

        /// <summary>
        /// Adds the epitope binning model to the export.
        /// </summary>
        /// <param name="itemId">The item id.</param>
        public void AddEpitopeBinningModel(Guid itemId)
        {
            this.Add(EvaluationExportEpitopeBinningModel.CreateDefaultEntity(itemId));
        }
        /// <summary>
        /// Finds an item by id alone, whatever its type; throws if none or several match. Sections
        /// created with Guid.Empty share that id, so looking up Guid.Empty throws once more than
        /// one of them exists.
        /// </summary>
        public EvaluationExportBaseModel GetEvaluationItemModel(Guid itemId)
        {
            return _exportItems.Single(e => Equals(e.ItemId, itemId));
        }
     

        /// <summary>
        /// The cast throws InvalidCastException when the item with this id is of another model type
        /// than T.
        /// </summary>
        public T GetEvaluationItemModel<T> (Guid itemId) where T : EvaluationExportBaseModel
        {
            return (T) GetEvaluationItemModel(itemId);
        }
        public EvaluationExportSensorgramModel GetSensorgramModel(Guid itemId)
        {
            return GetEvaluationItemModel<EvaluationExportSensorgramModel>(itemId);
        }

        public EvaluationExportPlotModel GetPlotModel(Guid itemId)
        {
            return GetEvaluationItemModel<EvaluationExportPlotModel>(itemId);
        }

        public EvaluationExportKineticsAffinityModel GetKineticsAffinityModel(Guid itemId)
        {
            return GetEvaluationItemModel<EvaluationExportKineticsAffinityModel>(itemId);
        }

        public EvaluationExportConcentrationModel GetConcentrationModel(Guid itemId)
        {
            return GetEvaluationItemModel<EvaluationExportConcentrationModel>(itemId);
        }

        public  EvaluationExportEpitopeBinningModel GetEpitopeBinningModel(Guid itemId)
        {
            return GetEvaluationItemModel<EvaluationExportEpitopeBinningModel>(itemId);
        }

        /// <summary>
        /// Assigns the export items.
        /// </summary>
        /// <param name="exportItems">The export items.</param>
        public void AssignExportItems(IReadOnlyCollection<EvaluationExportBaseModel> exportItems)
        {
            // Both lists are cleared and refilled from the same collection so entity and model
            // order stay aligned; exportItems is read twice, hence the read-only collection.
            _entity.ExportItems.Clear();
            _entity.ExportItems.AddRange(exportItems.Select(e => e.BaseEntity));

            _exportItems.Clear();
            _exportItems.AddRange(exportItems);
        }

        /// <summary>
        /// Appends to the entity first and then wraps that same entity, so edits through the new
        /// model reach the stored export.
        /// </summary>
        private void Add(EvaluationExportBaseEntity exportItemEntity)
        {
            _entity.ExportItems.Add(exportItemEntity);
            _exportItems.Add(EvaluationExportItemMapper.MapToModel(exportItemEntity));
        }

        #endregion Instance Methods
    }
}
