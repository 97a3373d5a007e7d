/*
 * Converts the selected data label column between entity and template model, passing the column
 * translation to one result table column mapper.
 */
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ResultTable;
using DalDataLabelsEntity = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Settings.DataLabelsEntity;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.Template
{
    public static class DataLabelsTemplateMapper
    {
        /// <summary>
        /// This single static mapper instance is shared by every call in both directions.
        /// </summary>
        private static readonly KineticResultTableColumnMapper ColumnMapper = new KineticResultTableColumnMapper();

        public static DataLabelsTemplateModel MapToModel(DalDataLabelsEntity entity)
        {
            return new DataLabelsTemplateModel()
            {
                SelectedDataLabelSource = entity.SelectedDataLabelSource == null ? null : ColumnMapper.ModelRepresentation(entity.SelectedDataLabelSource)
            };
        }

        public static DalDataLabelsEntity MapToEntity(DataLabelsTemplateModel model)
        {
            return new DalDataLabelsEntity()
            {
                SelectedDataLabelSource = model.SelectedDataLabelSource == null ? null : ColumnMapper.EntityRepresentation(model.SelectedDataLabelSource)
            };
        }
    }
}
