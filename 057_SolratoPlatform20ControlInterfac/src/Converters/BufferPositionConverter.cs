using System;

namespace Solrato.Platform20.Control.Interfaces.Converters;

/// <summary>
///     Class for conversion of buffer model and its string representation, implemented as a static class with extension
///     methods for better readability
/// </summary>
public static class BufferPositionConverter
{
    /// <summary>
    /// String representation of buffer position
    /// </summary>
    /// <param name="position">Buffer position</param>
    /// <param name="valueToUseForNone">Value to use for None position type</param>
    /// <returns>String representation of buffer position</returns>
    public static string ToString(BufferPosition position, string valueToUseForNone)
    {
        switch (position)
        {
            case BufferPosition.A:
                // Only A to D have letters. None and any undefined enum value return the caller's
                // valueToUseForNone.
                return "A";
            case BufferPosition.B:
                return "B";
            case BufferPosition.C:
                return "C";
            case BufferPosition.D:
                return "D";
            default:
                return valueToUseForNone;
        }
    }

    /// <summary>
    ///     Converts a string to a buffer position
    /// </summary>
    /// <param name="position">String of position</param>
    /// <returns>Buffer position</returns>
    public static BufferPosition FromString(string position)
    {
        //get first char as position
        if (string.IsNullOrWhiteSpace(position))
        {
            // Null, empty or whitespace-only input maps to None.
            return BufferPosition.None;
        }

        // Leading whitespace is trimmed so that the first letter is checked; only that first
        // character counts. For example, " b2" gives B and "Xa" gives None.
        position = position.Trim().ToUpperInvariant();
        return FromChar(position[0]);
    }

    /// <summary>
    ///     Convert a char to buffer position
    /// </summary>
    /// <param name="bufferPosition">Char where A=A, B=B, C=C, D=D</param>
    /// <returns>Buffer position</returns>
    public static BufferPosition FromChar(char? bufferPosition)
    {
        // A null char maps to None, matching the empty-string case in FromString.
        if (bufferPosition == null)
        {
            return BufferPosition.None;
        }

        // Matching ignores case, so 'c' and 'C' both give C. Any other character gives None
        // instead of throwing.
        switch (char.ToUpperInvariant(bufferPosition.Value))
        {
            case 'A':
                return BufferPosition.A;
            case 'B':
                return BufferPosition.B;
            case 'C':
                return BufferPosition.C;
            case 'D':
                return BufferPosition.D;
            default:
                return BufferPosition.None;
        }
    }
}
