/*
 * Maps each MethodBuilderFeatureValue to the label shown to users; most labels mirror the member
 * name.
 */
using System;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    public static class MethodBuilderFeatureValueExtensions
    {
        public static string ToDisplayString(this MethodBuilderFeatureValue methodBuilderFeatureValue)
        {
            switch (methodBuilderFeatureValue)
            {
                case MethodBuilderFeatureValue.Base:
                    return "Base package";
                case MethodBuilderFeatureValue.RMaxControl:                     
                    return "Rmax control";
                case MethodBuilderFeatureValue.Calibration:                     
                    return "Calibration";
                case MethodBuilderFeatureValue.ChannelNormalization:            
                    return "Channel normalization";                              
                // CleanScreen is shown as fast injection rather than by its member name.
                case MethodBuilderFeatureValue.CleanScreen:                     
                    return "Fast injection";
                case MethodBuilderFeatureValue.DualCommand:                     
                    return "Dual command";
                case MethodBuilderFeatureValue.Dilution:
                    return "Dilution";
                case MethodBuilderFeatureValue.EpitopeBinningSetup:
                    return "Epitope binning";                    
                // Any value without a case here, such as a newly added enum member or an
                // out-of-range cast, throws ArgumentOutOfRangeException, so each new member needs
                // its own case.
                default:
                    throw new ArgumentOutOfRangeException("methodBuilderFeatureValue");
            }
        }
    }   
}
