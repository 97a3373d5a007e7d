/*
 * Wraps a FilterSetting preset with length 4.0, size 1.5 and start offset -1.5. Its float
 * properties forward to the wrapped setting. UpdateFilterSetting can override each value from a
 * dictionary keyed by the constants below.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Common.Despiker;

public class StandardFilterSetting : IFilterSetting
{
    public const string FilterLengthKey = "FilterLengthInSecondsForSensorgramSpikeReducer";
    public const string FilterSizeKey = "FilterSizeInSecondsForSensorgramSpikeReducer";
    public const string StartOffsetKey = "StartOffsetFromInjectInSecondsForSensorgramSpikeReducer";
        
    private readonly FilterSetting _filterSetting;
        
    /// <summary>
    /// The sample period is kept by FilterSetting and later used to convert the filter size to
    /// samples.
    /// </summary>
    public StandardFilterSetting(double samplePeriod)
    {
        _filterSetting = new FilterSetting(samplePeriod)
        {
            LengthToFilter = 4.0f,
            FilterSize = 1.5f,
            StartOffsetFromEvent = -1.5f
        };
    }

    /// <summary>
    /// Absent keys leave their current values, and keys other than these three are ignored. A null
    /// dictionary throws.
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
        // Reads cast the wrapped value to float. Writes pass straight through.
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
        // The sample count comes from FilterSetting using the sample period given at construction.
        return _filterSetting.GetFilterSizeInSamples();
    }
}
