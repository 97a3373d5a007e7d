/*
 * Checks whether an object's runtime type is the given type or its direct base type. Deeper
 * ancestors and interfaces give false, and a null object throws.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_1.Models
{
    [NotMapped]
    public static class ObjectExtender
    {
        public static bool IsOfType(this Object obj, Type typeToCheck)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            return ((obj.GetType() == typeToCheck) || (obj.GetType().BaseType == typeToCheck));
        }
    }
}
