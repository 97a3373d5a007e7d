namespace Solrato.Platform20.DAL.Entity.Version.Conversion.Control.MethodTemplateEntityVersionConverters
{
    /// <summary>
    /// Schema versions of saved method templates; each value is the version number in the XML.
    /// </summary>
    public enum MethodTemplateEntityVersion
    {
        Version1 = 1,
        Version2 = 2,
        Version3 = 3
    }
}
