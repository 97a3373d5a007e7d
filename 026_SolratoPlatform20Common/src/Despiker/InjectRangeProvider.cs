/*
 * Computes once, at construction, the time window for one inject event from the filter length,
 * size and start offset that the provider gives for the event's type. It then answers whether a
 * time lies inside the window or past it.
 */
using System.Runtime.CompilerServices;

namespace Solrato.Platform20.Common.Despiker;

public class InjectRangeProvider
{
    private readonly IFilterInfoProvider _filterInfoProvider;
    private float _lowerRange;
    private float _upperRange;

    public float LowerRange => _lowerRange;

    public InjectRangeProvider(InjectEvent injectEvent, IFilterInfoProvider filterInfoProvider)
    {
        _filterInfoProvider = filterInfoProvider;
        CalculateEventRanges(injectEvent);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool InsideRange(float time)
    {
        // Both ends are inclusive.
        return time >= _lowerRange && time <= _upperRange;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public bool Above(float time)
    {
        // True only strictly after the upper bound. A time inside the window gives false.
        return time > _upperRange;
    }

    private void CalculateEventRanges(InjectEvent injectEvent)
    {
        var tolerance = 1e-05f;
        var halfFilterSize = _filterInfoProvider.GetFilterSizeFromEvent(injectEvent.Type) / 2f;
        var startOffset = _filterInfoProvider.GetStartOffsetFromEvent(injectEvent.Type);
        var endOffset = _filterInfoProvider.GetFilterLengthFromEvent(injectEvent.Type) + startOffset;
        var eventTime = injectEvent.Time;
        // The window is narrowed by half the filter size at each end and widened by the tolerance.
        // With event time 100, offset -1.5, length 4 and size 1.5, the bounds are about 99.25 and
        // 101.75. If the size exceeds the length, lower is above upper and InsideRange never
        // holds.
        _lowerRange = eventTime + startOffset + halfFilterSize - tolerance;
        _upperRange = eventTime + endOffset - halfFilterSize + tolerance;
    }
}
