/*
 * Supplies the per-activity context and builds the default run name for a method-run dialog.
 * RunNameForDialog returns RunName as given when a folder is set. Otherwise it takes a base name
 * from the published procedure, looked up through the database, or from the method template. If
 * neither gives a name, it uses a fixed label for the run type, then appends the current local
 * date and time.
 */
using System;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue
{
    public class InstrumentActivityContext
    {
        public BufferPosition BufferPosition { get; set; }

        /// <summary>
        /// Returns a new context with the same BufferPosition, which is the only state a context
        /// carries.
        /// </summary>
        public InstrumentActivityContext Clone()
        {
            return new InstrumentActivityContext()
            {
                BufferPosition = this.BufferPosition,
            };
        }

        public static string RunNameForDialog(InstrumentActivityParametersMethodRun parametersMethodRun, string databaseConnectionString)
        {
            // A non-empty FolderId returns RunName unchanged, with no timestamp added.
            if (!Guid.Empty.Equals(parametersMethodRun.FolderId))
            {
                return parametersMethodRun.RunName;
            }
            var methodName = string.Empty;
            // A published version takes precedence over the template; the service is opened only
            // for this lookup and disposed straight after.
            if (parametersMethodRun.PublishedVersionId != null)
            {
                using (var controlService = new ControlService(databaseConnectionString))
                {
                    methodName = controlService.GetPublishedProcedureName((Guid)parametersMethodRun.PublishedVersionId);
                }
            }
            else if (!string.IsNullOrEmpty(parametersMethodRun.MethodTemplate?.Name))
            {
                methodName = parametersMethodRun.MethodTemplate.Name;
            }

            string defaultName;
            switch (parametersMethodRun.MethodRunType)
            {
                case MethodRunType.Mdl:
                    defaultName = string.IsNullOrEmpty(methodName) ? "New MDL run" : methodName;
                    break;
                case MethodRunType.Immobilization:
                    defaultName = string.IsNullOrEmpty(methodName) ? "New immobilization run" : methodName;
                    break;
                case MethodRunType.MethodBuilder:
                    defaultName = string.IsNullOrEmpty(methodName) ? "New method builder run" : methodName;
                    break;
                case MethodRunType.ServiceRun:
                    defaultName = string.IsNullOrEmpty(methodName) ? "New service run" : methodName;
                    break;
                case MethodRunType.InteractiveRun:
                    defaultName = string.IsNullOrEmpty(methodName) ? "Interactive run" : methodName;
                    break;
                // Any run type without a case throws, so a new MethodRunType needs a case here.
                default:
                    throw new NotImplementedException("Unknown method type");
            }
            // Example: Mdl with no method name gives "New MDL run", then a space, the
            // culture-formatted short date, a space and the long time; 100 is the length limit
            // passed to the joining helper.
            return DatabaseDefinitions.AppendStringsAndTruncateFirstPartIfNecessary(defaultName, " " + DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToLongTimeString(), 100);
        }
    }
}
