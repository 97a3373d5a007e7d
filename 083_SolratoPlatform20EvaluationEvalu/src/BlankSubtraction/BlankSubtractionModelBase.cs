/*
 * Builds the list of blank-definition options that a user can choose from, and finds which curves
 * act as blank definitions for a given curve. The options come from BlankDefinitionFinder in a
 * fixed order: negative controls first, then blank controls, then a single zero-concentration
 * sample entry if such a sample exists. The list is cached on first read and rebuilt only after
 * UpdateAtBlankDefinitionsChanged clears it, so the finder must be assigned before the first read.
 * The lookup methods build a BlankDefinitionKey from the settings' selected type key and the
 * curve's origin, then pass it to the finder together with the run, channel and cycle.
 * CreateDefaultSettings and SetDefaultSettings depend on the list order, because they select the
 * first option.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.BlankSubtraction;
using Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction.BlankDefinitionFinding;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.BlankSubtraction
{
    public abstract class BlankSubtractionModelBase
    {
        protected BlankDefinitionFinder BlankDefinitionFinder { get; set; }

        protected const int NumberOfChannels = 8;

        /// <summary>
        /// Lazily built cache behind BlankDefinitionChoiceModels; null means it must be rebuilt
        /// from the finder on the next read.
        /// </summary>
        private List<BlankDefinitionChoiceModel> _blankDefinitionChoiceModels;

        public ReadOnlyCollection<BlankDefinitionChoiceModel> BlankDefinitionChoiceModels
        {
            get
            {
                if (_blankDefinitionChoiceModels == null)
                {
                    _blankDefinitionChoiceModels = new List<BlankDefinitionChoiceModel>();

                    // Negative-control options copy the type, solution and concentration but not
                    // IsIgnoreSolution, so that flag keeps whatever value a new
                    // BlankDefinitionTypeKeyEntity starts with.
                    foreach (var key in BlankDefinitionFinder.NegativeControlSolutionAndConcentrationList())
                    {
                        _blankDefinitionChoiceModels.Add(
                            new BlankDefinitionChoiceModel
                            {
                                BlankDefinitionTypeKey = new BlankDefinitionTypeKey(new BlankDefinitionTypeKeyEntity
                                {
                                    BlankDefinitionType = EnumConverter.MapByName<BlankDefinitionTypeDal>(key.BlankDefinitionTypes),
                                    Solution = key.Solution,
                                    Concentration = key.Concentration,
                                })
                            });
                    }

                    // Blank-control options also carry IsIgnoreSolution, which the choice view
                    // model later shows as "Blank control: All".
                    foreach (var key in BlankDefinitionFinder.BlankControlSolutionList())
                    {
                        _blankDefinitionChoiceModels.Add(
                            new BlankDefinitionChoiceModel
                            {
                                BlankDefinitionTypeKey = new BlankDefinitionTypeKey(new BlankDefinitionTypeKeyEntity
                                {
                                    BlankDefinitionType = EnumConverter.MapByName<BlankDefinitionTypeDal>(key.BlankDefinitionTypes),
                                    Solution = key.Solution,
                                    IsIgnoreSolution = key.IsIgnoreSolution,
                                    Concentration = key.Concentration,
                                })
                            });
                    }

                    // At most one zero-concentration sample option is added, after every control
                    // option.
                    if (BlankDefinitionFinder.HasSampleWithZeroConcentration())
                    {
                        // The factory key is only a template: its fields are copied into a fresh
                        // entity, so the option wraps its own entity.
                        var key = BlankDefinitionTypeKey.CreateSampleWithZeroConcentrationKey();
                        _blankDefinitionChoiceModels.Add(
                            new BlankDefinitionChoiceModel
                            {
                                BlankDefinitionTypeKey = new BlankDefinitionTypeKey(new BlankDefinitionTypeKeyEntity
                                {
                                    BlankDefinitionType = EnumConverter.MapByName<BlankDefinitionTypeDal>(key.BlankDefinitionTypes),
                                    Solution = key.Solution,
                                    Concentration = key.Concentration,
                                })
                            });
                    }
                }

                // Hands out a read-only wrapper over the cached list, so callers cannot add or
                // remove options. Wrappers obtained before an invalidation still point at the old
                // list.
                return _blankDefinitionChoiceModels.AsReadOnly();
            }
        }

        /// <summary>
        /// Call this whenever the finder's blank definitions change, otherwise readers keep seeing
        /// the stale cached options.
        /// </summary>
        public void UpdateAtBlankDefinitionsChanged()
        {
            _blankDefinitionChoiceModels = null;
        }
        
        /// <summary>
        /// Lists every declared BlankDefinitionSearchScope value, in the order Enum.GetValues
        /// returns them, which is sorted by underlying value.
        /// </summary>
        public static IEnumerable<BlankDefinitionSearchScope> BlankDefinitionSearchScopes
        {
            get
            {
                return Enum.GetValues(typeof (BlankDefinitionSearchScope)).Cast<BlankDefinitionSearchScope>();
            }
        }

        public static IEnumerable<BlankDefinitionSearchDimension> BlankDefinitionSearchDimensions
        {
            get
            {
                return Enum.GetValues(typeof (BlankDefinitionSearchDimension)).Cast<BlankDefinitionSearchDimension>();
            }
        }

        /// <summary>
        /// Create BlankSubtractionSettings that are initialized to reasonable default settings.
        /// </summary>
        public BlankSubtractionSettings CreateDefaultSettings()
        {
            // Starts from an empty entity and then applies the same defaulting as
            // SetDefaultSettings, so the two methods cannot drift apart.
            var blankSubtractionSettings = new BlankSubtractionSettings(BlankSubtractionSettings.CreateDefaultEntity());

            SetDefaultSettings(blankSubtractionSettings);

            return blankSubtractionSettings;
        }

        /// <summary>
        /// Set the given BlankSubtractionSettings to the same reasonable default settings as
        /// those returned by <see cref="CreateDefaultSettings"/>.
        /// </summary>
        public void SetDefaultSettings(BlankSubtractionSettings blankSubtractionSettings)
        {
            // The selection is cleared first, so settings end up with no selected key rather than
            // a stale one when no options exist.
            blankSubtractionSettings.SelectedBlankDefinitionTypeKey = null;

            // Reading BlankDefinitionChoiceModels builds the cache if needed, so the finder must
            // already be set here.
            if (BlankDefinitionChoiceModels.Count > 0)
            {
                // Picks the first option in build order. For example, with no negative controls
                // and two blank controls, the first blank control becomes the default.
                blankSubtractionSettings.SelectedBlankDefinitionTypeKey = BlankDefinitionChoiceModels.First().BlankDefinitionTypeKey;
            }
        }

        /// <summary>
        /// Returns true if the given curve is a blank definition curve or an excluded
        /// blank definition candidate for the given settings, otherwise false.
        /// </summary>
        /// <param name="settings"> The settings to use </param>
        /// <param name="curve"> The curve </param>
        /// <returns> true if blank definition curve, otherwise false </returns>
        public bool IsBlankDefinitionCurve(BlankSubtractionSettings settings, ICurveModel curve)
        {
            // A null result means no key is selected, and then no curve counts as a blank
            // definition.
            var blankDefinitionFinderResult = GetBlankDefinitionFinderResult(settings, curve);

            if (blankDefinitionFinderResult == null)
            {
                return false;
            }

            // The `as` casts skip definitions that are not curves, so only curve-based definitions
            // can match.
            var blankDefinitionCurve = blankDefinitionFinderResult.BlankDefinition as BlankDefinitionCurve;
            var secondBlankDefinitionCurve = blankDefinitionFinderResult.SecondBlankDefinition as BlankDefinitionCurve;
            var allBlankDefinitionCurves = new List<ICurveModel>();
            if (blankDefinitionCurve != null)
            {
                allBlankDefinitionCurves.Add(blankDefinitionCurve.Curve);
            }
            if (secondBlankDefinitionCurve != null)
            {
                allBlankDefinitionCurves.Add(secondBlankDefinitionCurve.Curve);
            }

            // Exclusion list
            foreach (var excluded in blankDefinitionFinderResult.ExcludedBlankDefinitionCandidates)
            {
                // Excluded candidates count as well, so a curve that was considered and rejected
                // as a blank still returns true.
                var excludedBlankDefinitionCurve = excluded as BlankDefinitionCurve;
                if (excludedBlankDefinitionCurve != null)
                {
                    allBlankDefinitionCurves.Add(excludedBlankDefinitionCurve.Curve);
                }
            }

            // Matching relies on List.Contains, which uses the equality defined for the
            // ICurveModel instances.
            return allBlankDefinitionCurves.Contains(curve);
        }

        /// <summary>
        /// Throws on null arguments. Returns null when no blank-definition type is selected, and
        /// otherwise returns the finder's result for the curve's position.
        /// </summary>
        private BlankDefinitionFinderResult GetBlankDefinitionFinderResult(BlankSubtractionSettings settings, ICurveModel curve)
        {
            if (settings == null)
            {
                throw new ArgumentNullException(nameof (settings));
            }

            if (curve == null)
            {
                throw new ArgumentNullException(nameof(curve));
            }

            if (settings.SelectedBlankDefinitionTypeKey == null)
            {
                return null;
            }

            // The curve's origin supplies both the search position (run, channel, cycle) and the
            // parts that make up the key (step purpose, sensorgram type, flow cell).
            var runNumber = curve.CurveOrigin.RunNumber;
            var flowChannel = curve.CurveOrigin.FlowChannel;
            var flowCell = curve.CurveOrigin.FlowCell;
            var cycleNumber = curve.CurveOrigin.CycleNumber;
            var stepType = curve.CurveOrigin.AnalysisStepPurpose;
            var sensorgramType = curve.CurveOrigin.SensorgramType;

            // The key pairs the selected blank type with step purpose, sensorgram type and flow
            // cell, so only definitions that match on all of these can be found.
            var key = new BlankDefinitionKey(settings.SelectedBlankDefinitionTypeKey, stepType, sensorgramType, flowCell);

            // The search dimension and scope from the settings decide how the finder walks from
            // this position to a definition.
            return BlankDefinitionFinder.FindBlankDefinition(
                runNumber,
                flowChannel,
                cycleNumber,
                key,
                settings.SelectedBlankDefinitionSearchDimension,
                settings.SelectedBlankDefinitionSearchScope);
        }

        /// <summary>
        /// Returns the first and second blank-definition curves, in that order, when they exist.
        /// Unlike IsBlankDefinitionCurve, it leaves out excluded candidates.
        /// </summary>
        public List<ICurveModel> GetBlankDefinitionCurves(BlankSubtractionSettings settings, ICurveModel curve)
        {
            var allDefinitonCurves = new List<ICurveModel>();

            var blankDefinitionFinderResult = GetBlankDefinitionFinderResult(settings, curve);

            if (blankDefinitionFinderResult == null)
            {
                // When no type is selected, the result is an empty list rather than null, so
                // callers can iterate it without a null check.
                return allDefinitonCurves;
            }

            var blankDefinitionCurve = blankDefinitionFinderResult.BlankDefinition as BlankDefinitionCurve;
            var secondBlankDefinitionCurve = blankDefinitionFinderResult.SecondBlankDefinition as BlankDefinitionCurve;

            if (blankDefinitionCurve != null)
            {
                allDefinitonCurves.Add(blankDefinitionCurve.Curve);
            }
            if (secondBlankDefinitionCurve != null)
            {
                allDefinitonCurves.Add(secondBlankDefinitionCurve.Curve);
            }

            return allDefinitonCurves;
        }
    }
}
