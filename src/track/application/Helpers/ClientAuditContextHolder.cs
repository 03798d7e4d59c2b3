using System.Threading;
using track.application.Models;

namespace track.application.Helpers
{
    /// <summary>
    /// Audit context on the current logical execution, so device operations carry it without
    /// threading a parameter through every signature. AsyncLocal flows with awaits and confines
    /// concurrent requests to their own copy.
    /// </summary>
    public static class ClientAuditContextHolder
    {
        /// <summary>
        /// Each async flow sees its own value. A value set inside an awaited child call does not
        /// reach the caller after the await.
        /// </summary>
        private static readonly AsyncLocal<ClientAuditContext> CurrentContext = new AsyncLocal<ClientAuditContext>();

        /// <summary>Audit context of the current execution (null when there is none).</summary>
        public static ClientAuditContext Current
        {
            get { return CurrentContext.Value; }
            set { CurrentContext.Value = value; }
        }

        /// <summary>Empties the audit context of the current execution.</summary>
        public static void Clear()
        {
            // Clearing affects only the current flow and the flows it starts afterwards, so later
            // work on this flow does not inherit the context.
            CurrentContext.Value = null;
        }
    }
}
