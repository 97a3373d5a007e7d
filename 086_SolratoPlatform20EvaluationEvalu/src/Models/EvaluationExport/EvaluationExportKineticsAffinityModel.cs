/*
 * Holds the export settings for a kinetics/affinity evaluation item. On top of the shared item
 * settings, it adds an on/off rate map flag, a stored purpose and a switch for rejected series.
 * When rejected series are switched off, the overridden VisibleGroupsSelection drops groups
 * rejected in evaluation, which also removes them from SelectedGroupKeys. CreateDefaultEntity
 * builds a fully initialised entity that EvaluationExportModel appends to its item list.
 */
#nullable enable

#region

using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

#endregion

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.EvaluationExport {
    public class EvaluationExportKineticsAffinityModel : EvaluationExportEvaluationItemBaseModel {
        private EvaluationExportKineticsAffinityEntity Entity { get; }

        public bool IncludeOnOffRateMap
        {
            get => Entity.IncludeOnOffRateMap;
            set => Entity.IncludeOnOffRateMap = value;
        }

        public KineticsAffinityPurpose Purpose
        {
            get => EnumConverter.MapByNameFast<KineticsAffinityPurpose> (Entity.Purpose);
            set => Entity.Purpose = EnumConverter.MapByNameFast<KineticsAffinityPurposeDal> (value);
        }

        public bool IncludeRejectedSeries
        {
            get => Entity.IncludeRejectedSeries;
            set => Entity.IncludeRejectedSeries = value;
        }

        /// <summary>
        /// The filter runs on each read and leaves the stored selections untouched, so switching
        /// IncludeRejectedSeries back on shows the rejected groups again.
        /// </summary>
        public override IReadOnlyCollection<EvaluationExportSettingsGroupSelectionModel> VisibleGroupsSelection
        {
            get
            {
                if (!IncludeRejectedSeries) {
                    var include = base.VisibleGroupsSelection.Where (g => !g.IsRejectedInEvaluation).ToList();

                    return include;
                }

                return base.VisibleGroupsSelection;
            }
        }

        public EvaluationExportKineticsAffinityModel(EvaluationExportKineticsAffinityEntity
            entity) : base (entity) {
            if (entity == null) {
                throw new ArgumentNullException (nameof(entity));
            }

            Entity = entity;
        }

        public static EvaluationExportKineticsAffinityEntity
            CreateDefaultEntity(Guid itemId,
                                KineticsAffinityPurpose
                                    purpose) {
            // The three kinetics-specific fields are set in the initializer because the
            // AssignDefaults call below sets only the shared fields. That call resolves to the
            // hiding version in EvaluationExportEvaluationItemBaseModel, which sets the item id,
            // the include flag, an empty group list and the image and table defaults.
            var entity = new
                EvaluationExportKineticsAffinityEntity {
                    IncludeOnOffRateMap = true,
                    Purpose = EnumConverter.
                        MapByNameFast<KineticsAffinityPurposeDal> (purpose),
                    IncludeRejectedSeries = true
                };
            AssignDefaults (entity, itemId);

            return entity;
        }
    }
}
