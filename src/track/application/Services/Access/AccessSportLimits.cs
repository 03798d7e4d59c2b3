using System;

namespace track.application.Services.Access;

/// <summary>
/// A sport visitor's entry limits and the dates they hold between. Zero means no limit.
/// </summary>
public sealed class AccessSportLimits
{
    public int DailyEntries { get; set; }
    public int WeekEntries { get; set; }
    public int MonthEntries { get; set; }
    public DateTime StartDate { get; set; }
    public DateTime EndDate { get; set; }
}
