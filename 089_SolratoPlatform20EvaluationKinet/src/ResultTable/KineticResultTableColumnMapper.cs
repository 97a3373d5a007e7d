/*
 * Converts result-table column definitions in both directions between the stored entity form (a
 * ResultTableTemplate and ResultColumnEntity subtypes) and the in-memory IResultTableColumn
 * models. Each direction dispatches on the runtime type with a pattern switch and maps enums
 * between the two layers by name. Inject and user-defined variable sources are handed to
 * CommonCurvePointSourceEntityMapper.Default. Formula columns are recursive: their variable tables
 * hold further columns, which are mapped by calling the same per-column method on every entry. An
 * unrecognised column type throws InvalidOperationException in either direction.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ColumnCalculator;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DalEvalEnumConverter = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EnumConverter;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ResultTable
{

    public class KineticResultTableColumnMapper
    {

        #region entity to model

        public List<IResultTableColumn> ModelRepresentation(ResultTableTemplate templateEntity)
        {
            if (templateEntity == null)
                throw new ArgumentNullException(nameof(templateEntity));
            // The list keeps the column order of the template.
            return templateEntity.Columns.Select(ModelRepresentation).ToList();
        }

        public IResultTableColumn ModelRepresentation(ResultColumnEntity column)
        {
            if (column == null)
                throw new ArgumentNullException(nameof(column));

            // The first matching type pattern wins, so the case order decides the result for any
            // entity that matches more than one pattern.
            switch (column)
            {
                case ParameterDefinitionColumnEntity parameterDefinitionColumn:
                    // MapByNameFast translates the stored parameter type into the business
                    // FittedParameterType by name. ColumnFor takes the model name first and passes
                    // it on as the constructor's third argument.
                    return ColumnFor(
                        parameterDefinitionColumn.ModelName,
                        parameterDefinitionColumn.Parameter,
                        parameterDefinitionColumn.Unit,
                        DalEvalEnumConverter.MapByNameFast<Parameters.FittedParameterType>(parameterDefinitionColumn.ColumnType));
                case UValueColumnEntity uValueColumn:
                    return new UValueColumn(uValueColumn.ModelName);
                case GeneralResultColumnEntity columnEntity:
                    return ColumnFor(DalEvalEnumConverter.MapByName<GeneralColumn>(columnEntity.ColumnType));
                case QualityResultColumnEntity columnEntity:
                    return ColumnFor(DalEvalEnumConverter.MapByName<QualityColumn>(columnEntity.ColumnType));
                case InjectResultColumnEntity injectResultColumn:
                    // The shared mapper returns a general point source; the cast expects an inject
                    // entity to yield an InjectVariableSource and throws InvalidCastException
                    // otherwise.
                    return new InjectColumn((InjectVariableSource)CommonCurvePointSourceEntityMapper.Default.SourceFromEntity(injectResultColumn.InjectVariable));
                case UserDefinedVariableResultColumnEntity userDefinedVariableResultColumn:
                    return new UserDefinedVariableColumn((UserDefinedVariableSource)CommonCurvePointSourceEntityMapper.Default.SourceFromEntity(userDefinedVariableResultColumn.UserDefinedVariable));
                case MachineLearningResultColumnEntity machineLearningResultColumn:
                    return ColumnFor(DalEvalEnumConverter.MapByName<MachineLearningColumn>(machineLearningResultColumn.ColumnType));
                case ResultTableFormulaColumnEntity tableFormulaColumnEntity:
                    // The formula column keeps its entity, and each variable column in its table
                    // is rebuilt recursively through ModelRepresentation, so formulas that
                    // reference other columns, including other formulas, are mapped in full.
                    return new FormulaColumn(tableFormulaColumnEntity, CreateVariableTable(tableFormulaColumnEntity.VariableTable));
                default:
                    throw new InvalidOperationException("unknown column type " + column.GetType());
            }
        }

        private Dictionary<string, IResultTableColumn> CreateVariableTable(Dictionary<string, ResultColumnEntity> variableTable)
        {
            // Keys are carried over unchanged; a null variableTable makes ToDictionary throw
            // ArgumentNullException.
            return variableTable.ToDictionary(p => p.Key, p => ModelRepresentation(p.Value));
        }

        #endregion

        #region model to entity

        public ResultTableTemplate EntityRepresentation(List<IResultTableColumn> columns)
        {
            // A null element in columns reaches the per-column overload and throws
            // ArgumentNullException there.
            return new ResultTableTemplate(columns.Select(EntityRepresentation));
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "A mapper is easy to understand and requires access to many classes.")]
        public ResultColumnEntity EntityRepresentation(IResultTableColumn column)
        {
            if (column == null)
                throw new ArgumentNullException(nameof(column));

            switch (column)
            {
                // Each case here has a counterpart in the entity-to-model switch above, so a new
                // column kind needs a case in both directions.
                case FitModelParameterColumn parameterColumn:
                    return new ParameterDefinitionColumnEntity
                    {
                        ModelName = parameterColumn.ModelName,
                        Parameter = parameterColumn.Parameter,
                        Unit = parameterColumn.Unit,
                        ColumnType = DalEvalEnumConverter.MapByNameFast<DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Parameters.FittedParameterTypeDal>(parameterColumn.ColumnType),
                    };
                case UValueColumn uValueColumn:
                    return new UValueColumnEntity
                    {
                        ModelName = uValueColumn.ModelName
                    };
                case GeneralResultColumn columnEntity:
                    return new GeneralResultColumnEntity
                    {
                        ColumnType = DalEvalEnumConverter.MapByName<DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable.GeneralColumnDal>(columnEntity.ColumnType),
                    };
                case QualityResultColumn columnEntity:
                    return new QualityResultColumnEntity
                    {
                        ColumnType = DalEvalEnumConverter.MapByName<DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable.QualityColumnDal>(columnEntity.ColumnType),
                    };

                case MachineLearningResultColumn columnEntity:
                    return new MachineLearningResultColumnEntity
                    {
                        ColumnType = DalEvalEnumConverter.MapByName<DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable.MachineLearningColumnDal>(columnEntity.ColumnType),
                    };
                case InjectColumn injectColumn:
                    return new InjectResultColumnEntity
                    {
                        InjectVariable = (DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table.InjectVariableSourceEntity)CommonCurvePointSourceEntityMapper.Default.EntityFromSource(injectColumn.InjectVariableSource),
                    };
                case UserDefinedVariableColumn userDefinedVariableColumn:
                    return new UserDefinedVariableResultColumnEntity
                    {
                        UserDefinedVariable = (DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table.UserDefinedVariableSourceEntity)CommonCurvePointSourceEntityMapper.Default.EntityFromSource(userDefinedVariableColumn.UserDefinedVariableSource),
                    };
                case FormulaColumn columnEntity:
                    return CreateFormulaPointSourceEntity(columnEntity);
                default:
                    throw new InvalidOperationException("unknown column type " + column.GetType());
            }
        }

        public ResultColumnEntity CreateFormulaPointSourceEntity(FormulaColumn formula)
        {
            // The returned entity is the one the formula column already holds. Its VariableTable
            // is overwritten in place with freshly mapped variable entities, so this call changes
            // formula.Entity instead of building a copy.
            formula.Entity.VariableTable = CreateVariableTableEntity(new ReadOnlyDictionary<string, IResultTableColumn>(formula.VariablesTable));
            return formula.Entity;
        }

        private Dictionary<string, ResultColumnEntity> CreateVariableTableEntity(ReadOnlyDictionary<string, IResultTableColumn> variablesTable)
        {
            // Each variable column is mapped through the same EntityRepresentation, which recurses
            // into nested formula columns; keys stay unchanged.
            return variablesTable.ToDictionary(p => p.Key, p => EntityRepresentation(p.Value));
        }

        #endregion

        #region list maneuvers

        public static GeneralResultColumn ColumnFor(GeneralColumn type)
        {
            return new GeneralResultColumn(type);
        }

        public static QualityResultColumn ColumnFor(QualityColumn type)
        {
            return new QualityResultColumn(type);
        }

        /// <summary>
        /// The argument order puts the model name first; the FitModelParameterColumn constructor
        /// takes it third.
        /// </summary>
        public static FitModelParameterColumn ColumnFor(string fitModel, string parameter, string unit, Parameters.FittedParameterType columnType)
        {
            return new FitModelParameterColumn(parameter, unit, fitModel, columnType);
        }

        public static MachineLearningResultColumn ColumnFor(MachineLearningColumn type)
        {
            return new MachineLearningResultColumn(type);
        }

        #endregion
    }
}
