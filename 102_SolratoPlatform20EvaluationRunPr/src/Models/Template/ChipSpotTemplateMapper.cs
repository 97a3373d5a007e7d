/*
 * Converts chip spot settings between the stored entity and the template model in both directions,
 * and throws on null input. Curve type and flow cell are converted with MapByName between the
 * entity and model enum types. The run identifier is carried as the group identifier string.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.VariableEdit;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using static Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EnumConverter;

namespace Solrato.Platform20.Evaluation.RunPropertiesEditor.Models.Template
{
    public static class ChipSpotTemplateMapper
    {
        public static ChipSpotTemplateModel MapToModel(EvaluationPropertiesChipSpotEntity entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }

            // An empty RunId becomes a null GroupId; otherwise the Guid's string form is used,
            // which MapToEntity parses back.
            return new ChipSpotTemplateModel
            {
                GroupId = entity.RunId != Guid.Empty ? entity.RunId.ToString() : null,
                Channel = entity.Channel,
                CurveType = entity.CurveType.MapByName<SensorgramType>(),
                FlowCell = entity.FlowCell.MapByName<FlowCellType>()
            };
        }

        public static EvaluationPropertiesChipSpotEntity MapToEntity(ChipSpotTemplateModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            // Included is always set to true. A null or empty GroupId maps back to Guid.Empty, and
            // a non-empty one must parse as a Guid or Guid.Parse throws FormatException.
            return new EvaluationPropertiesChipSpotEntity
            {
                Included = true, // template => always included
                RunId = !string.IsNullOrEmpty(model.GroupId) ? Guid.Parse(model.GroupId) : Guid.Empty,
                Channel = model.Channel,
                CurveType = model.CurveType.MapByName<SensorgramTypeDal>(),
                FlowCell = model.FlowCell.MapByName<FlowCellTypeDal>()
            };
        }
    }
}
