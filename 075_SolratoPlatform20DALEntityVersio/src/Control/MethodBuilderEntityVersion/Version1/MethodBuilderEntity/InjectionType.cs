/*
 * Lists the three injection modes; HighPerformance is 0 and so the default.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.MethodBuilderEntity
{
    public enum InjectionType
    {
        HighPerformance, LowSampleConsumption, CleanScreen
    }
}
