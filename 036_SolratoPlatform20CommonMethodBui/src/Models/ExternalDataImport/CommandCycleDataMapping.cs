/*
 * Signature of a mapping that receives one table cell, the target CommandCycleData and a channel
 * number.
 */
namespace Solrato.Platform20.Common.MethodBuilderModel.Models.ExternalDataImport
{
    public delegate void CommandCycleDataMapping(TableDataCell data, CommandCycleData commandCycleData, int channelNumber);
}
