namespace Solrato.Platform20.Common.Resources.Exceptions
{
    /// <summary>
    /// Texts and handling for the known (database) exceptions.
    /// </summary>
    public static partial class KnownExceptionHandler
    {
        public const string ItemNotFoundInDatabaseExceptionMessage = "The item was not found in the database.";
    }
}
