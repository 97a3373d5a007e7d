/*
 * Defines a generic contract for turning one source value into a target value.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Conversion
{
    public interface IConverter<TSource,TTarget>
    {
        TTarget Convert(TSource source); 
    }
}
