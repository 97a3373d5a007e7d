/*
 * Builds one table column model for each general variable type that
 * CurvePointSourceColumnFactory.GeneralColumns lists. Each model pairs a persisted
 * GeneralVariableSourceEntity with a GeneralVariableSource in the General column group.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Table.Factories
{
    public static class GeneralColumnsFactory
    {
        public static IReadOnlyList<CurveSourceColumnModel> Create()
        {
            // ToList materializes the result, so each call yields new column and entity instances
            // in the order that GeneralColumns supplies.
            return CurvePointSourceColumnFactory.GeneralColumns.Select(GeneralColumn).ToList();
        }

        private static CurveSourceColumnModel GeneralColumn(GeneralVariableType variableType)
        {
            // The persisted entity and the runtime source are built from the same variable type,
            // so the stored column and its live data source stay matched.
            return new CurveSourceColumnModel(EntityFor(variableType), ColumnGroupType.General, new GeneralVariableSource(variableType));
        }

        private static CurveSourceEntity EntityFor(GeneralVariableType variableType)
        {
            return new GeneralVariableSourceEntity
            {
                VariableType = EnumConverter.MapByNameFast<GeneralVariableTypeDal>(variableType)
            };
        }
    }
}
