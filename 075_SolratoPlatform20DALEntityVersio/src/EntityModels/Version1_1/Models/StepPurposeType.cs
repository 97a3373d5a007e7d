/*
 * Step purposes with explicit codes, from None at 0 to Calibration at 9, each code set by hand
 * rather than by position.
 */
using System.Resources;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_1.Models
{
    using System;

    public enum StepPurposeType
    {
        None = 0, 

        Startup = 1,

        Analysis = 2,

        SolventCorrection = 3,

        RmaxControl = 4,

        ChannelNormalization = 5,

        Conditioning = 6,

        General = 7,

        Immobilization = 8,

		Calibration = 9
    }
}
