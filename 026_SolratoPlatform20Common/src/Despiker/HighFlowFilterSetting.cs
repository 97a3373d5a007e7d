/*
 * Wraps a FilterSetting preset for high-flow use, with length 1.5, size 0.5 and start offset -1.0.
 * It exposes these as float properties that write through to the wrapped setting.
 * UpdateFilterSetting can override them from a dictionary keyed by the three constants.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Common.Despiker;

public class HighFlowFilterSetting : IFilterSetting
{
    public const string FilterLengthKey = "HighFlowFilterLengthInSecondsForSensorgramSpikeReducer";
    public const string FilterSizeKey = "HighFlowFilterSizeInSecondsForSensorgramSpikeReducer";
    public const string StartOffsetKey = "HighFlowStartOffsetFromInjectInSecondsForSensorgramSpikeReducer";
        
    private readonly FilterSetting _filterSetting;
        
    /// <summary>
    /// The sample period goes to FilterSetting, which uses it in GetFilterSizeInSamples.
    /// </summary>
    public HighFlowFilterSetting(double samplePeriod)
    {
        _filterSetting = new FilterSetting(samplePeriod)
        {
            LengthToFilter = 1.5f,
            FilterSize = 0.5f,
            StartOffsetFromEvent = -1.0f
        };
    }

    /// <summary>
    /// Only keys that are present overwrite a value. Missing keys keep the current value, and other
    /// keys are ignored. A null dictionary throws.
    /// </summary>
    public void UpdateFilterSetting(Dictionary<string, float> parameters)
    {
        if (parameters.ContainsKey(FilterLengthKey))
            _filterSetting.LengthToFilter = parameters[FilterLengthKey];
        if (parameters.ContainsKey(FilterSizeKey))
            _filterSetting.FilterSize = parameters[FilterSizeKey];
        if (parameters.ContainsKey(StartOffsetKey))
            _filterSetting.StartOffsetFromEvent = parameters[StartOffsetKey];
    }

    public float LengthToFilter
    {
        // The getters cast the wrapped values back to float, so a setter and a getter round-trip
        // through the wrapped FilterSetting.
        get => (float)_filterSetting.LengthToFilter;
        set => _filterSetting.LengthToFilter = value;
    }
    public float StartOffsetFromEvent
    {
        get => (float)_filterSetting.StartOffsetFromEvent;
        set => _filterSetting.StartOffsetFromEvent = value;
    }
    public float FilterSize
    {
        get => (float)_filterSetting.FilterSize;
        set => _filterSetting.FilterSize = value;
    }

    public int GetFilterSizeInSamples()
    {
        // The conversion from filter size to samples is done by FilterSetting with the sample
        // period given at construction.
        return _filterSetting.GetFilterSizeInSamples();
    }
}
