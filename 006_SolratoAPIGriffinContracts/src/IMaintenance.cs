/*
 * Declares a WCF duplex contract. Through it a client queues or starts methods, sets the service
 * mode, reads instrument information and disconnects. The service talks back through
 * IMaintenanceCallback, announcing a method's start with an estimated runtime, pushing tool report
 * updates and signalling completion with success, abort and exit text.
 */
namespace Solrato.API.Griffin.Contracts
{
    using System;
    using System.ServiceModel;

    public enum TrayPosition
    {
        Tray1IsOnUpperShelf,
        Tray1IsOnLowerShelf
    };

    /// <summary>
    /// CallbackContract ties IMaintenanceCallback to this contract, so any binding used for it must
    /// support duplex sessions for the service to call the client back.
    /// </summary>
    [ServiceContract(CallbackContract = typeof(IMaintenanceCallback))]
    public interface IMaintenance
    {
        [OperationContract]
        OperationResult QueueMethod(string mdlMethod, ToolReportDefinition reportDefinition);

        [OperationContract]
        OperationResult StartMethod(string mdlMethod, string saveAsName, TrayPosition trayPosition, ToolReportDefinition reportDefinition);

        [OperationContract]
        void SetServiceMode(GriffinServiceMode serviceMode);

        [OperationContract]
        InstrumentInformation GetInstrumentInformation();

        [OperationContract]
        void Disconnect();
    }

    public interface IMaintenanceCallback
    {
        [OperationContract]
        void ToolReportUpdated(ToolReport report);

        // Indicates method start.
        [OperationContract]
        void MethodStarted(TimeSpan estimatedRuntime);

        // Indicates completion of method.
        [OperationContract]
        void MethodReady(bool success, bool aborted, string exitCodeAsText);
    }
}
