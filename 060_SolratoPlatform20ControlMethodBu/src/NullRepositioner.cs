/*
 * Provides an IRepositioner that accepts every request: both methods return
 * RepositioningError.NoError without reading their arguments or changing any state. Because the
 * constructor is private, the shared Instance is the only way to obtain one.
 */
using System;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;

namespace Solrato.Platform20.Control.MethodBuilderModel
{
  public sealed class NullRepositioner : IRepositioner
  {
    public static NullRepositioner Instance { get; } = new NullRepositioner();

    private NullRepositioner()
    {
    }

    public RepositioningError TryGetPositioningError(
      Guid assayStep,
      Guid command,
      int cycle,
      InjectRowIdentifier injectRow)
    {
      return RepositioningError.NoError;
    }

    public RepositioningError TryLockToPosition(
      Guid assayStep,
      Guid command,
      int cycle,
      InjectRowIdentifier injectRow,
      InjectPosition fromPosition,
      InjectPosition toPosition)
    {
      return RepositioningError.NoError;
    }
  }
}
