/*
 * Converts curve-analysis template settings between template models and their persisted entities
 * for the EC50 and PLA analysis modes. Each mapper translates enums by member name, copies flags
 * and PLA limit settings, and converts sort-order lists in both directions. Lists go to entities
 * through CurveAnalyisSortTemplateApplier. They come back through a per-mode TemplateFromSource
 * that recognises only that mode's result and setting column entities.
 * CurveAnalysisSettingTemplateModel groups both modes' template data under one selected
 * CurveAnalysisMode.
 */
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.Template;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.TableColumns;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurveAnalysis;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.Template
{
    public static class Ec50TemplateModelMapper
    {
        public static Ec50ModelEntity MapToEntity(Ec50TemplateModel model)
        {
            // The nested initializers for ResultColumns and SettingColumns set SortOrder on the
            // column objects the new entity already holds. This syntax does not create those
            // objects.
            var ret = new Ec50ModelEntity
                          {
                              RelativePotencyType = EnumConverter.MapByNameFast<RelativePotencyTypeDal>(model.RelativePotencyType),
                              Normalize = EnumConverter.MapByNameFast<NormalizationTypeDal>(model.Normalize),
                              ResultColumns =
                                  {
                                      SortOrder = CurveAnalyisSortTemplateApplier.Apply(model.ResultTableSortOrder),
                                  },
                              SettingColumns =
                                  {
                                      SortOrder = CurveAnalyisSortTemplateApplier.Apply(model.SettingsTableSortOrder)
                                  }
                          };
            return ret;
        }
        public static Ec50TemplateModel MapToModel(Ec50ModelEntity entity)
        {
            // Enum values are translated by member name between the model and DAL enum types.
            var model = new Ec50TemplateModel
                            {
                                RelativePotencyType = EnumConverter.MapByNameFast<RelativePotencyType>(entity.RelativePotencyType),
                                Normalize = EnumConverter.MapByNameFast<NormalizationType>(entity.Normalize)
                            };

            // Missing column containers are filled in on the passed entity itself, so reading a
            // model changes the caller's entity. This also gives the sort-order mapping below a
            // container to read from.
            if (entity.ResultColumns == null)
            {
                entity.ResultColumns = new ColumnsEntity();
            }
            if (entity.SettingColumns == null)
            {
                entity.SettingColumns = new ColumnsEntity();
            }
            // Unlike the PLA model, the EC50 model replaces its list references here instead of
            // clearing and refilling its existing lists.
            model.SetResultTableSortOrder(MapToModel(entity.ResultColumns.SortOrder));
            model.SetSettingsTableSortOrder(MapToModel(entity.SettingColumns.SortOrder));

            return model;
        }

        public static List<SortOrderTemplateModel> MapToModel(IEnumerable<SortOrderEntity> sortOrder)
        {
            // The result has one entry per stored entry, in the same order. An entry whose source
            // is not an EC50 column entity gets a null Source. For example, an
            // Ec50SettingColumnEntity entry followed by a PLA column entry gives a setting
            // template, then a null source.
            return sortOrder.Select(sort => new SortOrderTemplateModel
                                    {
                                        Source = TemplateFromSource(sort.Source),
                                        Inverted = sort.Inverted
                                    }).ToList();
        }

        /// <summary>
        /// Result columns are tested before setting columns, and the column type enum is mapped by
        /// name. Any other source, including null, yields null because both as casts fail.
        /// </summary>
        private static CurveSourceTemplateModel TemplateFromSource(CurveSourceEntity entity)
        {
            var newResult = entity as Ec50ResultColumnEntity;
            if(newResult != null)
            {
                return new Ec50ResultColumnTemplate
                           {
                               ColumnType = EnumConverter.MapByNameFast<Ec50ResultsColumnType>(newResult.Type)
                           };
            }
            var newSetting = entity as Ec50SettingColumnEntity;
            if (newSetting != null)
            {
                return new Ec50SettingColumnTemplate
                {
                    ColumnType = EnumConverter.MapByNameFast<Ec50SettingsColumnType>(newSetting.Type)
                };
            }
            return null;
        }
    }

    /// <summary>
    /// Template form of a PLA result table column, identified only by its column type.
    /// </summary>
    public class PlaResultColumnTemplate : CurveSourceTemplateModel
    {
        public PlaResultsColumnType ColumnType { get; set; }
    }

    public class PlaSettingColumnTemplate : CurveSourceTemplateModel
    {
        public PlaSettingsColumnType ColumnType { get; set; }
    }

    /// <summary>
    /// One named PLA setting with a lower and an upper limit. The class does not check that
    /// LowerLimit is below UpperLimit.
    /// </summary>
    public class PlaSettingsTemplateModel
    {
        public double LowerLimit { get; set; }

        public double UpperLimit { get; set; }

        public string Name { get; set; }
    }

    /// <summary>
    /// Template data for PLA analysis. The three lists are created once in the constructor and have
    /// no setters. The ClearAndAdd methods therefore refill the same instances, and anyone holding
    /// a list reference sees the new content.
    /// </summary>
    public class PlaTemplateModel
    {
        public NormalizationType Normalize { get; set; }

        public RelativePotencyType RelativePotencyType { get; set; }

        public bool CommonFit { get; set; }

        public bool IndividualFit { get; set; }

        public List<PlaSettingsTemplateModel> SettingModels { get; }

        public void ClearAndAddSettingModels(IEnumerable<PlaSettingsTemplateModel> settingModels)
        {
            SettingModels.Clear();
            SettingModels.AddRange(settingModels);
        }

        public List<SortOrderTemplateModel> ResultTableSortOrder { get; }

        public void ClearAndAddResultTableSortOrder(IEnumerable<SortOrderTemplateModel> order)
        {
            ResultTableSortOrder.Clear();
            ResultTableSortOrder.AddRange(order);
        }

        public List<SortOrderTemplateModel> SettingsTableSortOrder { get; }

        public void ClearAndAddSettingsTableSortOrder(IEnumerable<SortOrderTemplateModel> order)
        {
            SettingsTableSortOrder.Clear();
            SettingsTableSortOrder.AddRange(order);
        }

        public PlaTemplateModel()
        {
            SettingModels = new List<PlaSettingsTemplateModel>();
            ResultTableSortOrder = new List<SortOrderTemplateModel>();
            SettingsTableSortOrder = new List<SortOrderTemplateModel>();
        }
    }

    /// <summary>
    /// The constructor starts in mode None with non-null PLA and EC50 models, so both sub-models
    /// exist whichever mode is later chosen.
    /// </summary>
    public class CurveAnalysisSettingTemplateModel
    {
        public CurveAnalysisMode CurveAnalysisMode { get; set; }

        public PlaTemplateModel PlaModel { get; set; }

        public Ec50TemplateModel Ec50Model { get; set; }

        public CurveAnalysisSettingTemplateModel()
        {
            CurveAnalysisMode = CurveAnalysisMode.None;
            PlaModel = new PlaTemplateModel();
            Ec50Model = new Ec50TemplateModel();
        }
    }

    /// <summary>
    /// Template data for EC50 analysis. Its sort-order lists start empty and are swapped whole
    /// through the Set methods, which store the given list as is.
    /// </summary>
    public class Ec50TemplateModel
    {
        public NormalizationType Normalize { get; set; }

        public RelativePotencyType RelativePotencyType { get; set; }

        public List<SortOrderTemplateModel> ResultTableSortOrder { get; private set; }

        public void SetResultTableSortOrder(List<SortOrderTemplateModel> resultTableSortOrder)
        {
            ResultTableSortOrder = resultTableSortOrder;
        }

        public List<SortOrderTemplateModel> SettingsTableSortOrder { get; private set; }

        public void SetSettingsTableSortOrder(List<SortOrderTemplateModel> settingsTableSortOrder)
        {
            SettingsTableSortOrder = settingsTableSortOrder;
        }

        public Ec50TemplateModel()
        {
            ResultTableSortOrder = new List<SortOrderTemplateModel>();
            SettingsTableSortOrder = new List<SortOrderTemplateModel>();
        }
    }

    public static class PlaTemplateModelMapper
    {
        public static PlaModelEntity MapToEntity(PlaTemplateModel model)
        {
            // Copies the enums by name and the two fit flags. Setting models and sort orders are
            // added after the entity exists.
            var ret = new PlaModelEntity
                          {
                              RelativePotencyType = EnumConverter.MapByNameFast<RelativePotencyTypeDal>(model.RelativePotencyType),
                              Normalize = EnumConverter.MapByNameFast<NormalizationTypeDal>(model.Normalize),
                              CommonFit = model.CommonFit,
                              IndividualFit = model.IndividualFit
                          };
            // Each PLA setting becomes a new entity with the same name and limits, in list order.
            var settingModels = model.SettingModels.Select(setting => new PlaSettingsModelEntity
                                                                       {
                                                                           Name = setting.Name,
                                                                           LowerLimit = setting.LowerLimit,
                                                                           UpperLimit = setting.UpperLimit
                                                                       }).ToList();
            ret.SettingModels = settingModels;
            // Assigns into the ResultColumns and SettingColumns objects the new entity already
            // holds. This method does not create them.
            ret.ResultColumns.SortOrder = CurveAnalyisSortTemplateApplier.Apply(model.ResultTableSortOrder);
            ret.SettingColumns.SortOrder = CurveAnalyisSortTemplateApplier.Apply(model.SettingsTableSortOrder);
            return ret;
        }

        public static PlaTemplateModel MapToModel(PlaModelEntity entity)
        {
            var model = new PlaTemplateModel
                            {
                                RelativePotencyType = EnumConverter.MapByNameFast<RelativePotencyType>(entity.RelativePotencyType),
                                Normalize = EnumConverter.MapByNameFast<NormalizationType>(entity.Normalize),
                                CommonFit = entity.CommonFit,
                                IndividualFit = entity.IndividualFit,
                            };
            // Setting models are copied back field by field before the column containers are
            // checked.
            var settingModels = entity.SettingModels.Select(setting => new PlaSettingsTemplateModel
                                                                       {
                                                                           Name = setting.Name,
                                                                           LowerLimit = setting.LowerLimit,
                                                                           UpperLimit = setting.UpperLimit
                                                                       }).ToList();
            model.ClearAndAddSettingModels(settingModels);

            // As in the EC50 mapper, missing column containers are created on the passed entity
            // itself before the sort orders are read.
            if (entity.ResultColumns == null)
            {
                entity.ResultColumns = new ColumnsEntity();
            }
            if (entity.SettingColumns == null)
            {
                entity.SettingColumns = new ColumnsEntity();
            }
            // The ClearAndAdd methods refill the lists the new model already owns.
            model.ClearAndAddResultTableSortOrder(MapToModel(entity.ResultColumns.SortOrder));
            model.ClearAndAddSettingsTableSortOrder(MapToModel(entity.SettingColumns.SortOrder));

            return model;
        }

        public static List<SortOrderTemplateModel> MapToModel(IEnumerable<SortOrderEntity> sortOrder)
        {
            return sortOrder.Select(sort => new SortOrderTemplateModel
                                                {
                                                    Source = TemplateFromSource(sort.Source),
                                                    Inverted = sort.Inverted
                                                }).ToList();
        }

        /// <summary>
        /// Follows the same pattern as the EC50 version, for PLA result and settings column
        /// entities. Any other source maps to null.
        /// </summary>
        private static CurveSourceTemplateModel TemplateFromSource(CurveSourceEntity entity)
        {
            var newResult = entity as PlaResultColumnEntity;
            if(newResult != null)
            {
                return new PlaResultColumnTemplate
                           {
                               ColumnType = EnumConverter.MapByNameFast<PlaResultsColumnType>(newResult.Type)
                           };
            }
            var newSetting = entity as PlaSettingsColumnEntity;
            if (newSetting != null)
            {
                return new PlaSettingColumnTemplate
                {
                    ColumnType = EnumConverter.MapByNameFast<PlaSettingsColumnType>(newSetting.Type)
                };
            }
            return null;
        }
    }
}
