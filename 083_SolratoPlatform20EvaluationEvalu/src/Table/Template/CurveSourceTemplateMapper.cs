/*
 * Converts curve source definitions between the stored entity classes and the template model
 * classes, in both directions, one concrete subtype at a time. MapToModel and MapToEntity each
 * switch on the runtime type of their argument and build the matching counterpart, converting enum
 * fields through EnumConverter.MapByNameFast. A formula source holds nested sources in a variable
 * table and a sort order list. The private helpers call back into the public mappers for those, so
 * a whole tree of sources is converted recursively. Null maps to null, and a subtype without a
 * case throws ArgumentException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.BlsMachineLearning;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurvePointSource;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Sensorgram.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.Template;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Table.Template
{
    /// <summary>
    /// The class is abstract, so it is used through a derived class. Both mappers are virtual and
    /// the helpers call them, so an override also applies to sources nested inside formulas.
    /// </summary>
    public abstract class CurveSourceTemplateMapper
    {
        /// <summary>
        /// Adding a new CurveSourceEntity subtype needs a case here and a matching case in
        /// MapToEntity, or mapping it throws ArgumentException.
        /// </summary>
        public virtual CurveSourceTemplateModel MapToModel(CurveSourceEntity entity)
        {
            switch (entity)
            {
                case GeneralVariableSourceEntity generalVariableSourceEntity:
                    return new GeneralVariableSourceTemplateModel
                    {
                        VariableType = EnumConverter.MapByNameFast<Common.GeneralVariableType>(generalVariableSourceEntity.VariableType)
                    };
                // Inject must be non-null. Its index is copied, and its injection type is
                // converted separately from the variable type.
                case InjectVariableSourceEntity injectVariableSourceEntity:
                    return new InjectVariableSourceTemplateModel
                    {
                        Inject = new InjectionTypeAndIndexTemplateModel
                        {
                            Index = injectVariableSourceEntity.Inject.Index,
                            InjectionType = EnumConverter.MapByNameFast<DataModels.InjectionDataModelType>(injectVariableSourceEntity.Inject.InjectionType)
                        },
                        InjectVariable = EnumConverter.MapByNameFast<DataModels.InjectVariableType>(injectVariableSourceEntity.InjectVariable)
                    };
                // The entity key is wrapped in a new ReportPointDataModelKey. MapToEntity reads it
                // back through that key's Entity property.
                case ReportPointSourceEntity reportPointSourceEntity:
                    return new ReportPointSourceTemplateModel
                    {
                        ReportPointKey = new DataModels.ReportPointDataModelKey(reportPointSourceEntity.ReportPointKey),
                        ResponseType = EnumConverter.MapByNameFast<ResponseType>(reportPointSourceEntity.ResponseType)
                    };
                // The entity's InjectionTypeAndIndexModel becomes the model's
                // InjectionTypeAndIndex, and it must be non-null.
                case UserDefinedVariableSourceEntity userDefinedVariableSourceEntity:
                    return new UserDefinedVariableSourceTemplateModel
                    {
                        InjectionTypeAndIndex = new InjectionTypeAndIndexTemplateModel
                        {
                            Index = userDefinedVariableSourceEntity.InjectionTypeAndIndexModel.Index,
                            InjectionType = EnumConverter.MapByNameFast<DataModels.InjectionDataModelType>(userDefinedVariableSourceEntity.InjectionTypeAndIndexModel.InjectionType)
                        },
                        Name = userDefinedVariableSourceEntity.Name,
                        IsNumeric = userDefinedVariableSourceEntity.IsNumeric
                    };
                // The variable table, sort order and variable names have private setters on the
                // model, so they are set after the initializer through the Set methods.
                case FormulaPointSourceEntity formulaEntity:
                    FormulaSourceTemplateModel template = new FormulaSourceTemplateModel
                    {
                        Name = formulaEntity.Name,
                        Formula = formulaEntity.Formula,
                        Unit = formulaEntity.Unit,
                        UseAllCurves = formulaEntity.UseAllCurves
                    };
                    // Each nested source is mapped recursively. For example, a table {"a":
                    // ReportPointSourceEntity, "b": null} becomes {"a":
                    // ReportPointSourceTemplateModel, "b": null}. VariableTable and SortOrder must
                    // be non-null, because ToDictionary and Select throw ArgumentNullException on
                    // a null source.
                    template.SetVariableTable(CreateVariableTable(formulaEntity.VariableTable));
                    template.SetSortOrder(CreateSortOrder(formulaEntity.SortOrder));
                    template.SetFormulaVariableNames(formulaEntity.FormulaVariableNames);
                    return template;
                // A subtraction source carries no data, so only a new empty model is created.
                case SubtractionCurvePointSourceEntity _:
                    return new SubtractionCurvePointSourceTemplateModel();
                case BlsMachineLearningCurveSourceEntity blsMachineLearningCurveSourceEntity:
                    return new BlsMachineLearningCurveSourceTemplateModel
                    {
                        Type = EnumConverter.MapByNameFast<Common.BlsMachineLearningColumnType>(blsMachineLearningCurveSourceEntity.Type)
                    };
                // Null is a valid input here, which also lets null nested sources inside variable
                // tables and sort orders stay null instead of throwing.
                case null:
                    return null;
                default:
                    throw new ArgumentException("Entity type not supported.", nameof(entity));
            }
        }

        /// <summary>
        /// Keys are copied unchanged, so they stay as unique as in the source dictionary. Each
        /// value goes through MapToModel, and the result is a new dictionary.
        /// </summary>
        private Dictionary<string, CurveSourceTemplateModel> CreateVariableTable(Dictionary<string, CurveSourceEntity> variableTable) => variableTable.ToDictionary(p => p.Key, p => MapToModel(p.Value));

        /// <summary>
        /// Entries keep their list order. Each entry's Inverted flag is copied and its Source is
        /// mapped recursively, with a null Source staying null.
        /// </summary>
        private List<SortOrderTemplateModel> CreateSortOrder(IEnumerable<SortOrderEntity> sortOrder) => sortOrder.Select(o => new SortOrderTemplateModel
        {
            Inverted = o.Inverted,
            Source = MapToModel(o.Source)
        }).ToList();

        /// <summary>
        /// Mirror of MapToModel: each model subtype builds the entity subtype that MapToModel
        /// reads. Null gives null, and an unknown subtype throws ArgumentException.
        /// </summary>
        public virtual CurveSourceEntity MapToEntity(CurveSourceTemplateModel model)
        {
            switch (model)
            {
                case GeneralVariableSourceTemplateModel generalVariableSourceEntity:
                    return new GeneralVariableSourceEntity
                    {
                        VariableType = EnumConverter.MapByNameFast<GeneralVariableTypeDal>(generalVariableSourceEntity.VariableType)
                    };
                // Inject must be non-null. The index is copied, and the injection type and
                // variable type are each converted to their DAL enums.
                case InjectVariableSourceTemplateModel injectVariableSourceEntity:
                    return new InjectVariableSourceEntity
                    {
                        Inject = new DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveInjection.InjectionTypeAndIndexEntity
                        {
                            Index = injectVariableSourceEntity.Inject.Index,
                            InjectionType = EnumConverter.MapByNameFast<DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums.InjectionTypeDal>(injectVariableSourceEntity.Inject.InjectionType)
                        },
                        InjectVariable = EnumConverter.MapByNameFast<DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table.InjectVariableTypeDal>(injectVariableSourceEntity.InjectVariable)
                    };
                // ReportPointKey must be non-null, because its Entity property is read directly.
                case ReportPointSourceTemplateModel reportPointSourceEntity:
                    return new ReportPointSourceEntity
                    {
                        ReportPointKey = reportPointSourceEntity.ReportPointKey.Entity,
                        ResponseType = EnumConverter.MapByNameFast<DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.ResponseTypeDal>(reportPointSourceEntity.ResponseType)
                    };
                case UserDefinedVariableSourceTemplateModel userDefinedVariableSourceEntity:
                    return new UserDefinedVariableSourceEntity
                    {
                        InjectionTypeAndIndexModel = new DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveInjection.InjectionTypeAndIndexEntity
                        {
                            Index = userDefinedVariableSourceEntity.InjectionTypeAndIndex.Index,
                            InjectionType = EnumConverter.MapByNameFast<DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums.InjectionTypeDal>(userDefinedVariableSourceEntity.InjectionTypeAndIndex.InjectionType)
                        },
                        Name = userDefinedVariableSourceEntity.Name,
                        IsNumeric = userDefinedVariableSourceEntity.IsNumeric
                    };
                // Unlike MapToModel, every property is set in the initializer, because the entity
                // allows it. Nested sources are mapped back through CreateVariableTableEntity and
                // CreateSortOrderEntity.
                case FormulaSourceTemplateModel formulaTemplate:
                    return new FormulaPointSourceEntity
                    {
                        Name = formulaTemplate.Name,
                        Formula = formulaTemplate.Formula,
                        Unit = formulaTemplate.Unit,
                        VariableTable = CreateVariableTableEntity(formulaTemplate.VariableTable),
                        SortOrder = CreateSortOrderEntity(formulaTemplate.SortOrder),
                        UseAllCurves = formulaTemplate.UseAllCurves,
                        FormulaVariableNames = formulaTemplate.FormulaVariableNames
                    };
                case SubtractionCurvePointSourceTemplateModel _:
                    return new SubtractionCurvePointSourceEntity();
                case BlsMachineLearningCurveSourceTemplateModel blsMachineLearningCurveSourceEntity:
                    return new BlsMachineLearningCurveSourceEntity
                    {
                        Type = EnumConverter.MapByNameFast<BlsMachineLearningColumnTypeDal>(blsMachineLearningCurveSourceEntity.Type)
                    };
                case null:
                    return null;
                default:
                    throw new ArgumentException("Model type not supported.", nameof(model));
            }
        }

        /// <summary>
        /// Same shape as CreateVariableTable in the other direction. A null table makes
        /// ToDictionary throw ArgumentNullException, so a formula model must have its variable
        /// table set before mapping.
        /// </summary>
        private Dictionary<string, CurveSourceEntity> CreateVariableTableEntity(Dictionary<string, CurveSourceTemplateModel> variableTable) => variableTable.ToDictionary(p => p.Key, p => MapToEntity(p.Value));

        /// <summary>
        /// Entries keep their order. SortOrder must also be set on the model, or Select throws
        /// ArgumentNullException.
        /// </summary>
        private List<SortOrderEntity> CreateSortOrderEntity(IEnumerable<SortOrderTemplateModel> sortOrder) => sortOrder.Select(o => new SortOrderEntity
        {
            Inverted = o.Inverted,
            Source = MapToEntity(o.Source)
        }).ToList();
    }
}
