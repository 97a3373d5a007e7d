/*
 * Wraps a FilterSetting preset with length 12.0, size 3.5 and start offset -4.0. Its three float
 * properties read and write the wrapped setting. UpdateFilterSetting overrides values from a
 * dictionary using the three key constants.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Common.Despiker;

public class LargeFilterSetting : IFilterSetting
{
    public const string FilterLengthKey = "HighFilterLengthInSecondsForSensorgramSpikeReducer";
    public const string FilterSizeKey = "HighFilterSizeInSecondsForSensorgramSpikeReducer";
    public const string StartOffsetKey = "HighStartOffsetFromInjectInSecondsForSensorgramSpikeReducer";
        
    private readonly FilterSetting _filterSetting;
        
    /// <summary>
    /// The sample period is passed on to FilterSetting for the sample conversion.
    /// </summary>
    public LargeFilterSetting(double samplePeriod)
    {
        _filterSetting = new FilterSetting(samplePeriod)
        {
            LengthToFilter = 12.0f,
            FilterSize = 3.5f,
            StartOffsetFromEvent = -4.0f
        };
    }

    /// <summary>
    /// Each key is checked on its own, so a dictionary with only FilterSizeKey changes the size and
    /// leaves length and offset as they are. A null dictionary throws.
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
        // Values are stored in the wrapped FilterSetting and cast to float on read.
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
        // Delegated to FilterSetting, which converts using the sample period.
        return _filterSetting.GetFilterSizeInSamples();
    }
}
