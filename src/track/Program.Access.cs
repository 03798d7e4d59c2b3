using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using track.application.Services.Access;
using track.composition;
using track.domain.Entities;

namespace track
{
    public static partial class Program
    {
        /// <summary>access employee|visitor DEVICE_ID NUMBER [--date yyyy-MM-ddTHH:mm] [--door N] [--card CARD] | card CARD | last-direction VISITOR_ID | settings</summary>
        private static int Access(IReadOnlyList<string> args, Settings settings, TextWriter output)
        {
            // args[0] names the command, so the subcommand is args[1] and at least two arguments
            // are needed.
            if (args.Count < 2)
                throw new UsageException();
            switch (args[1])
            {
                case "employee":
                {
                    AccessGrantRequest request = AccessRequest(args);
                    Logic logic = Compose(settings);
                    EmployeeDto employee = logic.AccessGrantStore.FindEmployee(request.Number);
                    // A local function, so every call queries again: the movements of this
                    // employee on the request date. It returns an empty list when the number
                    // matches no employee, so the reason lookup is simply skipped.
                    List<MovementDto> Movements() => employee == null ? new List<MovementDto>() : logic.CrudService.GetByColumns<MovementDto>(new Dictionary<string, object>
                    {
                        { "IdEmployee", employee.IdEmployees },
                        { "Date", request.Date }
                    });
                    // Only a movement this decision stored carries its reason.
                    HashSet<Guid> before = Movements().Select(row => row.IdMoviments).ToHashSet();
                    bool granted = logic.AccessGrantService.HasEmployeeAccess(request);
                    // The first row missing from the earlier snapshot is the one HasEmployeeAccess
                    // stored; when it stored nothing, only granted or denied is printed.
                    MovementDto movement = Movements().FirstOrDefault(row => !before.Contains(row.IdMoviments));
                    output.WriteLine((granted ? "granted" : "denied") + (movement == null ? string.Empty : ": " + movement.InfoString));
                    // The exit code follows the decision: 0 when granted, 1 when denied.
                    return granted ? 0 : 1;
                }
                case "visitor":
                {
                    int code = Compose(settings).AccessGrantService.HasVisitorAccess(AccessRequest(args));
                    output.WriteLine(code);
                    // Only a positive code counts as access, so zero and negative codes both exit
                    // with 1.
                    return code > 0 ? 0 : 1;
                }
                case "card":
                {
                    Arguments(args, 3, 3);
                    AccessCardPerson person = Compose(settings).AccessGrantService.FindCard(args[2]);
                    if (person == null)
                        return Report(false, null, "no such card", output);
                    output.WriteLine($"{person.Kind} {person.Number} {person.Id} (opens: {person.NumberOfOpens})");
                    return 0;
                }
                case "last-direction":
                {
                    Arguments(args, 3, 3);
                    string direction = Compose(settings).AccessGrantService.LastVisitorDirectionId(args[2]);
                    return Report(direction != null, direction, "none today", output);
                }
                case "settings":
                    Arguments(args, 2, 2);
                    var current = Compose(settings).AccessGrantService.CurrentSettings();
                    // Every public property of the settings object is listed by reflection.
                    // DateTime values show only hour and minute; other values use the invariant
                    // culture.
                    foreach (var property in current.GetType().GetProperties())
                    {
                        object value = property.GetValue(current);
                        output.WriteLine(property.Name + " = " + (value is DateTime time ? time.ToString("HH:mm", CultureInfo.InvariantCulture) : Convert.ToString(value, CultureInfo.InvariantCulture)));
                    }
                    return 0;
                default:
                    throw new UsageException();
            }
        }

        /// <summary>The request of "access employee|visitor DEVICE_ID NUMBER [OPTIONS]"; the date defaults to now.</summary>
        private static AccessGrantRequest AccessRequest(IReadOnlyList<string> args)
        {
            // Options come in pairs after NUMBER, so the count must be 4 + 2k. An odd count means
            // an option has no value, and args[i + 1] would run past the end.
            if (args.Count < 4 || args.Count % 2 != 0 || !Guid.TryParse(args[2], out Guid device) || !int.TryParse(args[3], out int number))
                throw new UsageException();
            DateTime now = DateTime.Now;
            // Drops the fraction of a second, e.g. 10:15:42.739 becomes 10:15:42, because the
            // employee case compares this date with the Date column.
            var request = new AccessGrantRequest { DeviceId = device, Number = number, Date = now.AddTicks(-(now.Ticks % TimeSpan.TicksPerSecond)) };
            for (int i = 4; i < args.Count; i += 2)
            {
                string value = args[i + 1];
                switch (args[i])
                {
                    // When --date or --door does not parse, the `when` guard fails and the default
                    // throws a usage error. A repeated option keeps its last value.
                    case "--date" when DateTime.TryParseExact(value, "yyyy-MM-ddTHH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date):
                        request.Date = date;
                        break;
                    case "--door" when int.TryParse(value, out int door):
                        request.DoorNumber = door;
                        break;
                    case "--card":
                        request.CardNumber = value;
                        break;
                    default:
                        throw new UsageException();
                }
            }
            return request;
        }
    }
}
