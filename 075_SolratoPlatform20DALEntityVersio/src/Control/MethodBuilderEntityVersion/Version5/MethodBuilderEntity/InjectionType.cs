namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity
{
    // please append new entries to the end of the enum
    public enum InjectionType
    {
        /// <summary>
        /// HighPerformance = 0 is also the default. LowSampleConsumption is 1 and CleanScreen 2.
        /// </summary>
        HighPerformance = 0,
        LowSampleConsumption,
        CleanScreen
    }
}
