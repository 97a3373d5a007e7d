/*
 * Marks an injection as a positive, negative or blank control, or None (0) when it is none of
 * these.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity
{
    public enum MethodRunInjectionControlType
    {
        None, PositiveControl, NegativeControl, BlankControl
    }

}
