/*
 * Converts the whole blank subtraction template between the stored entity and the model, and hands
 * each table row to the row mapper. The entity's ReportPointForCalculation becomes the model's
 * ReportPointForDisplay and is written back under the same name, so one string round-trips under
 * both names.
 */
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.ReportPointAdjustment;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment.BlankSubtraction.Template
{
    internal static class BlankSubtractionTemplateMapper
    {
        public static BlankSubtractionTemplateModel MapToModel(BlankSubtractionEntity entity)
        {
            return new BlankSubtractionTemplateModel
            {
                ReportPointForDisplay = entity.ReportPointForCalculation,
                TableRows = entity.BlankSubtractionTableEntity.Rows.Select(BlankSubtractionTableRowTemplateMapper.MapToModel).ToList(),
                UseAdjustments = entity.UseAdjustments
            };
        }

        /// <summary>
        /// The mapped rows go into a new table entity. A null TableRows makes Select throw
        /// ArgumentNullException.
        /// </summary>
        public static BlankSubtractionEntity MapToEntity(BlankSubtractionTemplateModel model)
        {
            return new BlankSubtractionEntity
            {
                ReportPointForCalculation = model.ReportPointForDisplay,
                BlankSubtractionTableEntity = new BlankSubtractionTableEntity
                {
                    Rows = model.TableRows.Select(BlankSubtractionTableRowTemplateMapper.MapToEntity).ToList()
                },
                UseAdjustments = model.UseAdjustments
            };
        }
    }
}
