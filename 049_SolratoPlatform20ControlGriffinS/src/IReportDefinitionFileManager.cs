/*
 * Contract for starting and ending report sessions from a ToolReportDefinition; InheritedExport
 * makes MEF export every implementing class under this interface.
 */
namespace Solrato.Platform20.Control.GriffinServices
{
    using System.ComponentModel.Composition;
    using System.ServiceModel;
    using Solrato.API.Griffin.Contracts;
    
    [InheritedExport(typeof(IReportDefinitionFileManager))]
    public interface IReportDefinitionFileManager
    {
        string StartNewReportSession(ToolReportDefinition definition);
        void EndReportSession(string sessionName);
    }
}
