/*
 * Looks up a positioning group from a set of positioning group parameters.
 */
namespace Solrato.Platform20.Control.MethodBuilderModel.Factories
{
  using Solrato.Platform20.Common.Positioning;


  public interface IPositioningGroupRetriever
  {
    PositioningGroup GetPositioningGroup(PositioningGroupParameters parameters);
  }
}
