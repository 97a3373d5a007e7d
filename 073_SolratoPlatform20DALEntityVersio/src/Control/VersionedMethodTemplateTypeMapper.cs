/*
 * Translates method-template kinds between the versioned enum stored in XML and the model's
 * MethodTemplateType in both directions, using one hand-written table and its inverse.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodTemplateEntityRoot;

namespace Solrato.Platform20.DAL.Entity.Version.Conversion.Control
{
    public static class VersionedMethodTemplateTypeMapper
    {
        /// <summary>
        /// Six pairs, with each model value used once, as the inverse built by ToDictionary
        /// requires. This field must stay above the inverse because static initializers run in text
        /// order.
        /// </summary>
        private static readonly IReadOnlyDictionary<VersionedMethodTemplateType, MethodTemplateType> VersionedToNonVersionedMap = new Dictionary<VersionedMethodTemplateType, MethodTemplateType>
        {
            {VersionedMethodTemplateType.Mdl, MethodTemplateType.Mdl},
            {VersionedMethodTemplateType.Immobilization, MethodTemplateType.Immobilization},
            {VersionedMethodTemplateType.MethodRun, MethodTemplateType.MethodRun},
            {VersionedMethodTemplateType.Tool, MethodTemplateType.Tool},
            {VersionedMethodTemplateType.Griffin, MethodTemplateType.Griffin},
            {VersionedMethodTemplateType.Other, MethodTemplateType.Other},
        };

        private static readonly IReadOnlyDictionary<MethodTemplateType, VersionedMethodTemplateType> NonVersionedToVersionedMap =
            VersionedToNonVersionedMap.ToDictionary(p => p.Value, p => p.Key);

        public static VersionedMethodTemplateType ToVersionedMethodTemplateType(this MethodTemplateType methodTemplateType)
        {
            // Values missing from the table throw KeyNotFoundException, so a new enum member needs
            // a pair above before it can be mapped.
            return NonVersionedToVersionedMap[methodTemplateType];
        }

        public static MethodTemplateType ToNonVersionedMethodTemplateType(this VersionedMethodTemplateType versionedMethodTemplateType)
        {
            return VersionedToNonVersionedMap[versionedMethodTemplateType];
        }
    }
}
