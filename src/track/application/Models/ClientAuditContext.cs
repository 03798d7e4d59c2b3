namespace track.application.Models
{
    /// <summary>
    /// The audit context that device operations carry (see ClientAuditContextHolder). No code
    /// reads a member of it yet.
    /// </summary>
    public sealed class ClientAuditContext
    {
    }
}
