/*
 * Builds a chip description from an IChipType by reading each method's immobilization XML element.
 * The method's name becomes a key of ChipMethods, and its type texts are parsed into MethodType
 * values for that key. Methods without a name are skipped, methods that share a name merge into
 * one list, and each type appears at most once per name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Solrato.Platform20.Control.Interfaces;

namespace Solrato.Platform20.Control.Immobilization.Models
{
    /// <summary>
    /// A chip type offered in the immobilization wizard: its id, display name and the
    /// immobilization methods (by name) with the method types each supports.
    /// </summary>
    public class Chip
    {
        public Chip(IChipType chipType)
        {
            Id = chipType.Id;
            DisplayName = chipType.DisplayName;
            ChipMethods = new Dictionary<string, List<MethodType>>();
            foreach (var method in chipType.Methods)
            {
                var element = method.ImmobilizationXElementMethod;
                // If the name comes from child elements rather than an attribute, only the first
                // one counts.
                var name = Read(element, "name").FirstOrDefault();
                if (name == null)
                {
                    continue;
                }

                if (!ChipMethods.TryGetValue(name, out var types))
                {
                    types = new List<MethodType>();
                    ChipMethods.Add(name, types);
                }

                // Type texts are parsed case-insensitively; texts that match no MethodType are
                // dropped, and repeats add nothing.
                foreach (var typeText in Read(element, "type"))
                {
                    if (Enum.TryParse(typeText, true, out MethodType type) && !types.Contains(type))
                    {
                        types.Add(type);
                    }
                }
            }
        }

        public string Id { get; }

        public string DisplayName { get; }

        public Dictionary<string, List<MethodType>> ChipMethods { get; }

        /// <summary>
        /// An attribute takes precedence over child elements. With an attribute, its single value
        /// is returned untrimmed; otherwise the trimmed value of each child element with that name
        /// is returned, and that sequence may be empty.
        /// </summary>
        private static IEnumerable<string> Read(XElement element, string key)
        {
            var attribute = element.Attribute(key);
            return attribute != null
                ? new[] { attribute.Value }
                : element.Elements(key).Select(x => x.Value.Trim());
        }
    }
}
