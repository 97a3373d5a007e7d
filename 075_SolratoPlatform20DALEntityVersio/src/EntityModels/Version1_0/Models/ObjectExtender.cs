using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_0.Models
{
    /// <summary>
    /// NotMapped has no effect on a static class; only the extension method is used.
    /// </summary>
    [System.ComponentModel.DataAnnotations.Schema.NotMapped]
    public static class ObjectExtender
    {
        /// <summary>
        /// Determines whether an object is an instance of a specified type.
        /// </summary>
        /// <param name="obj">The object to check.</param>
        /// <param name="typeToCheck">The type to check for.</param>
        /// <returns>True if obj is an instance of the check type, otherwise false.</returns>
        public static bool IsOfType(this object obj, Type typeToCheck)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");

            // Matches the exact type or its direct base only. Types derived two or more levels
            // down return false, and interfaces are never matched.
            return obj.GetType() == typeToCheck || obj.GetType().BaseType == typeToCheck;
        }
    }
}
