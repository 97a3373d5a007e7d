/*
 * Copies the children of one report parameter element into a ReportParameterItemEntity. Name, Unit
 * and Expression become null when absent. Displayed and TableDisplayed default to false.
 */
using System;
using System.Xml.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.FitModels;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Parameters;

// ReSharper disable once CheckNamespace

namespace Solrato.Platform20.DAL.Data.EvalMapping.KineticsAffinity.FittingModelsBase
{
    public class ReportParameterItemEntityMap
    {
        private const string NodeName = "Name";
        private const string NodeUnit = "Unit";
        private const string NodeFormat = "Format";
        private const string NodeExpression = "Expression";
        private const string NodeDisplayed = "Displayed";
        private const string NodeTableDisplayed = "TableDisplayed";

        private ReportParameterItemEntity Entity
        {
            get;
            set;
        }

        public ReportParameterItemEntityMap(ReportParameterItemEntity entity)
        {
            Entity = entity;
        }

        /// <summary>
        /// A null container throws, and otherwise the method returns true.
        /// </summary>
        public bool Open(XContainer element)
        {
            if(element == null)
            {
                throw new ArgumentNullException("element");
            }

            Entity.Name = (string)element.Element(NodeName);
            Entity.Unit = (string)element.Element(NodeUnit);

            var regetFormat = element.Element(NodeFormat);

            // If Format is absent, it defaults to Unknown. A present but unknown value throws, and
            // the match is case-sensitive.
            Entity.Format = regetFormat == null ? ParameterFormat.Unknown : (ParameterFormat)Enum.Parse(typeof(ParameterFormat), (string)regetFormat);
            Entity.Expression = (string)element.Element(NodeExpression);

            var regetDisplayed = element.Element(NodeDisplayed);

            // A present Displayed element must hold xs:boolean text such as "true" or "1", or the
            // cast throws FormatException.
            Entity.Displayed = regetDisplayed != null && (bool)regetDisplayed;

            var regetTableDisplayed = element.Element(NodeTableDisplayed);

            // Same rule as Displayed: absent means false.
            Entity.TableDisplayed = regetTableDisplayed != null && (bool)regetTableDisplayed;

            return true;
        }
    }
}
