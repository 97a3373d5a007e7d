/*
 * Copies a template's description, definition, type and name into a new MethodTemplate. The copy
 * always starts with an empty feature list, and a null input returns null.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data.Service
{
    public static class MethodTemplateFactory
    {
        public static MethodTemplate Clone(MethodTemplate methodTemplate)
        {
            if (methodTemplate == null)
            {
                return null;
            }
            
            return new MethodTemplate
            {
                Description = methodTemplate.Description,
                Definition = methodTemplate.Definition,
                MethodTemplateType = methodTemplate.MethodTemplateType,
                Name = methodTemplate.Name,
                SupportedInstrumentTypes = methodTemplate.SupportedInstrumentTypes?.Select(x => new InstrumentTypeMethodTemplate
                {
                    InstrumentType = x.InstrumentType
                }).ToList(),
                Features = new List<FeatureMethodTemplate>()
            };
        }
    }
}
