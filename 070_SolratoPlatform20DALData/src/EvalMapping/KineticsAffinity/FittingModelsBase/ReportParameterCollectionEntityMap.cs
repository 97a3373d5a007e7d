/*
 * Builds ReportParameterCollectionEntity.Items from the ReportParameters child of the given
 * container. Each child of that node is mapped through ReportParameterItemEntityMap in document
 * order. Open mutates the supplied entity and returns true on every path that does not throw.
 */
using System;
using System.Xml.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Parameters;

// ReSharper disable once CheckNamespace

namespace Solrato.Platform20.DAL.Data.EvalMapping.KineticsAffinity.FittingModelsBase
{
    internal class ReportParameterCollectionEntityMap
    {
        private const string NodeReportParameters = "ReportParameters";

        private ReportParameterCollectionEntity Entity
        {
            get;
            set;
        }

        public ReportParameterCollectionEntityMap(ReportParameterCollectionEntity entity)
        {
            Entity = entity;
        }

        public bool Open(XContainer element)
        {
            if(element == null)
            {
                throw new ArgumentNullException("element");
            }

            // Items is replaced by a new list on every call, so a missing ReportParameters node
            // leaves an empty, non-null list rather than an earlier value.
            Entity.Items = new System.Collections.Generic.List<ReportParameterItemEntity>();

            XElement node = element.Element(NodeReportParameters);

            if(node == null)
            {
                return true;
            }

            // Every child element is mapped regardless of its name.
            foreach(XElement parameterElement in node.Elements())
            {
                var parameter = new ReportParameterItemEntity();

                // The item map throws on a present but unknown Format. In that case Items keeps
                // the parameters added so far.
                new ReportParameterItemEntityMap(parameter).Open(parameterElement);

                Entity.Items.Add(parameter);
            }

            return true;
        }
    }
}
