using Solrato.Platform20.Common.Concurrency;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using System;
using System.Linq;
using System.Buffers;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

/// <summary>
/// Concrete class for modifying <see cref="IXyValuesBeforeDespikingProvider"/>.
/// </summary>
/// <remarks>
/// The class is thread-safe.
/// </remarks>
public sealed class XyValuesBeforeDespikingModifier : IXyValuesBeforeDespikingModifier
{
    /// <summary>
    /// Stores only the changed points per curve: their indices and their Y values before despiking.
    /// </summary>
    private readonly ConcurrentDictionary<IKey, IndexYValues> _map;

    public XyValuesBeforeDespikingModifier() : this(new ConcurrentDictionary<IKey, IndexYValues>())
    {
    }

    /// <summary>
    /// Defaults to set, so stored values are applied until the flag is turned off.
    /// </summary>
    private readonly AtomicFlag _isDespikingOnlyPerformedOnTheFinalSensorgram = new(true);

    private XyValuesBeforeDespikingModifier(ConcurrentDictionary<IKey, IndexYValues> map)
    {
        _map = map;
    }

    internal static IXyValuesBeforeDespikingModifier CreateWithMap(ConcurrentDictionary<IKey, IndexYValues> map)
    {
        return new XyValuesBeforeDespikingModifier(map);
    }

    /// <summary>
    /// Gets or sets whether despiking is only performed on the final sensorgram.
    /// </summary>
    /// <remarks>
    /// See <see cref="DespikingStatus"/> for the reason why values in <see cref="IXyValuesBeforeDespikingModifier"/> are still needed.
    /// </remarks>
    public bool IsDespikingOnlyPerformedOnTheFinalSensorgram
    {
        get => _isDespikingOnlyPerformedOnTheFinalSensorgram.IsSet;
        set
        {
            if (value)
            {
                _isDespikingOnlyPerformedOnTheFinalSensorgram.Set();
            }
            else
            {
                _isDespikingOnlyPerformedOnTheFinalSensorgram.Unset();
            }
        }
    }

    /// <summary>
    /// Clears all items in the modifier.
    /// </summary>
    public void Clear()
    {
        _map.Clear();
    }

    /// <summary>
    /// Adds new items with <paramref name="curveKey"/> as key and
    /// <paramref name="xValuesBefore"/> and <paramref name="yValuesBefore"/> as X and Y values. Each X value in <paramref name="xValuesBefore"/>
    /// has a corresponding Y value in <paramref name="yValuesBefore"/>, in the same index.
    /// </summary>
    /// <exception cref="System.ArgumentException">
    /// An item with the same key has already been added to the modifier.
    /// </exception>
    public void Add(
        IKey curveKey,
        IReadOnlyList<float> xValuesBefore,
        IReadOnlyList<double> yValuesBefore,
        IReadOnlyList<float> xValuesAfter,
        IReadOnlyList<double> yValuesAfter)
    {
        if (xValuesBefore is null)
        {
            throw new ArgumentNullException(nameof(xValuesBefore));
        }

        if (yValuesBefore is null)
        {
            throw new ArgumentNullException(nameof(yValuesBefore));
        }

        if (xValuesAfter is null)
        {
            throw new ArgumentNullException(nameof(xValuesAfter));
        }

        if (yValuesAfter is null)
        {
            throw new ArgumentNullException(nameof(yValuesAfter));
        }

        var count = xValuesBefore.Count;

        // All four lists must be the same length because one index addresses the same point in
        // each.
        if (yValuesBefore.Count != count || xValuesAfter.Count != count || yValuesAfter.Count != count)
        {
            throw new ArgumentException("Values must have equal lengths.");
        }

        // An empty curve stores nothing and is not checked for duplicate keys.
        if (count == 0)
        {
            return;
        }

        var lastIndex = count - 1;

        // Only the first and last X values are compared, as a cheap check that both lists cover
        // the same range.
        if (!Equals(xValuesBefore[0], xValuesAfter[0]) ||
            !Equals(xValuesBefore[lastIndex], xValuesAfter[lastIndex]))
        {
            throw new ArgumentException("X-values must be equal.");
        }

        var yValues = CreateIndexYValues(yValuesBefore, yValuesAfter, count);

        // Null means despiking changed no Y value; nothing is stored, so a later Add with the same
        // key will not throw.
        if (yValues is null)
        {
            return;
        }

        if (!_map.TryAdd(curveKey, yValues))
        {
            throw new ArgumentException("Values with the same curveKey already exist.", nameof(curveKey));
        }
    }

    private static IndexYValues? CreateIndexYValues(
        IReadOnlyList<double> yValuesBefore,
        IReadOnlyList<double> yValuesAfter,
        int count)
    {
        // Rented arrays can be longer than count and hold old data; only the first
        // indexValuesCount entries are read.
        var rentedIndexValues = ArrayPool<int>.Shared.Rent(count);
        var rentedYValues = ArrayPool<double>.Shared.Rent(count);

        try
        {
            return CreateIndexYValues(yValuesBefore, yValuesAfter, count, rentedIndexValues, rentedYValues);
        }
        finally
        {
            ArrayPool<int>.Shared.Return(rentedIndexValues);
            ArrayPool<double>.Shared.Return(rentedYValues);
        }
    }

    private static IndexYValues? CreateIndexYValues(
        IReadOnlyList<double> yValuesBefore,
        IReadOnlyList<double> yValuesAfter,
        int count,
        int[] rentedIndexValues,
        double[] rentedYValues)
    {
        var indexValuesCount = 0;

        for (var i = 0; i < count; i++)
        {
            // Equals on doubles treats NaN as equal to NaN, so a NaN left unchanged is not
            // recorded.
            if (!Equals(yValuesBefore[i], yValuesAfter[i]))
            {
                rentedIndexValues[indexValuesCount] = i;
                rentedYValues[indexValuesCount] = yValuesBefore[i];
                indexValuesCount++;
            }
        }

        var length = indexValuesCount;
        if (length == 0)
        {
            return null;
        }

        // Exact-size copies are made so nothing keeps a reference to pooled arrays after they are
        // returned. For example, count 1000 with 3 spikes stores two arrays of length 3 plus
        // OriginalCount 1000.
        var indexValues = new int[length];
        var yValues = new double[length];
        Array.Copy(rentedIndexValues, indexValues, length);
        Array.Copy(rentedYValues, yValues, length);

        return new IndexYValues(indexValues, yValues, count);
    }

    /// <summary>
    /// Gets the original unmodified X and Y values before despiking is performed.
    /// Returns original unmodified <paramref name="xValuesAfter"/> and <paramref name="yValuesAfter"/>, if the original unmodified X and Y values
    /// before despiking are unavailable.
    /// </summary>
    public (float[] xValues, double[] yValuesBeforeDespiking) GetXyValuesBeforeDespiking(IKey curveKey, IReadOnlyList<float> xValuesAfter, IReadOnlyList<double> yValuesAfter)
    {
        if (xValuesAfter is null)
        {
            throw new ArgumentNullException(nameof(xValuesAfter));
        }

        if (yValuesAfter is null)
        {
            throw new ArgumentNullException(nameof(yValuesAfter));
        }

        if (xValuesAfter.Count != yValuesAfter.Count)
        {
            throw new ArgumentException("Values must have equal lengths.");
        }

        // Copies are returned, so writing back the old values never alters the caller's lists.
        var xValues = xValuesAfter.ToArray();
        var yValues = yValuesAfter.ToArray();
        // With the flag off, or with no entry for the key, the after values are returned
        // unchanged.
        if (IsDespikingOnlyPerformedOnTheFinalSensorgram && _map.TryGetValue(curveKey, out var indexYValues))
        {
            // The stored indices are only valid for a curve of the same length as when they were
            // recorded.
            if (xValuesAfter.Count != indexYValues.OriginalCount)
            {
                // Defensive code for debugging. Should not happen in production.
                throw new ArgumentException($"{nameof(xValuesAfter)}.Count != {nameof(indexYValues)}.OriginalCount.");
            }

            var count = indexYValues.IndexValues.Count;

            for (var i = 0; i < count; i++)
            {
                var index = indexYValues.IndexValues[i];
                yValues[index] = indexYValues.YValues[i];
            }
        }

        return (xValues, yValues);
    }
}
