/*
 * Internal callback signature that receives error information as an untyped object.
 */
namespace Solrato.Platform20.Control.GriffinServices
{
    internal delegate void LogErrorProcedure(object errorInformation);
}
