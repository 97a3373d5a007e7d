/*
 * Checks a method for compatibility and returns the errors as strings.
 */
namespace Solrato.Platform20.Control.MethodBuilderModel.Interfaces
{
  using System.Collections.Generic;
  using Solrato.Platform20.Common.MethodBuilderModel.Models;

  public interface ICompatibilityChecker
  {
    IList<string> GetCompatibilityError(Method method);
  }
}
