/*
 * Finds the data transfer object types in the executing assembly by namespace prefix and returns
 * them all, as classes only, or as enums minus an ignore list. Each call rescans the assembly's
 * types, and the filtering runs lazily.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;

namespace Solrato.Insight.Api
{
  public static class ReflectionSupport
  {
    /// <summary>
    /// Enums listed here are left out of the enum results; EndianType is the only entry.
    /// </summary>
    private static readonly List<Type> IgnoredEnumTypes = new List<Type>
    {
      typeof(EndianType)
    };

    private const string DataTransferObjectsRootNamespace = "Solrato.Insight.Api.Current.Evaluation.DataTransferObjects";

    public static IEnumerable<Type> GetDataTransferObjectTypes()
    {
      return DtoTypes();
    }

    public static IEnumerable<Type> GetDataTransferObjectClassTypes()
    {
      return DtoTypes().Where(t => t.IsClass);
    }

    public static IEnumerable<Type> GetDataTransferObjectEnumTypes()
    {
      return DtoTypes().Where(t => t.IsEnum).Where(t => !IgnoredEnumTypes.Contains(t));
    }

    private static IEnumerable<Type> DtoTypes()
    {
      return Assembly.GetExecutingAssembly().GetTypes().Where(t => IsDoType(t));
    }

    private static bool IsDoType(Type t)
    {
      // Prefix match, so nested namespaces such as the Settings and Tables ones count too.
      return t.Namespace.StartsWith(DataTransferObjectsRootNamespace);
    }
  }
}
