/*
 * Distinguishes method builder methods from immobilization methods in the method-wide positioning
 * settings.
 */
namespace Solrato.Platform20.Control.MethodBuilderModel.PosSettings
{
  public enum MethodType
  {
    MethodBuilder,
    Immobilization
  }
}
