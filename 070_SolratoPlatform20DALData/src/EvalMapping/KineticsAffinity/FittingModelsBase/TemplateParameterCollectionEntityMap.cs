/*
 * Builds TemplateParameterCollectionEntity.Items from the Parameters child of the given container.
 * Each child of that node is mapped through TemplateParameterItemEntityMap in document order. Open
 * mutates the supplied entity and returns true unless a mapping throws.
 */
using System;
using System.Xml.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Parameters;

// ReSharper disable once CheckNamespace

namespace Solrato.Platform20.DAL.Data.EvalMapping.KineticsAffinity.FittingModelsBase
{
    public class TemplateParameterCollectionEntityMap
    {
        private const string NodeParameters = "Parameters";

        private TemplateParameterCollectionEntity Entity
        {
            get;
            set;
        }

        public TemplateParameterCollectionEntityMap(TemplateParameterCollectionEntity entity)
        {
            Entity = entity;
        }

        public bool Open(XContainer element)
        {
            if(element == null)
            {
                throw new ArgumentNullException("element");
            }

            // A new list is assigned on every call, so a missing Parameters node yields an empty,
            // non-null Items.
            Entity.Items = new System.Collections.Generic.List<TemplateParameterItemEntity>();
            XElement node = element.Element(NodeParameters);
            if(node != null)
            {
                foreach(XElement parameterElement in node.Elements())
                {
                    TemplateParameterItemEntity parameter = new TemplateParameterItemEntity();
                    // Children are mapped regardless of name. An exception from an item propagates
                    // and leaves Items holding only the parameters added before it.
                    new TemplateParameterItemEntityMap(parameter).Open(parameterElement);
                    Entity.Items.Add(parameter);
                }
            }

            return true;
        }
    }
}
