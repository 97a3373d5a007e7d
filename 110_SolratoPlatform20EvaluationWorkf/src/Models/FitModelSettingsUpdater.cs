/*
 * Rebuilds each series' fit collection so it holds exactly the fit settings that the
 * FitModelCreator returns as defaults for the kinetics entity's grouping mode. For each default
 * setting, a fit whose settings identifier matches is kept with its results and parameters, and
 * only the fit options of same-named template parameters are copied from the defaults. When no fit
 * matches, a new fit with default results is created. Old fits whose identifier is not among the
 * defaults are dropped, and the new collection follows the order of the defaults.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.Workflow.Models
{
    public static class FitModelSettingsUpdater
    {
        public static void UpdateFitModelSettingsDependingOnAvailableFeatures(FitModelCreator fitModelCreator,
            IEnumerable<KineticsEntity> kineticsEntities)
        {
            foreach (var kineticsEntity in kineticsEntities)
                UpdateFitModelSettingsForItem(fitModelCreator, kineticsEntity.GroupingMode, kineticsEntity.SeriesList);
        }

        private static void UpdateFitModelSettingsForItem(FitModelCreator fitModelCreator,
            KineticGroupingModeDal groupingModelDal, IEnumerable<SeriesEntity> seriesList)
        {
            // Maps the DAL grouping mode to the business KineticGroupingMode that
            // DefaultFitModelSettings takes.
            var groupingMode = groupingModelDal.MapByNameFast<KineticGroupingMode>();
            foreach (var series in seriesList)
            {
                // The old list is kept aside so existing fits can still be matched after the
                // series gets an empty collection.
                var oldFitCollection = series.FitCollection;
                series.FitCollection = new List<FitEntity>();

                var newFitModelSettings = fitModelCreator.DefaultFitModelSettings(groupingMode);
                foreach (var newSettingsEntity in newFitModelSettings)
                {
                    // Identifiers are compared with string.Equals, which is ordinal and
                    // case-sensitive; if several old fits share an identifier, only the first is
                    // kept.
                    var existingFitEntity = oldFitCollection.FirstOrDefault(f =>
                        string.Equals(f.Settings.Identifier, newSettingsEntity.Identifier));
                    if (existingFitEntity != null)
                    {
                        foreach (var newParameterEntity in newSettingsEntity.TemplateParameters.Items)
                        {
                            // SingleOrDefault throws if the existing settings hold two parameters
                            // with the same name. A new parameter absent from the existing
                            // settings is ignored, and existing parameters not among the new ones
                            // keep their options.
                            var existingParameterEntity = existingFitEntity.Settings.TemplateParameters.Items
                                .SingleOrDefault(t =>
                                    string.Equals(t.Name, newParameterEntity.Name, System.StringComparison.Ordinal));
                            if (existingParameterEntity != null)
                                existingParameterEntity.FitOptions = newParameterEntity.FitOptions;
                        }
                    }
                    else
                    {
                        existingFitEntity = new FitEntity
                        {
                            Settings = newSettingsEntity,
                            Results = FitResultsModel.CreateDefaultEntity()
                        };
                    }

                    series.FitCollection.Add(existingFitEntity);
                }
            }
        }
    }
}
