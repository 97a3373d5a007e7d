/*
 * Rebuilds each series' fit collection so that it holds exactly the default fit models the creator
 * offers for the entity's grouping mode, in the same order. An existing fit whose settings
 * identifier matches a default is kept along with its results. From the defaults, only the fit
 * options of template parameters with the same name are copied onto it. A default with no matching
 * fit gets a new fit with default results, and old fits whose identifier is not offered any more
 * are dropped.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.FitModels;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.MainBusiness.Models;

public static class FitModelSettingsUpdater
{
    public static void UpdateFitModelSettingsDependingOnAvailableFeatures(
        FitModelCreator fitModelCreator,
        IEnumerable<KineticsEntity> kineticsEntities)
    {
        foreach (var kineticsEntity in kineticsEntities)
            UpdateFitModelSettingsForItem(fitModelCreator, kineticsEntity.GroupingMode, kineticsEntity.SeriesList);
    }

    private static void UpdateFitModelSettingsForItem(FitModelCreator fitModelCreator,
        KineticGroupingModeDal groupingModelDal, IEnumerable<SeriesEntity> seriesList)
    {
        // The DAL grouping mode is mapped to the business enum that DefaultFitModelSettings
        // expects.
        var groupingMode = EnumConverter.MapByNameFast<KineticGroupingMode>(groupingModelDal);
        foreach (var seriesEntity in seriesList)
        {
            // The old collection is kept aside before the property is replaced, because existing
            // fits are looked up in it below.
            var oldFitCollection = seriesEntity.FitCollection;
            seriesEntity.FitCollection = new List<FitEntity>();

            foreach (var newSettingsEntity in fitModelCreator.DefaultFitModelSettings(groupingMode))
            {
                // The identifier comparison is ordinal and case-sensitive. If several old fits
                // share an identifier, only the first one is carried over.
                var fitEntity = oldFitCollection.FirstOrDefault(f => string.Equals(f.Settings.Identifier, newSettingsEntity.Identifier));
                if (fitEntity != null)
                {
                    foreach (var newParameterEntity in newSettingsEntity.TemplateParameters.Items)
                    {
                        // SingleOrDefault throws InvalidOperationException if the old settings
                        // hold two parameters with the same name.
                        var oldParameterEntity = fitEntity.Settings.TemplateParameters.Items.SingleOrDefault(t => string.Equals(t.Name, newParameterEntity.Name));
                        // Only FitOptions is taken from the default. The old parameter's other
                        // values stay as they are, and default parameters with no namesake are not
                        // added to the kept settings.
                        if (oldParameterEntity != null) oldParameterEntity.FitOptions = newParameterEntity.FitOptions;
                    }
                }
                else
                {
                    fitEntity = new FitEntity
                    {
                        Settings = newSettingsEntity,
                        Results = FitResultsModel.CreateDefaultEntity()
                    };
                }

                seriesEntity.FitCollection.Add(fitEntity);
            }
        }
    }
}
