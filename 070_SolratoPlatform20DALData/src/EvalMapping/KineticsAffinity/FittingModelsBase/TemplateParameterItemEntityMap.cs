/*
 * Maps one template parameter element onto a TemplateParameterItemEntity. Fit, Positive, AttachTo,
 * Format and FitOptions are required, and a missing one throws. Name, StartValue, Unit and
 * Description become null when absent. Injection falls back to Always, Visible to true,
 * ConnectedTo to an empty string and the remaining flags to false. FitOptions parsing is handed to
 * ParameterFitOptionsEntityMap on a freshly created entity.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.FitModels;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Parameters;

// ReSharper disable once CheckNamespace

namespace Solrato.Platform20.DAL.Data.EvalMapping.KineticsAffinity.FittingModelsBase
{
    public class TemplateParameterItemEntityMap
    {
        private const string _NODE_NAME = "Name";
        private const string _NODE_FIT = "Fit";
        private const string _NODE_POSITIVE = "Positive";
        private const string _NODE_START_VALUE = "StartValue";
        private const string _NODE_ATTACH_TO = "AttachTo";
        private const string _NODE_FORMAT = "Format";
        private const string _NODE_UNIT = "Unit";
        private const string _NODE_DESCRIPTION = "Description";
        private const string _NODE_INJECTION = "Injection";
        private const string _NODE_FIT_OPTIONS = "FitOptions";
        private const string _NODE_VISIBLE = "Visible";
        private const string _NODE_DISPLAYED = "Displayed";
        private const string _NODE_CONNECTED_TO = "ConnectedTo";
        private const string _NODE_CONTROLLING_ORDER = "ControllingOrder";
        private const string _NODE_TABLE_DISPLAYED = "TableDisplayed";
        private const string _NODE_CURVE_DISPLAYED = "CurveDisplayed";

        private TemplateParameterItemEntity Entity
        {
            get;
            set;
        }

        public TemplateParameterItemEntityMap(TemplateParameterItemEntity entity)
        {
            Entity = entity;
        }

        public bool Open(XContainer element)
        {
            if(element == null)
            {
                throw new ArgumentNullException("element");
            }

            Entity.Name = (string)element.Element(_NODE_NAME);
            // Enum.Parse is case-sensitive here and throws ArgumentNullException when Fit is
            // missing. It also accepts a numeric string such as "2" even when no member has that
            // value.
            Entity.Fit = (ParameterFitDal)Enum.Parse(typeof(ParameterFitDal), (string)element.Element(_NODE_FIT));
            // The explicit bool conversion of a missing element throws ArgumentNullException, so
            // Positive is required.
            Entity.Positive = (bool)element.Element(_NODE_POSITIVE);
            // The start value is stored as unparsed text.
            Entity.StartValueExpression = (string)element.Element(_NODE_START_VALUE);
            // The AttachTo element supplies MapTo. Like Fit, it is required and matched
            // case-sensitively.
            Entity.MapTo = (MapParameterTo)Enum.Parse(typeof(MapParameterTo), (string)element.Element(_NODE_ATTACH_TO));
            Entity.Format = (ParameterFormat)Enum.Parse(typeof(ParameterFormat), (string)element.Element(_NODE_FORMAT));
            Entity.Unit = (string)element.Element(_NODE_UNIT);
            Entity.Description = (string)element.Element(_NODE_DESCRIPTION);

            if(element.Elements(_NODE_INJECTION).Any())
            {
                // When several Injection elements exist, Element reads only the first.
                Entity.Injection = (ParameterInjection)Enum.Parse(typeof(ParameterInjection), (string)element.Element(_NODE_INJECTION));
            }
            else
            {
                // Default it to odm.
                Entity.Injection = ParameterInjection.Always;
            }

            XElement fitOptionsNode = element.Element(_NODE_FIT_OPTIONS);

            // A new options entity replaces any previous FitOptions on each call.
            Entity.FitOptions = new ParameterFitOptionsEntity();

            // If FitOptions is absent, fitOptionsNode is null and this call throws
            // NullReferenceException, which makes the node effectively mandatory.
            new ParameterFitOptionsEntityMap(Entity.FitOptions).Open(fitOptionsNode);

            // Visible attribute not available all evaluation items, assume visible if not present
            var visibleElement = element.Element(_NODE_VISIBLE);
            // A present Visible element holding "false" or "0" is the only way to hide the
            // parameter.
            Entity.Visible = visibleElement == null || (bool)visibleElement;

            var regetDisplayed = element.Element(_NODE_DISPLAYED);

            Entity.Displayed = regetDisplayed != null && (bool)regetDisplayed;

            var regetTableDisplayed = element.Element(_NODE_TABLE_DISPLAYED);

            Entity.TableDisplayed = regetTableDisplayed != null && (bool)regetTableDisplayed;

            // ConnectedTo attribute not available all evaluation items, assume empty if not present
            var connectedToNode = element.Element(_NODE_CONNECTED_TO);
            Entity.ConnectedTo = connectedToNode == null ? "" : (string)connectedToNode;

            var regetControllingOrder = element.Element(_NODE_CONTROLLING_ORDER);
            // An absent ControllingOrder means false, while a present one must be valid xs:boolean
            // text.
            Entity.ControllingOrder = regetControllingOrder != null && (bool)regetControllingOrder;

            XElement curveDisplayedNode = element.Element(_NODE_CURVE_DISPLAYED);

            Entity.CurveDisplayed = curveDisplayedNode != null && (bool)curveDisplayedNode;

            // Every path that does not throw returns true.
            return true;
        }
    }
}
