/*
 * Provides data access for parking kiosks. It reads kiosk, gate and device settings, kiosk
 * templates, tariffs, access schedules and holidays, reads and writes park tickets, and resolves
 * scanned QR values to employees or visitors. Every call goes through one injected
 * GenericRepository, either through its id-based Get, Insert and Update or through parameterized
 * SQL with QueryCustom and QueryScalar. Most queries skip rows whose DeletedAt is set, and the
 * kiosk, template and intercom queries also require Active = 1. Ticket numbers (NPedido) come from
 * the database sequence dbo.ParkTicketsNPedidoSeq, either allocated ahead of time or assigned
 * inside the insert itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using track.application.Interfaces;
using track.application.ViewModels.Parking;
using track.domain.Entities;

namespace track.infrastructure.data.Repositories
{
    public class ParkKioskRepository : IParkKioskRepository
    {
        private readonly GenericRepository _repository;

        public ParkKioskRepository(GenericRepository repository)
        {
            _repository = repository;
        }

        /// <summary>
        /// Returns null both when the id is unknown and when the kiosk is inactive or soft-deleted,
        /// so callers cannot tell these cases apart.
        /// </summary>
        public ParkKioskDto GetActiveKioskById(Guid idParkKiosks)
        {
            return _repository.QueryCustom<ParkKioskDto>(@"
SELECT IdParkKiosks, Name, IdDevices, IsEntry, IdGates, IdParkingTariffs, PosArticleCode, TicketTemplate, Active, CreatedAt, UpdatedAt, DeletedAt
FROM ParkKiosks
WHERE DeletedAt IS NULL AND Active = 1 AND IdParkKiosks = @idParkKiosks"
            , new { idParkKiosks }).FirstOrDefault();
        }

        /// <summary>
        /// The LEFT JOIN keeps kiosks that have no gate or a deleted gate; for those, GateName
        /// comes back as an empty string. Rows are sorted by kiosk name, then by gate name.
        /// </summary>
        public List<ParkKioskCatalogRow> GetActiveKioskCatalog()
        {
            return _repository.QueryCustom<ParkKioskCatalogRow>(@"
SELECT
    k.IdParkKiosks,
    ISNULL(k.Name, '') AS Name,
    k.IsEntry,
    ISNULL(g.name, '') AS GateName
FROM ParkKiosks k
LEFT JOIN Gates g ON g.idGates = k.IdGates AND g.deletedAt IS NULL
WHERE k.DeletedAt IS NULL AND k.Active = 1
ORDER BY k.Name, g.name"
            , null).ToList();
        }

        public GateDto GetGate(Guid idGates)
        {
            return _repository.Get<GateDto>(idGates);
        }

        public DeviceDto GetDevice(Guid idDevices)
        {
            return _repository.Get<DeviceDto>(idDevices);
        }

        /// <summary>
        /// Guid.Empty short-circuits to null without a database round trip.
        /// </summary>
        public ParkTicketDto GetParkTicket(Guid idParkTickets)
        {
            if (idParkTickets == Guid.Empty)
            {
                return null;
            }

            return _repository.QueryCustom<ParkTicketDto>(@"
SELECT IdParkTickets, IdDevices, IssuedAt, AlreadyEnter, AlreadyExit, PaidAt, AmountPaid,
       NPedido, PosArticleCode, IdParkingTariffs, PaidDocumentId,
       CreatedAt, UpdatedAt, DeletedAt
FROM ParkTickets
WHERE DeletedAt IS NULL AND IdParkTickets = @idParkTickets"
                , new { idParkTickets }).FirstOrDefault();
        }

        /// <summary>
        /// Zero and negative numbers return null without querying; 0 is also the value
        /// AllocateNextNPedido returns when allocation fails.
        /// </summary>
        public ParkTicketDto GetParkTicketByNPedido(int nPedido)
        {
            if (nPedido < 1)
            {
                return null;
            }

            return _repository.QueryCustom<ParkTicketDto>(@"
SELECT IdParkTickets, IdDevices, IssuedAt, AlreadyEnter, AlreadyExit, PaidAt, AmountPaid,
       NPedido, PosArticleCode, IdParkingTariffs, PaidDocumentId,
       CreatedAt, UpdatedAt, DeletedAt
FROM ParkTickets
WHERE DeletedAt IS NULL AND NPedido = @nPedido"
                , new { nPedido }).FirstOrDefault();
        }

        /// <summary>
        /// Draws the next value from dbo.ParkTicketsNPedidoSeq. Any exception is swallowed and
        /// reported as 0, so callers must treat 0 as "no number allocated".
        /// </summary>
        public int AllocateNextNPedido()
        {
            try
            {
                return _repository.QueryScalar<int>(
                    "SELECT NEXT VALUE FOR dbo.ParkTicketsNPedidoSeq",
                    null);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// A ticket whose NPedido is already positive goes through the generic Insert unchanged.
        /// Otherwise the SQL below assigns the sequence value inside the same INSERT and reads it
        /// back with OUTPUT INSERTED.NPedido. Example: a ticket with NPedido null gets the next
        /// value, say 42, written back into ticket.NPedido, and the method returns true. A null
        /// ticket, or a missing or non-positive returned value, gives false.
        /// </summary>
        public bool AddParkTicket(ParkTicketDto ticket)
        {
            if (ticket == null)
            {
                return false;
            }

            if (ticket.NPedido.HasValue && ticket.NPedido.Value > 0)
            {
                return _repository.Insert(ticket);
            }

            int? newNPedido = _repository.QueryScalar<int?>(@"
INSERT INTO dbo.ParkTickets
    (IdParkTickets, IdDevices, IssuedAt, AlreadyEnter, AlreadyExit, PaidAt, AmountPaid,
     NPedido, PosArticleCode, IdParkingTariffs, PaidDocumentId, CreatedAt, UpdatedAt, DeletedAt)
OUTPUT INSERTED.NPedido
VALUES
    (@IdParkTickets, @IdDevices, @IssuedAt, @AlreadyEnter, @AlreadyExit, @PaidAt, @AmountPaid,
     NEXT VALUE FOR dbo.ParkTicketsNPedidoSeq, @PosArticleCode, @IdParkingTariffs, @PaidDocumentId,
     @CreatedAt, @UpdatedAt, @DeletedAt);", ticket);

            if (!newNPedido.HasValue || newNPedido.Value <= 0)
            {
                return false;
            }

            // Writes the number back so the caller's object matches the stored row; nothing is
            // written back on the false paths.
            ticket.NPedido = newNPedido;
            return true;
        }

        public bool UpdateParkTicket(ParkTicketDto ticket)
        {
            return _repository.Update(ticket);
        }

        /// <summary>
        /// Resolves a scanned value in two steps. First it matches the trimmed value against
        /// EmployeesQRCode.imageName. If that fails and the value parses as a Guid, it checks that
        /// a non-deleted QR row exists for that employee id. Example: "  abc  " is trimmed to
        /// "abc", and only the imageName lookup applies because it is not a Guid.
        /// </summary>
        public EmployeeDto GetEmployeeByQr(string qrValue)
        {
            if (string.IsNullOrWhiteSpace(qrValue))
            {
                return null;
            }

            string trimmed = qrValue.Trim();

            // Try to find the employee via EmployeesQRCode imageName
            var idRow = _repository.QueryCustom<EmployeeIdRow>(@"
SELECT TOP 1 q.idEmployees AS IdEmployees
FROM EmployeesQRCode q
WHERE q.deletedAt IS NULL AND q.imageName = @value", new { value = trimmed }).FirstOrDefault();

            // An empty id from the first lookup is treated like no match, so the Guid fallback can
            // still run.
            if (idRow != null && idRow.IdEmployees != Guid.Empty)
            {
                return _repository.Get<EmployeeDto>(idRow.IdEmployees);
            }

            // Try by idEmployees directly (if QR stores the employee Guid)
            if (Guid.TryParse(trimmed, out var employeeId))
            {
                var byIdRow = _repository.QueryCustom<EmployeeIdRow>(@"
SELECT TOP 1 q.idEmployees AS IdEmployees
FROM EmployeesQRCode q
WHERE q.deletedAt IS NULL AND q.idEmployees = @employeeId", new { employeeId }).FirstOrDefault();

                if (byIdRow != null)
                {
                    return _repository.Get<EmployeeDto>(byIdRow.IdEmployees);
                }
            }

            return null;
        }

        /// <summary>
        /// Unlike the employee lookup, there is only the qrCode match; a value that looks like a
        /// Guid gets no second attempt.
        /// </summary>
        public VisitorDto GetVisitorByQr(string qrValue)
        {
            if (string.IsNullOrWhiteSpace(qrValue))
            {
                return null;
            }

            string trimmed = qrValue.Trim();

            // The QR on the card identifies the visit (idVisitors), not the person.
            var idRow = _repository.QueryCustom<VisitorIdRow>(@"
SELECT TOP 1 q.idVisitors AS IdVisitors
FROM VisitorsQrCode q
WHERE q.deletedAt IS NULL AND q.qrCode = @value", new { value = trimmed }).FirstOrDefault();

            if (idRow != null)
            {
                return _repository.Get<VisitorDto>(idRow.IdVisitors);
            }

            return null;
        }

        /// <summary>
        /// The aliases map the lowercase columns onto the DTO property names. Every non-deleted
        /// assignment is returned whatever its startDate and endDate, so filtering by date is left
        /// to the caller.
        /// </summary>
        public List<TimeZoneEmployeeScheduleDto> GetEmployeeAssignments(Guid idEmployees)
        {
            return _repository.QueryCustom<TimeZoneEmployeeScheduleDto>(@"
SELECT idTimeZonesEmployeesSchedules AS IdTimeZonesEmployeesSchedules, idTimeZones AS IdTimeZones,
       idEmployees AS IdEmployees, idDevices AS IdDevices, startDate AS StartDate, endDate AS EndDate,
       doorsInBio AS DoorsInBio, floorsInEc16 AS FloorsInEc16, createdAt AS CreatedAt, updatedAt AS UpdatedAt,
       deletedAt AS DeletedAt
FROM TimeZonesEmployeesSchedules
WHERE deletedAt IS NULL AND idEmployees = @idEmployees", new { idEmployees }).ToList();
        }

        public List<TimeZoneVisitorScheduleDto> GetVisitorAssignments(Guid idVisitors)
        {
            return _repository.QueryCustom<TimeZoneVisitorScheduleDto>(@"
SELECT idTimeZonesVisitorsSchedules AS IdTimeZonesVisitorsSchedules, idTimeZones AS IdTimeZones,
       idVisitors AS IdVisitors, idDevices AS IdDevices, startDate AS StartDate, endDate AS EndDate,
       doorsInBio AS DoorsInBio, floorsInEc16 AS FloorsInEc16, createdAt AS CreatedAt, updatedAt AS UpdatedAt,
       deletedAt AS DeletedAt
FROM TimeZonesVisitorsSchedules
WHERE deletedAt IS NULL AND idVisitors = @idVisitors", new { idVisitors }).ToList();
        }

        /// <summary>
        /// Returns only one row for the time zone, or null when there is none.
        /// </summary>
        public TimeZoneScheduleDto GetTimeZoneSchedule(Guid idTimeZones)
        {
            return _repository.QueryCustom<TimeZoneScheduleDto>(@"
SELECT TOP 1 idTimeZonesSchedules AS IdTimeZonesSchedules, idTimeZones AS IdTimeZones,
       sun AS Sun, mon AS Mon, tue AS Tue, wed AS Wed, thu AS Thu, fri AS Fri, sat AS Sat, hol AS Hol,
       createdAt AS CreatedAt, updatedAt AS UpdatedAt, deletedAt AS DeletedAt
FROM TimeZonesSchedules
WHERE deletedAt IS NULL AND idTimeZones = @idTimeZones", new { idTimeZones }).FirstOrDefault();
        }

        public AccessScheduleDto GetAccessSchedule(Guid idAccessSchedules)
        {
            return _repository.Get<AccessScheduleDto>(idAccessSchedules);
        }

        /// <summary>
        /// Returns every non-deleted holiday, with no filtering by year.
        /// </summary>
        public List<HolidayDto> GetHolidays()
        {
            return _repository.QueryCustom<HolidayDto>(@"
SELECT idHolidays AS IdHolidays, day AS Day, month AS Month, year AS Year, fixed AS Fixed,
       name AS Name, description AS Description, holidayCity AS HolidayCity, halfDay AS HalfDay,
       createdAt AS CreatedAt, updatedAt AS UpdatedAt, deletedAt AS DeletedAt
FROM Holidays
WHERE deletedAt IS NULL", null).ToList();
        }

        /// <summary>
        /// Ordered by Name; choosing which table applies by weekday, date range or time of day
        /// happens outside this query.
        /// </summary>
        public List<ParkingTariffTableDto> GetTariffTables(Guid idParkingTariffs)
        {
            return _repository.QueryCustom<ParkingTariffTableDto>(@"
SELECT IdParkingTariffTables, IdParkingTariffs, Name, Weekdays,
       ValidFromMonth, ValidFromDay, ValidToMonth, ValidToDay,
       TimeFromMinutes, TimeToMinutes, HolidayOnly,
       CreatedAt, UpdatedAt, DeletedAt
FROM ParkingTariffTables
WHERE DeletedAt IS NULL AND IdParkingTariffs = @idParkingTariffs
ORDER BY Name", new { idParkingTariffs }).ToList();
        }

        /// <summary>
        /// A kiosk is linked to templates through ParkKioskTemplateKiosks; only a link and template
        /// that are both non-deleted, on an active template, count. It returns the first matching
        /// row, or null.
        /// </summary>
        public ParkKioskTemplateDto GetActiveTemplateForKiosk(Guid idParkKiosks)
        {
            return _repository.QueryCustom<ParkKioskTemplateDto>(@"
SELECT t.IdParkKioskTemplates, t.Name, t.Active, t.Revision, t.DocumentJson,
       t.CreatedAt, t.UpdatedAt, t.DeletedAt
FROM ParkKioskTemplateKiosks x
INNER JOIN ParkKioskTemplates t ON t.IdParkKioskTemplates = x.IdParkKioskTemplates
WHERE x.DeletedAt IS NULL
  AND t.DeletedAt IS NULL
  AND t.Active = 1
  AND x.IdParkKiosks = @idParkKiosks", new { idParkKiosks }).FirstOrDefault();
        }

        public List<ParkKioskTemplateImageDto> GetTemplateImageInfos(Guid idParkKioskTemplates)
        {
            return _repository.QueryCustom<ParkKioskTemplateImageDto>(@"
SELECT IdParkKioskTemplateImages, IdParkKioskTemplates, FileName, ContentType,
       ContentHash, CreatedAt, UpdatedAt, DeletedAt
FROM ParkKioskTemplateImages
WHERE DeletedAt IS NULL AND IdParkKioskTemplates = @idParkKioskTemplates", new { idParkKioskTemplates }).ToList();
        }

        public ParkKioskTemplateImageDto GetTemplateImage(Guid idParkKioskTemplateImages)
        {
            return _repository.Get<ParkKioskTemplateImageDto>(idParkKioskTemplateImages);
        }

        public List<ParkKioskTemplateLayoutDto> GetTemplateLayouts(Guid idParkKioskTemplates)
        {
            return _repository.QueryCustom<ParkKioskTemplateLayoutDto>(@"
SELECT IdParkKioskTemplateLayouts, IdParkKioskTemplates, Screen, DocumentXml,
       CreatedAt, UpdatedAt, DeletedAt
FROM ParkKioskTemplateLayouts
WHERE DeletedAt IS NULL AND IdParkKioskTemplates = @idParkKioskTemplates", new { idParkKioskTemplates }).ToList();
        }

        /// <summary>
        /// A blank id returns null without querying. The INNER JOIN requires an active, non-deleted
        /// kiosk, while the LEFT JOIN makes the gate optional, with the ISNULL defaults filling in
        /// the gate columns when it is missing.
        /// </summary>
        public ParkKioskIntercomCallRow GetActiveIntercomByLionKingDeviceId(string lionKingDeviceId)
        {
            if (string.IsNullOrWhiteSpace(lionKingDeviceId))
            {
                return null;
            }

            return _repository.QueryCustom<ParkKioskIntercomCallRow>(@"
SELECT
    k.IdParkKiosks,
    ISNULL(k.Name, '') AS KioskName,
    k.IdGates,
    ISNULL(i.LionKingDeviceId, '') AS LionKingDeviceId,
    ISNULL(g.idDeviceOpen, '00000000-0000-0000-0000-000000000000') AS IdDeviceOpen,
    ISNULL(g.relayOpen, '') AS RelayOpen,
    ISNULL(g.openTime, 0) AS OpenTime
FROM ParkKioskIntercoms i
INNER JOIN ParkKiosks k ON k.IdParkKiosks = i.IdParkKiosks AND k.DeletedAt IS NULL AND k.Active = 1
LEFT JOIN Gates g ON g.idGates = k.IdGates AND g.deletedAt IS NULL
WHERE i.DeletedAt IS NULL
  AND i.Active = 1
  AND i.LionKingDeviceId = @lionKingDeviceId", new { lionKingDeviceId }).FirstOrDefault();
        }

        /// <summary>
        /// Steps come back in ascending FromMinutes order, which fixes the order in which the
        /// duration bands are listed.
        /// </summary>
        public List<ParkingTariffStepDto> GetTariffSteps(Guid idParkingTariffs)
        {
            return _repository.QueryCustom<ParkingTariffStepDto>(@"
SELECT IdParkingTariffSteps, IdParkingTariffs, IdParkingTariffTables, FromMinutes, IntervalMinutes, Amount,
       CreatedAt, UpdatedAt, DeletedAt
FROM ParkingTariffSteps
WHERE DeletedAt IS NULL AND IdParkingTariffs = @idParkingTariffs
ORDER BY FromMinutes", new { idParkingTariffs }).ToList();
        }

        /// <summary>
        /// Holds just the id column from the QR lookup queries before the full employee is loaded.
        /// </summary>
        private sealed class EmployeeIdRow
        {
            public Guid IdEmployees { get; set; }
        }

        private sealed class VisitorIdRow
        {
            public Guid IdVisitors { get; set; }
        }
    }
}
