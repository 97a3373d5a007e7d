using System;

namespace Solrato.Time
{
  /// <summary>Represents a time source used to sample the current time.</summary>
  public interface ITimeSource
  {
    /// <summary>Samples the current time.</summary>
    /// <returns>The current time of this time source.</returns>
    DateTimeOffset SampleCurrentTime();
  }
}
