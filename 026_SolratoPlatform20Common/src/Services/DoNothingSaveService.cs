namespace Solrato.Platform20.Common.Services
{
    /// <summary>
    /// A save service for data that is not kept: saving succeeds without writing anything.
    /// </summary>
    public sealed class DoNothingSaveService : ISaveService
    {
        public static DoNothingSaveService SupportingSaving { get; } = new DoNothingSaveService(true);

        public static DoNothingSaveService NotSupportingSaving { get; } = new DoNothingSaveService(false);

        private DoNothingSaveService(bool savingSupported)
        {
            SavingSupported = savingSupported;
        }

        public bool SavingSupported { get; }

        public void MarkForDelete(object entity)
        {
        }

        public void Save()
        {
        }

        public SaveResult TrySave() => SaveResult.Success;

        public void Dispose()
        {
        }
    }
}
