/*
 * An empty marker attribute, usable only on properties, with no data.
 */
using System;

namespace Solrato.Platform20.Common.Resources.Attributes
{
  [AttributeUsage(AttributeTargets.Property)]
  public sealed class CompareIgnoreAttribute : Attribute
  {
  }
}
