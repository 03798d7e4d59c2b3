namespace track.application.ViewModels
{
    /// <summary>
    /// Workday is 0, so a default value reads as a regular working day. Each half-day kind sits
    /// right after its full-day kind.
    /// </summary>
    public enum VacationCalendarDayKind
    {
        /// <summary>Regular working day.</summary>
        Workday,

        /// <summary>Non-working day.</summary>
        Weekend,

        /// <summary>Holiday.</summary>
        Holiday,

        /// <summary>Leave flagged but not yet approved.</summary>
        Marked,

        /// <summary>Leave flagged but not yet approved, half-day.</summary>
        MarkedHalfDay,

        /// <summary>Leave approved.</summary>
        Approved,

        /// <summary>Leave approved, half-day.</summary>
        ApprovedHalfDay,

        /// <summary>A pending approval request covers the day.</summary>
        InApproval,

        /// <summary>A pending approval request covers the day, half-day.</summary>
        InApprovalHalfDay,

        /// <summary>An absence covers the day.</summary>
        Absence
    }
}
