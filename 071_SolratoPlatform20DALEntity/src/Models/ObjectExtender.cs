/*
 * Extension that checks whether an object's runtime type is the given type or its direct base
 * type; deeper ancestors and interfaces give false, and a null object throws
 * ArgumentNullException.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Models
{
    [System.ComponentModel.DataAnnotations.Schema.NotMapped]
    public static class ObjectExtender
    {
        public static bool IsOfType(this object obj, Type typeToCheck)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            return obj.GetType() == typeToCheck || obj.GetType().BaseType == typeToCheck;
        }
    }
}
