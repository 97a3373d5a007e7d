using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity
{
    /// <summary>
    /// This is an enum that is used to produce an X-bit and that is part a larger bit-mask resulting in a number that is
    /// used in gripper code to instruct it to run different columns if more columns is connected.
    /// Moved this function to the GUI code because of problems
    /// </summary>
    [DataContract]
    [Flags]
    public enum AssayStepType
    {
        /// <summary>
        /// Bits 16, 32 and 64 are not used. LigandTestInject and EjectTray fill the bits at 128 and
        /// 262144.
        /// </summary>
        [EnumMember] General = 1,
        [EnumMember] Capture = 2,
        [EnumMember] AimForImmobilization = 4,
        [EnumMember] Immobilization = 8,
        [EnumMember] TestInject = 256,
        [EnumMember] Enhancement = 512,
        [EnumMember] SingleCycleKinetics = 2048,
        [EnumMember] SolventCorrectionClassic = 4096,
        [EnumMember] Temperature = 8192,
        [EnumMember] PrimingDone = 16384,
        [EnumMember] SkipSystemWash = 32768,
        [EnumMember] SkipRunningBuffer = 65536,
        [EnumMember] PostJobWash = 524288,
        [EnumMember] UseDataPoints = 1048576,
        [EnumMember] HighViscosity = 2097152,
        [EnumMember] SkipImmobilizationWizard = 4194304,
        [EnumMember] Regeneration = 8388608,
        // This is for internal use only and may not be ready for customer use
        [EnumMember] CaptureDilution = 16777216,
        [EnumMember] MultipleReferenceCycle = 33554432,
        [EnumMember] Endcap = 536870912,
        /*
         * For internal use only - DO NOT USE
         */
        [EnumMember] Initialized = 268435456,
        [EnumMember] BlockSeries = 134217728,

        [EnumMember] Analysis = 67108864,
        [EnumMember] LigandTestInject = 128,
        [EnumMember] EjectTray = 262144,
    };
}
