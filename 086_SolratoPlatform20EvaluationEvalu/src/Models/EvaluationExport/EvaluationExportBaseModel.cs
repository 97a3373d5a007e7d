/*
 * Wraps an export entity so each export item exposes its item id and include flag, reading and
 * writing straight through to that entity; AssignDefaults prepares a fresh entity for a given item
 * and marks it included.
 */
#nullable enable

#region

using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport;

#endregion

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.EvaluationExport {
    public abstract class EvaluationExportBaseModel {
        private EvaluationExportBaseEntity Entity { get; set; }

        public Guid ItemId => Entity.ItemId;

        public bool IsIncluded
        {
            get => Entity.IsIncluded;
            set => Entity.IsIncluded = value;
        }

        protected EvaluationExportBaseModel(EvaluationExportBaseEntity entity) {
            if (entity == null) {
                throw new ArgumentNullException (nameof(entity));
            }

            Entity = entity;
        }

        /// <summary>
        /// Static so callers can initialise an entity before any model wraps it; derived classes
        /// hide it with their own version, which calls this one first.
        /// </summary>
        public static void AssignDefaults(EvaluationExportBaseEntity entity, Guid itemId) {
            if (entity == null) {
                throw new ArgumentNullException (nameof(entity));
            }

            entity.ItemId = itemId;
            entity.IsIncluded = true;
        }
    }
}
