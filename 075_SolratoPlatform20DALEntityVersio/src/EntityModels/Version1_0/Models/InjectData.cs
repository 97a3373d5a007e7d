/*
 * Serializable entity for one injection on a curve. It holds start, stop, ready and dissociation
 * times, flow, position, injection and control types, solution and mix details, concentration and
 * molecular weight, plus its metadata entries and report points.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_0.Models
{
    [Serializable]
    public class InjectData
    {
        #region Private members

        #endregion

        #region Public properties


        public int InjectDataId { get; set; }

        public double StartTime { get; set; }
        public double? StopTime { get; set; }
        public string Position { get; set; }
        public double Flow { get; set; }
        public InjectionType InjectType { get; set; }
        public double? DissociationEndTime { get; set; }
        public double ReadyTime { get; set; }
        public int Index { get; set; }
        public WarningType WarningType { get; set; }
        /// <summary>
        /// The two length constants are plain values. No setter here checks Solution or MixSolution
        /// against 50, so longer strings pass through unchanged.
        /// </summary>
        public const int SolutionMaxLength = 50;
        public string Solution { get; set; }
        public const int MixSolutionMaxLength = 50;
        public string PlateIdentity { get; set; }
        public ControlType ControlType { get; set; }
        public float? Concentration { get; set; }
        public float? MolecularWeight { get; set; }
        public string MixSolution { get; set; }
        public Int16? MixFraction { get; set; }
        public Int16? ContactTime { get; set; }
        public Int16? DissociationTime { get; set; }

        #region navigation properties
        public virtual Curve Curve { get; set; }
        public virtual ICollection<InjectMetaData> InjectMetaDataCollection { get; private set; }
        public virtual ICollection<ReportPoint> ReportPoints { get; private set; }
        #endregion


        #endregion

        #region Constructor
        /// <summary>
        /// Both child collections start as empty lists behind private setters, so new injections
        /// can take metadata and report points at once.
        /// </summary>
        public InjectData()
        {
            InjectMetaDataCollection = new List<InjectMetaData>();
            ReportPoints = new List<ReportPoint>();
        }
        #endregion
    }
}
