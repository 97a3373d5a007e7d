namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
  using System;
  using System.Collections.Generic;
  using System.Linq;

  /// <summary>
  /// Legacy data store stores flow channel as short ("1" to "8"), while
  /// evaluation data model system uses <see cref="FlowChannelType"/>, using flow channel as enum type (string)
  /// is preferred since it can be a default sorting column. See also <see cref="FlowChannelType"/>.
  /// The legacy data store can never actually contain the "N/A" channel but channels are supposed to be
  /// supported by the evaluation side so the "N/A" channel above refers to that one. This gives the following
  /// mapping table:
  /// FlowChannelType = flow channel numeric value:
  /// N/A = 0  -  Invalid, should never happen when converting from file/data entity/DB
  /// 1   = 1
  /// 2   = 2
  /// 3   = 3
  /// 4   = 4
  /// 5   = 5
  /// 6   = 6
  /// 7   = 7
  /// 8   = 8
  /// </summary>
  public static class FlowChannelExtensions
  {
    /// <summary>
    /// NotApplicable is deliberately left out, so N/A has no number and no number maps to it.
    /// </summary>
    private static readonly IReadOnlyDictionary<FlowChannelType, short> FlowChannelTypeToNumberMap =
      new Dictionary<FlowChannelType, short>
      {
        {FlowChannelType.Channel1, 1},
        {FlowChannelType.Channel2, 2},
        {FlowChannelType.Channel3, 3},
        {FlowChannelType.Channel4, 4},
        {FlowChannelType.Channel5, 5},
        {FlowChannelType.Channel6, 6},
        {FlowChannelType.Channel7, 7},
        {FlowChannelType.Channel8, 8}
      };

    /// <summary>
    /// The reverse map covers only 1 to 8. Any other short, including 0, throws in
    /// ToFlowChannelType.
    /// </summary>
    private static readonly IReadOnlyDictionary<short, FlowChannelType> FlowChannelNumberToTypeMap =
      FlowChannelTypeToNumberMap.ToDictionary(p => p.Value, p => p.Key);

    private static readonly IReadOnlyDictionary<FlowChannelType, string> FlowChannelTypeToDisplayNameMap =
      new Dictionary<FlowChannelType, string>
      {
        {FlowChannelType.NotApplicable, "N/A"},
        {FlowChannelType.Channel1, "1"},
        {FlowChannelType.Channel2, "2"},
        {FlowChannelType.Channel3, "3"},
        {FlowChannelType.Channel4, "4"},
        {FlowChannelType.Channel5, "5"},
        {FlowChannelType.Channel6, "6"},
        {FlowChannelType.Channel7, "7"},
        {FlowChannelType.Channel8, "8"}
      };

    public static FlowChannelType ToFlowChannelType(this short? flowChannel)
    {
      // A null channel means N/A; a present value must be between 1 and 8.
      return !flowChannel.HasValue ? FlowChannelType.NotApplicable : flowChannel.Value.ToFlowChannelType();
    }

    public static FlowChannelType ToFlowChannelType(this short flowChannel)
    {
      if (FlowChannelNumberToTypeMap.TryGetValue(flowChannel, out var flowChannelType))
      {
        return flowChannelType;
      }

      const string errorMessage =
        "Flow channel number cannot be converted to a flow channel type. " +
        "Support for non-sensorgram curves (curves with flow channel N/A) " +
        "has probably not been implemented for this feature. " +
        "Channel should have type FlowChannelType instead of short.";
      throw new ArgumentException(errorMessage, nameof(flowChannel));
    }

    /// <summary>The maximum number of the flow channel in the flow channel enumeration.</summary>
    public static short MaximumFlowChannelNumber => FlowChannelNumberToTypeMap.Keys.Max();

    public static short ToFlowChannelNumber(this FlowChannelType flowChannel)
    {
      if (Equals(flowChannel, FlowChannelType.NotApplicable))
      {
        throw new ArgumentException(
          "Flow channel N/A cannot be converted to a number. " +
          "Support for non-sensorgram curves (curves with flow channel N/A) " +
          "has probably not been implemented for this feature. " +
          "Channel should have type FlowChannelType instead of short.", nameof(flowChannel));
      }

      // Any enum value outside the map, apart from N/A, throws KeyNotFoundException.
      return FlowChannelTypeToNumberMap[flowChannel];
    }

    public static string ToDisplayName(this FlowChannelType flowChannel)
    {
      // Unlike the number maps, this map includes N/A, so every enum value that appears here has a
      // display name.
      return FlowChannelTypeToDisplayNameMap[flowChannel];
    }
  }
}
