/*
 * Reads named entries of a blr file store as key-value collections, event logs, raw bytes, lines,
 * text or XML, and opens nested storages by name.
 */
namespace Solrato.Platform20.Common.Import.Reader
{
    using System.Xml.Linq;
    using Parsers;

    internal interface IBlrFileStorage
    {
        BlrFileKeyValueCollection GetKeyValueStream(string name);
        BlrFileEventLogCollection GetEventLogStream(string name);
        byte[] GetBytes(string name);
        string[] GetLines(string name);
        string GetText(string name);
        XDocument GetXDocument(string name, string key);
        IBlrFileStorage GetStorage(string name);
    }
}
