/*
 * Decides whether an access event counts as a time movement, an access movement or both, and which
 * direction it has. Classify starts from the device's own flags and direction. It then lets one of
 * three paths override them: the Suprema family rules, the Suprema2 rules, or the per-door rows of
 * Inbio/C3 devices. ApplyDirection turns the final direction code into movement type ids.
 * DirectionFromDoor is a separate mapping from door movement type ids to direction ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using track.domain;
using track.domain.Entities;

namespace track.application.Services.Access;

public static class AccessDeviceClassifier
{
    /// <summary>
    /// Device types that share ApplySupremaFamily's rules; Suprema2 has its own method.
    /// </summary>
    private static readonly Guid[] SupremaFamily =
    {
        AppIdentifiers.idDevicesTypeSupremaBioEntry,
        AppIdentifiers.idDevicesTypeSupremaBioEntryW,
        AppIdentifiers.idDevicesTypeSupremaBiolite,
        AppIdentifiers.idDevicesTypeSupremaBiostation,
        AppIdentifiers.idDevicesTypeSupremaBiostation2,
        AppIdentifiers.idDevicesTypeSupremaDStation,
        AppIdentifiers.idDevicesTypeSupremaFacestation,
        AppIdentifiers.idDevicesTypeSupremaXPass,
        AppIdentifiers.idDevicesTypeSupremaXPassSlim,
        AppIdentifiers.idDevicesTypeSupremaXStation,
    };

    /// <summary>
    /// With a null device, the device type keeps the default from AccessDeviceClassification, both
    /// flags stay true and the direction stays -1, so only the door movement type from the request
    /// survives. A null inbioDoors is treated as an empty list.
    /// </summary>
    public static AccessDeviceClassification Classify(DeviceDto device, AccessGrantRequest request, IReadOnlyList<DeviceInbioConfigurationDto> inbioDoors)
    {
        var result = new AccessDeviceClassification
        {
            DoorMovementType = request.DoorMovementType,
            IsTimeMovement = true,
            IsAccessMovement = true,
        };

        // Working copies of the device's settings; each branch below may override them before they
        // are written to the result.
        var deviceTime = true;
        var deviceAccess = true;
        var entryOrExit = -1;

        if (device != null)
        {
            result.DeviceType = device.Type;
            result.UseGroups = device.UseGroups;
            result.TimeAndAccessDefinedInDevice = device.TimeAndAccessMovementDefinedInDevice;
            deviceTime = device.IsTimeDevice;
            deviceAccess = device.IsAccessDevice;

            if (device.IdMovimentsDirection == AppIdentifiers.idMovimentsDirectionEntry)
            {
                entryOrExit = 0;
            }
            else if (device.IdMovimentsDirection == AppIdentifiers.idMovimentsDirectionExit)
            {
                entryOrExit = 1;
            }
        }

        // Substituting an empty array lets the lookup below run without a null check; with no
        // rows, the device values stand.
        var doors = inbioDoors ?? Array.Empty<DeviceInbioConfigurationDto>();
        result.IsInbioOrC3 = result.DeviceType == AppIdentifiers.idDevicesTypeZKInbio || result.DeviceType == AppIdentifiers.idDevicesTypeZKC3;

        // The Suprema family path sets only the flags; its direction still comes from the device's
        // direction id via entryOrExit.
        if (SupremaFamily.Contains(result.DeviceType))
        {
            ApplySupremaFamily(result, deviceTime, deviceAccess, request.TnaEvent);
        }
        else if (result.DeviceType == AppIdentifiers.idDevicesTypeSuprema2)
        {
            ApplySuprema2(result, deviceTime, deviceAccess, request.TnaEvent);
            // Suprema2 can derive a direction from the event, for example tnaEvent 2 gives 1. That
            // direction takes precedence over the device's direction.
            if (result.EntryOrExit != -1)
            {
                entryOrExit = result.EntryOrExit;
            }
        }
        else
        {
            if (result.IsInbioOrC3)
            {
                // FirstOrDefault makes the first row with a matching door number win if numbers
                // repeat.
                var match = doors.FirstOrDefault(row => DoorNumber(row) == request.DoorNumber);
                if (match != null)
                {
                    // Only 0 and 1 override the device flag; any other value keeps the device's
                    // setting. The same holds for IsAccessDoor below.
                    if (match.IsTimeDoor == 0)
                    {
                        deviceTime = false;
                    }
                    else if (match.IsTimeDoor == 1)
                    {
                        deviceTime = true;
                    }

                    if (match.IsAccessDoor == 0)
                    {
                        deviceAccess = false;
                    }
                    else if (match.IsAccessDoor == 1)
                    {
                        deviceAccess = true;
                    }

                    if (match.EntryOrExit != -1)
                    {
                        entryOrExit = match.EntryOrExit;
                    }
                }
            }

            // For devices that are neither Suprema nor Inbio/C3, the flags are exactly the
            // device's IsTimeDevice and IsAccessDevice.
            result.IsTimeMovement = deviceTime;
            result.IsAccessMovement = deviceAccess;
        }

        // For Suprema2, a direction the event already supplied is kept. The device direction only
        // fills in when the event gave -1.
        if (result.DeviceType != AppIdentifiers.idDevicesTypeSuprema2)
        {
            result.EntryOrExit = entryOrExit;
        }
        else if (result.EntryOrExit == -1)
        {
            result.EntryOrExit = entryOrExit;
        }

        ApplyDirection(result);
        return result;
    }

    /// <summary>
    /// Example: on a device that is both a time and an access device, tnaEvent 3 gives access only,
    /// and tnaEvent 1 gives time only. A negative tnaEvent, such as the request default of -1,
    /// gives both.
    /// </summary>
    private static void ApplySupremaFamily(AccessDeviceClassification result, bool timeDevice, bool accessDevice, int tnaEvent)
    {
        if (!timeDevice)
        {
            result.IsTimeMovement = false;
            result.IsAccessMovement = true;
            return;
        }

        if (tnaEvent < 0)
        {
            result.IsTimeMovement = true;
            result.IsAccessMovement = true;
            return;
        }

        // A device that is not an access device always lands on time only here, whatever the event
        // code.
        if (tnaEvent == 0 || tnaEvent == 1 || !accessDevice)
        {
            result.IsTimeMovement = true;
            result.IsAccessMovement = false;
        }
        else
        {
            result.IsTimeMovement = false;
            result.IsAccessMovement = true;
        }
    }

    /// <summary>
    /// Unlike the family rules, this method also writes EntryOrExit. Its -1 tells Classify to fall
    /// back to the device direction.
    /// </summary>
    private static void ApplySuprema2(AccessDeviceClassification result, bool timeDevice, bool accessDevice, int tnaEvent)
    {
        if (!timeDevice)
        {
            result.IsTimeMovement = false;
            result.IsAccessMovement = true;
            result.EntryOrExit = -1;
            return;
        }

        // tnaEvent 0 is treated like "no event" here, while the family rules treat 0 as a time
        // event. timeDevice is known to be true at this point, so the time flag is true.
        if (tnaEvent <= 0)
        {
            result.IsTimeMovement = timeDevice;
            result.IsAccessMovement = accessDevice;
            result.EntryOrExit = -1;
            return;
        }

        if (tnaEvent == 1 || tnaEvent == 2 || !accessDevice)
        {
            result.IsTimeMovement = true;
            result.IsAccessMovement = false;
            // Only event 2 means exit. Event 1, or any event on a device that is not an access
            // device, means entry; for example, tnaEvent 5 on such a device gives 0.
            result.EntryOrExit = tnaEvent == 2 ? 1 : 0;
            return;
        }

        result.IsTimeMovement = false;
        result.IsAccessMovement = true;
        result.EntryOrExit = -1;
    }

    /// <summary>
    /// For any other code, MovementType stays Guid.Empty and DoorMovementType keeps the request's
    /// value.
    /// </summary>
    private static void ApplyDirection(AccessDeviceClassification result)
    {
        if (result.EntryOrExit == 0)
        {
            result.MovementType = AppIdentifiers.idMovimentsTypeEntryWork;
            result.DoorMovementType = AppIdentifiers.idDoorMovimentTypeEntry;
            return;
        }

        if (result.EntryOrExit == 1)
        {
            result.MovementType = AppIdentifiers.idMovimentsTypeExitWork;
            result.DoorMovementType = AppIdentifiers.idDoorMovimentTypeExit;
        }
    }

    /// <summary>
    /// An empty id maps to entry/exit. An id that is not one of the three known door types is
    /// returned unchanged.
    /// </summary>
    public static Guid DirectionFromDoor(Guid doorMovementType)
    {
        if (doorMovementType == AppIdentifiers.idDoorMovimentTypeEntry)
        {
            return AppIdentifiers.idMovimentsDirectionEntry;
        }

        if (doorMovementType == AppIdentifiers.idDoorMovimentTypeExit)
        {
            return AppIdentifiers.idMovimentsDirectionExit;
        }

        if (doorMovementType == AppIdentifiers.idDoorMovimentTypeEntryExit)
        {
            return AppIdentifiers.idMovimentsDirectionEntryExit;
        }

        return doorMovementType == Guid.Empty
            ? AppIdentifiers.idMovimentsDirectionEntryExit
            : doorMovementType;
    }

    private static int DoorNumber(DeviceInbioConfigurationDto row)
    {
        // Null rows and non-numeric door numbers become int.MinValue, which only matches a request
        // door number of int.MinValue.
        return row != null && int.TryParse(row.DoorNumber, out var value) ? value : int.MinValue;
    }
}
