/*
 * Finds the settings that every series in a collection shares and writes them back onto a series
 * collection. ExtractCommonSettings reads the affinity range settings, the kinetics/affinity
 * purpose and, for both the affinity and the kinetics fit model, the fit model identifier and each
 * parameter's fit flag and start value expression, and keeps a value only where all series agree.
 * ApplyCommonSettings must follow it: it writes each stored value to every given series and skips
 * those left null, so series keep their own value for anything that differed. Agreement is decided
 * by value equality, from AffinityRangeSeriesSettingsModel.Equals and from the
 * CommonParameterSettings struct at the end of the file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Parameters;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers
{
    /// <summary>
    /// Holds the extracted common values between the two calls; a fresh instance has all fields
    /// null, so calling ApplyCommonSettings on it alone changes nothing.
    /// </summary>
    internal sealed class CommonSeriesModelSettingsProvider
    {
        #region Members

        /// <summary>
        /// Shared range settings from the last extraction; they are applied with CopyFrom, so this
        /// instance itself is never assigned to a series.
        /// </summary>
        private AffinityRangeSeriesSettingsModel _affinityRangeSeriesSettingsModel;

        private KineticsAffinityPurpose? _kineticsAffinityPurpose;

        private string _selectedAffinityFittingModelIdentifier;
        /// <summary>
        /// Maps a parameter name to its shared settings; null when the fit model identifiers
        /// differed, empty when they agreed but no parameter's settings matched across series.
        /// </summary>
        private IReadOnlyDictionary<string, CommonParameterSettings> _commonAffinityParameterSettings;

        private string _selectedKineticsFittingModelIdentifier;
        private IReadOnlyDictionary<string, CommonParameterSettings> _commonKineticsParameterSettings;

        #endregion 

        public void ExtractCommonSettings(IReadOnlyCollection<SeriesModel> seriesModels)
        {
            // Null or empty input returns at once and leaves the values of any earlier extraction
            // in place.
            if (seriesModels is null || !seriesModels.Any())
            {
                return;
            }

            // Distinct relies on the model's value equality (selected position plus options in
            // list order), so separate but equal instances collapse to one entry.
            var affinityRangeSeriesSettingsModels = seriesModels
                .Select(s => s.AffinityRangeSeriesSettings)
                .Distinct()
                .ToList();

            // With differing settings the field is cleared, so no value from an earlier extraction
            // is applied.
            if (affinityRangeSeriesSettingsModels.Count == 1)
            {
                _affinityRangeSeriesSettingsModel = affinityRangeSeriesSettingsModels[0];
            }
            else
            {
                _affinityRangeSeriesSettingsModel = null;
            }

            var kineticsAffinityPurposes = seriesModels.Select(s => s.KineticsAffinityPurpose).Distinct().ToList();
            // A single distinct purpose means every series uses it.
            if (kineticsAffinityPurposes.Count == 1)
            {
                _kineticsAffinityPurpose = kineticsAffinityPurposes[0];
            }

            (_selectedAffinityFittingModelIdentifier, _commonAffinityParameterSettings) = GetFitSettings(
                seriesModels,
                s => s.CurrentFitModelAffinity.Settings);

            (_selectedKineticsFittingModelIdentifier, _commonKineticsParameterSettings) = GetFitSettings(
                seriesModels,
                s => s.CurrentFitModelKinetics.Settings);
        }

        /// <summary>
        /// Null or empty input does nothing; otherwise each stored value that is not null (or a
        /// purpose that has a value) is written to every series, and anything left null stays as
        /// each series had it.
        /// </summary>
        public void ApplyCommonSettings(IReadOnlyCollection<SeriesModel> seriesModels)
        {
            if (seriesModels is null || !seriesModels.Any())
            {
                return;
            }

            if (_affinityRangeSeriesSettingsModel != null)
            {
                foreach (var seriesModel in seriesModels)
                {
                    ApplyCommonAffinityRangeSeriesSettings(seriesModel, _affinityRangeSeriesSettingsModel);
                }
            }

            if (_kineticsAffinityPurpose.HasValue)
            {
                foreach (var seriesModel in seriesModels)
                {
                    seriesModel.KineticsAffinityPurpose = _kineticsAffinityPurpose.Value;
                }
            }

            // The parameter settings below are applied to each series' CurrentFitModelAffinity and
            // matched by parameter name.
            if (_selectedAffinityFittingModelIdentifier != null)
            {
                foreach (var seriesModel in seriesModels)
                {
                    seriesModel.SelectedAffinityFittingModelIdentifier = _selectedAffinityFittingModelIdentifier;
                }
            }

            if (_commonAffinityParameterSettings != null)
            {
                foreach (var seriesModel in seriesModels)
                {
                    ApplyCommonParameterSettings(seriesModel.CurrentFitModelAffinity, _commonAffinityParameterSettings);
                }
            }

            if (_selectedKineticsFittingModelIdentifier != null)
            {
                foreach (var seriesModel in seriesModels)
                {
                    seriesModel.SelectedKineticsFittingModelIdentifier = _selectedKineticsFittingModelIdentifier;
                }
            }

            if (_commonKineticsParameterSettings != null)
            {
                foreach (var seriesModel in seriesModels)
                {
                    ApplyCommonParameterSettings(seriesModel.CurrentFitModelKinetics, _commonKineticsParameterSettings);
                }
            }
        }

        /// <summary>
        /// Reads one fit model kind through the given selector; when the series do not all use one
        /// fit model identifier it returns (null, null), so neither the identifier nor any
        /// parameter setting is applied later.
        /// </summary>
        private static (string selectedFitModelIdentifier, IReadOnlyDictionary<string, CommonParameterSettings> commonParameterSettings) GetFitSettings(
            IReadOnlyCollection<SeriesModel> seriesModels, Func<SeriesModel, FitSettingsModel> predicate)
        {
            var fitModelIdentifiers = seriesModels
                .Select(s => predicate(s).Identifier)
                .Distinct()
                .ToList();
            if (fitModelIdentifiers.Count != 1)
            {
                return (null, null);
            }

            var selectedAffinityFittingModelIdentifier = fitModelIdentifiers[0];

            // Pools the template parameters of all series, groups them by name and keeps a name
            // only if all its occurrences have the same fit flag and start value expression.
            // Example: P with the same fit flag and "1e5" in two series gives one distinct entry
            // and is kept; if one series has "1e6", the group holds two entries and P is dropped.
            // A name that appears in only some series is kept when those occurrences agree.
            var commonParameterSettings = seriesModels
                .SelectMany(s => predicate(s).TemplateParameters)
                .Select(t => new CommonParameterSettings(
                    t.Name,
                    t.FitPublic,
                    t.StartValueExpression))
                .GroupBy(p => p.Name)
                .Select(g => (name: g.Key, parameterSettings: g.Distinct().ToList()))
                .Where(u => u.parameterSettings.Count == 1)
                .ToDictionary(u => u.name, u => u.parameterSettings[0]);

            return (selectedAffinityFittingModelIdentifier, commonParameterSettings);
        }

        /// <summary>
        /// Copies the shared values into each series' own settings object, then may mark the
        /// affinity range position classification as assigned.
        /// </summary>
        private static void ApplyCommonAffinityRangeSeriesSettings(
            IFeatureSeriesModel seriesModel, AffinityRangeSeriesSettingsModel affinityRangeSeriesSettingsModel)
        {
            seriesModel.AffinityRangeSeriesSettings.CopyFrom(affinityRangeSeriesSettingsModel);

            // Sets the flag only to true; a failed conversion or a false result leaves the
            // classification as it was.
            if (AffinityRangePositionConverter.TryConvertToIsAffinityRangePositionClassificationAssigned(
                    seriesModel.AffinityRangeSeriesSettings.SelectedRelativePosition, out var isAffinityRangePositionClassificationAssigned)
                && isAffinityRangePositionClassificationAssigned)
            {
                seriesModel.MachineLearning.Classifications.SetIsAssigned(ClassificationType.AffinityRangePosition, true);
            }
        }

        /// <summary>
        /// Parameters of the fit model whose names are not in the dictionary keep their own fit
        /// flag and start value expression.
        /// </summary>
        private static void ApplyCommonParameterSettings(
            FitModel fitModel, IReadOnlyDictionary<string, CommonParameterSettings> commonParameterSettings)
        {
            foreach (var parameter in fitModel.Settings.TemplateParameters)
            {
                if (commonParameterSettings.TryGetValue(parameter.Name, out var parameterSettings))
                {
                    parameter.FitPublic = parameterSettings.Fit;
                    parameter.StartValueExpression = parameterSettings.StartValueExpression;
                }
            }

        }
    }

    /// <summary>
    /// Holds one template parameter's fit flag and start value expression and compares them by
    /// value, so Distinct and GroupBy in GetFitSettings can detect agreement.
    /// </summary>
    internal readonly struct CommonParameterSettings : IEquatable<CommonParameterSettings>
    {
        public string Name { get; }
        public ParameterFitPublic Fit { get; }
        public string StartValueExpression { get; }

        public CommonParameterSettings(string name, ParameterFitPublic fit, string startValueExpression)
        {
            Name = name;
            Fit = fit;
            StartValueExpression = startValueExpression;
        }

        #region comparison

        public bool Equals(CommonParameterSettings other)
        {
            // string.Equals compares ordinally and treats two nulls as equal, so expressions that
            // differ only in letter case count as different.
            return string.Equals(Name, other.Name) && Fit == other.Fit && string.Equals(StartValueExpression, other.StartValueExpression);
        }

        public override bool Equals(object obj)
        {
            return obj is CommonParameterSettings other && Equals(other);
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiply-and-XOR combination wrap on overflow instead of throwing
            // in a checked build; null strings contribute 0, and equal values give equal hashes,
            // as Distinct and GroupBy need.
            unchecked
            {
                var hashCode = (Name != null ? Name.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (int)Fit;
                hashCode = (hashCode * 397) ^ (StartValueExpression != null ? StartValueExpression.GetHashCode() : 0);
                return hashCode;
            }
        }

        public static bool operator ==(CommonParameterSettings left, CommonParameterSettings right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(CommonParameterSettings left, CommonParameterSettings right)
        {
            return !left.Equals(right);
        }

        #endregion
    }
}
