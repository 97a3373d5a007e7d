/*
 * Step purposes with explicit codes, from None at 0 to Immobilization at 8; the codes, not
 * declaration order, fix each integer.
 */
using System.Resources;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_0.Models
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

        Immobilization = 8
    }
}
