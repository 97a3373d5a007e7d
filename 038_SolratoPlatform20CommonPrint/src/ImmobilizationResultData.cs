/*
 * Holds the content of an immobilization report: a report header, header values kept as strings, a
 * molecular weight visibility flag and a list of result rows. As a struct it is copied by value,
 * but copies still share the same row list.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Common.Print
{
    public partial struct ImmobilizationResultData
    {
        /// <summary>
        /// Every backing field is exposed through a plain get/set property with no checks, so a
        /// default struct leaves all strings null.
        /// </summary>
        private string reportHeader;

        private string immobilizationDate;
        private string channel;
        private string flowCell;
        private string cycleType;
        private string method;
        private string ligand;
        private string molecularWeight;

        /// <summary>
        /// Kept apart from the molecular weight text and false in a default struct.
        /// </summary>
        private bool isMolecularWeightVisible;

        public string ReportHeader
        {
            get { return this.reportHeader; }
            set { this.reportHeader = value;}
        }

        public string HeaderImmobilizationDate
        {
            get { return this.immobilizationDate; }
            set { this.immobilizationDate = value; }
        }

        public string HeaderChannel
        {
            get { return this.channel; }
            set { this.channel = value; }
        }

        public string HeaderFlowCell
        {
            get { return this.flowCell; }
            set { this.flowCell = value; }
        }

        public string HeaderCycleType
        {
            get { return this.cycleType; }
            set { this.cycleType = value; }
        }

        public string HeaderMethod
        {
            get { return this.method; }
            set { this.method = value; }
        }

        public string HeaderLigand
        {
            get { return this.ligand; }
            set { this.ligand = value; }
        }

        public string HeaderMolecularWeight
        {
            get { return this.molecularWeight; }
            set { this.molecularWeight = value; }
        }

        public bool IsMolecularWeightVisible
        {
            get { return this.isMolecularWeightVisible; }
            set { this.isMolecularWeightVisible = value; }
        }

        /// <summary>
        /// A public field, not a property; it stays null until assigned, so callers must check
        /// before iterating.
        /// </summary>
        public List<ResultRowData> ResultRowDatas;
    }
}
