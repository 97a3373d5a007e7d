/*
 * Redirects the type names stored in a BinaryFormatter stream so that data written under one
 * namespace deserializes into the types of another. BindToType swaps the listed source namespaces
 * for the target namespace, takes the assembly from a given type and rewrites the assembly part of
 * generic arguments. It also writes this binder's own assembly version into any DAL.Entity
 * assembly reference before resolving the name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;

namespace Solrato.Platform20.DAL.Entity.Version.Conversion.EntityModels
{
    public class TypeOnlyBinder : SerializationBinder
    {
        public TypeOnlyBinder(List<string> mapFromNamespaces, string mapToNamespace, Type typeToGetAssemblyFrom)
        {
            _mapFromNamespaces = mapFromNamespaces;
            _mapToNamespace = mapToNamespace;
            _typeToGetAssemblyFrom = typeToGetAssemblyFrom;
        }

        public override Type BindToType(string assemblyName, string typeName)
        {
            // Names containing none of the source namespaces keep their stored assembly and get
            // only the version update below.
            if (_mapFromNamespaces.Any(x => typeName.Contains(x)))
            {
                var assemblyToGetFrom = Assembly.GetAssembly(_typeToGetAssemblyFrom);
                foreach (var mapFromNs in _mapFromNamespaces)
                {
                    if (typeName.Contains(mapFromNs) && mapFromNs != _mapToNamespace)
                    {
                        typeName = typeName.Replace(mapFromNs, _mapToNamespace);
                    }
                }

                if (typeName.Contains(".Generic"))
                {
                    return Type.GetType(Regex.Replace(typeName, @"\[(?<t>[^\[\],]+),[^\[\]]*\]",
                        m => m.Groups["t"].Value.Contains(_mapToNamespace) ? "[" + m.Groups["t"].Value + ", " + assemblyToGetFrom.FullName + "]" : m.Value));
                }

                assemblyName = assemblyToGetFrom.FullName;
            }

            typeName = UpdateDalEntityVersion(typeName);
            assemblyName = UpdateDalEntityVersion(assemblyName);
            // Type.GetType returns null when the combined name cannot be resolved.
            return Type.GetType(typeName + ", " + assemblyName);
        }

        private static string UpdateDalEntityVersion(string oldName)
        {
            const string prefix = "DAL.Entity, Version=";
            var indexVersionStart = oldName.IndexOf(prefix, StringComparison.Ordinal);
            if (indexVersionStart < 0)
            {
                return oldName;
            }
            indexVersionStart += prefix.Length;
            var indexVersionEnd = oldName.IndexOf(", ", indexVersionStart, StringComparison.Ordinal);
            if (indexVersionEnd < 0)
            {
                return oldName;
            }
            return oldName.Remove(indexVersionStart, indexVersionEnd - indexVersionStart).Insert(indexVersionStart, CurrentVersion);
        }

        #region Property and indexer

        private readonly List<string> _mapFromNamespaces;

        private readonly string _mapToNamespace;

        private readonly Type _typeToGetAssemblyFrom;

        /// <summary>
        /// The version of the assembly containing this binder, read once when the class
        /// initializes.
        /// </summary>
        private static readonly string CurrentVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();

        #endregion
    }
}
