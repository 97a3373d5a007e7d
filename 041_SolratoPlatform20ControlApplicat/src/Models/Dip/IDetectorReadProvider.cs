/*
 * Contract that supplies DetectorRead entities through a method (CA1024 suppressed) and four
 * integer settings, each read through its own getter: minimum and maximum detection row, Ad count
 * and Ad cut limit.
 */
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.ApplicationManagement.Models.Dip
{
    public interface IDetectorReadProvider
    {
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        System.Collections.Generic.List<DetectorRead> GetDetectorReads();
        
        int GetDetectionRowMin();
        
        int GetDetectionRowMax();
        
        int GetDetectionAdCount();
        
        int GetDetectionAdCutLimit();
    }
}
