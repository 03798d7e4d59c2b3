/*
 * Result that AccessDeviceClassifier.Classify fills in: the time and access flags, a direction
 * code, movement type ids, and device facts copied from the device.
 */
using System;

namespace track.application.Services.Access;

public sealed class AccessDeviceClassification
{
    public bool IsTimeMovement { get; set; }
    public bool IsAccessMovement { get; set; } = true;
    /// <summary>
    /// -1 leaves the direction unset, and ApplyDirection then changes nothing; 0 picks the entry
    /// ids and 1 the exit ids.
    /// </summary>
    public int EntryOrExit { get; set; } = -1;
    public Guid DoorMovementType { get; set; }
    public Guid MovementType { get; set; }
    public bool UseGroups { get; set; } = true;
    public bool TimeAndAccessDefinedInDevice { get; set; }
    public bool IsInbioOrC3 { get; set; }
    public Guid DeviceType { get; set; } = track.domain.AppIdentifiers.idDevicesType;
}
