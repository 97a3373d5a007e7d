/*
 * Abstract base for report information providers: a subclass fills Data in CollectData, and
 * FileName reads "Default" until a subclass sets it.
 */
namespace Solrato.Platform20.Common.ErrorReport
{
    public abstract class InfoReader : IReportInformationProvider
    {
        protected InfoReader()
        {
            this.FileName = "Default";
        }

        public string FileName { get; protected set; }

        public string Data { get; internal set; }

        public abstract void CollectData();

        public TypeOfProvider ProviderType { get; protected set; }
    }
}
