using System;
using System.Collections.Generic;
using track.application.ViewModels.Parking;
using track.domain.Entities;

namespace track.application.Interfaces
{
    /// <summary>Parking kiosks, gates, tickets, QR lookups, schedules, tariffs and templates.</summary>
    public interface IParkKioskRepository
    {
        /// <summary>
        /// Takes the kiosk's Guid key.
        /// </summary>
        ParkKioskDto GetActiveKioskById(Guid idParkKiosks);

        List<ParkKioskCatalogRow> GetActiveKioskCatalog();

        GateDto GetGate(Guid idGates);

        DeviceDto GetDevice(Guid idDevices);

        ParkTicketDto GetParkTicket(Guid idParkTickets);

        ParkTicketDto GetParkTicketByNPedido(int nPedido);

        /// <summary>
        /// Returns an int order number, which GetParkTicketByNPedido looks up.
        /// </summary>
        int AllocateNextNPedido();

        bool AddParkTicket(ParkTicketDto ticket);

        bool UpdateParkTicket(ParkTicketDto ticket);

        EmployeeDto GetEmployeeByQr(string qrValue);

        VisitorDto GetVisitorByQr(string qrValue);

        List<TimeZoneEmployeeScheduleDto> GetEmployeeAssignments(Guid idEmployees);

        List<TimeZoneVisitorScheduleDto> GetVisitorAssignments(Guid idVisitors);

        TimeZoneScheduleDto GetTimeZoneSchedule(Guid idTimeZones);

        AccessScheduleDto GetAccessSchedule(Guid idAccessSchedules);

        List<HolidayDto> GetHolidays();

        List<ParkingTariffTableDto> GetTariffTables(Guid idParkingTariffs);

        ParkKioskTemplateDto GetActiveTemplateForKiosk(Guid idParkKiosks);

        List<ParkKioskTemplateImageDto> GetTemplateImageInfos(Guid idParkKioskTemplates);

        ParkKioskTemplateImageDto GetTemplateImage(Guid idParkKioskTemplateImages);

        List<ParkKioskTemplateLayoutDto> GetTemplateLayouts(Guid idParkKioskTemplates);

        ParkKioskIntercomCallRow GetActiveIntercomByLionKingDeviceId(string lionKingDeviceId);

        List<ParkingTariffStepDto> GetTariffSteps(Guid idParkingTariffs);
    }
}
