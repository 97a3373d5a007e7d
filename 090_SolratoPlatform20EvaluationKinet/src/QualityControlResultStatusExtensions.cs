/*
 * Converts quality-control status colours into thumbnail result status types: green to Success,
 * yellow to Medium, red to High, blue to Inform and None to None.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.QualityControl.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    public static class QualityControlResultStatusExtensions
    {
        /// <summary>
        /// Exposed only as a read-only dictionary, so the map cannot be changed through this field
        /// after it is built.
        /// </summary>
        private static readonly IReadOnlyDictionary<QualityControlResultStatus, ResultStatusType> ResultStatusMap = new Dictionary<QualityControlResultStatus, ResultStatusType>
        {
            { QualityControlResultStatus.Green, ResultStatusType.Success },
            { QualityControlResultStatus.Yellow, ResultStatusType.Medium },
            { QualityControlResultStatus.Red, ResultStatusType.High },
            { QualityControlResultStatus.None, ResultStatusType.None },
            { QualityControlResultStatus.Blue, ResultStatusType.Inform },
        };

        public static ResultStatusType ToResultStatusType(this QualityControlResultStatus qualityControlResultStatus)
        {
            // A status value with no entry in the map throws KeyNotFoundException.
            return ResultStatusMap[qualityControlResultStatus];
        }
    }
}
