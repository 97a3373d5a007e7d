namespace Solrato.Platform20.Common.SecurityManagement.Models
{
    /// <summary>
    /// How a connection signs in to SQL Server; the name is stored in connections.config.
    /// </summary>
    public enum DatabaseAuthenticationType
    {
        WindowsAuthentication,
        SqlAuthentication
    }
}
