/*
 * Input for an access grant decision: who and where, when, the raw device event codes, and the
 * rule switches that control which checks apply.
 */
using System;

namespace track.application.Services.Access;

public sealed class AccessGrantRequest
{
    public int Number { get; set; }
    public Guid DeviceId { get; set; }
    public DateTime Date { get; set; }
    /// <summary>
    /// -1 means no door. AccessDeviceClassifier compares this number against Inbio/C3 door rows.
    /// </summary>
    public int DoorNumber { get; set; } = -1;
    public Guid DoorId { get; set; }
    /// <summary>
    /// AccessDeviceClassifier copies this into its result and replaces it only when the direction
    /// resolves to 0 or 1.
    /// </summary>
    public Guid DoorMovementType { get; set; }
    /// <summary>
    /// The classifier treats -1 as "no event": the Suprema family gets both time and access, and
    /// Suprema2 takes the device's flags.
    /// </summary>
    public int TnaEvent { get; set; } = -1;
    public int EventType { get; set; } = -1;
    public string WorkCode { get; set; } = "0";
    public int VerifyMethod { get; set; } = 1;
    public bool AccessDoneByDoor { get; set; }
    public TimeSpan ToleranceBefore { get; set; }
    public TimeSpan ToleranceAfter { get; set; }
    public bool AntiPassback { get; set; }
    public bool HasCardControlActive { get; set; }
    public bool AllowAccessOnHolidays { get; set; } = true;
    public bool AllowAccessOnVacations { get; set; } = true;
    public bool AllowAccessOnAbsences { get; set; } = true;
    public bool MustCheckAccessSchedules { get; set; } = true;
    public bool ParkingLotAccess { get; set; } = true;
    public bool IgnoreTimeBetweenMovements { get; set; }
    public bool IgnoreDoorAndDeviceValidation { get; set; }
    public string CardNumber { get; set; } = string.Empty;
    public int AttState { get; set; } = -1;
}
