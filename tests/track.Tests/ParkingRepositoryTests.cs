using track.composition;
using track.domain.Entities;
using track.Tests.Support;
using Xunit;

namespace track.Tests;

/// <summary>
/// The class fixture shares one database across the tests in this class.
/// </summary>
public class ParkingRepositoryTests : IClassFixture<DatabaseFixture>
{
    private readonly Logic _logic;

    public ParkingRepositoryTests(DatabaseFixture database)
    {
        _logic = new Logic(database.ConnectionString);
    }

    private void Sql(string sql) => _logic.ExecuteCustom(sql);

    private T Add<T>(T entity) where T : class
    {
        Assert.True(_logic.CrudService.Add(entity));
        return entity;
    }

    [Fact]
    public void KiosksCatalogueAndTicketsNumberedFromTheSequence()
    {
        var repository = _logic.ParkKioskRepository;
        var gate = Add(new GateDto { Name = "Portão Norte", IdDeviceOpen = Guid.NewGuid(), RelayOpen = "R1", OpenTime = 5 });
        var kiosk = Add(new ParkKioskDto { Name = "Entrada", IdGates = gate.IdGates, IsEntry = true, Active = true });
        var bare = Add(new ParkKioskDto { Name = "Saída", Active = true });
        var inactive = Add(new ParkKioskDto { Name = "Velho", Active = false });
        // The soft-deleted kiosk is active, yet it stays out of the catalogue.
        Add(new ParkKioskDto { Name = "Apagado", Active = true, DeletedAt = DateTime.Now });

        Assert.Equal("Entrada", repository.GetActiveKioskById(kiosk.IdParkKiosks).Name);
        Assert.Null(repository.GetActiveKioskById(inactive.IdParkKiosks));
        // The catalogue holds only active, undeleted kiosks. A kiosk with no gate shows an empty
        // gate name and IsEntry false.
        Assert.Equal(new[] { ("Entrada", "Portão Norte", true), ("Saída", "", false) },
            repository.GetActiveKioskCatalog().Select(row => (row.Name, row.GateName, row.IsEntry)));

        Sql($"INSERT INTO ParkKioskIntercoms (IdParkKioskIntercoms, IdParkKiosks, LionKingDeviceId, Active) VALUES (NEWID(), '{kiosk.IdParkKiosks}', 'LK-1', 1), (NEWID(), '{bare.IdParkKiosks}', 'LK-2', 1), (NEWID(), '{inactive.IdParkKiosks}', 'LK-3', 1)");
        var call = repository.GetActiveIntercomByLionKingDeviceId("LK-1");
        Assert.Equal(("Entrada", gate.IdGates, gate.IdDeviceOpen, "R1", 5), (call.KioskName, call.IdGates, call.IdDeviceOpen, call.RelayOpen, call.OpenTime));
        var noGate = repository.GetActiveIntercomByLionKingDeviceId("LK-2");
        // With no gate, the gate fields read as Guid.Empty, "" and 0 rather than null.
        Assert.Equal((Guid.Empty, "", 0), (noGate.IdDeviceOpen, noGate.RelayOpen, noGate.OpenTime));
        // An intercom on an inactive kiosk is not found.
        Assert.Null(repository.GetActiveIntercomByLionKingDeviceId("LK-3"));

        // After the number allocated here, tickets with no NPedido take the next values in order:
        // next + 1, then next + 2.
        int next = repository.AllocateNextNPedido();
        var first = new ParkTicketDto { IdParkTickets = Guid.NewGuid(), IdDevices = Guid.NewGuid(), IssuedAt = DateTime.Now };
        var second = new ParkTicketDto { IdParkTickets = Guid.NewGuid(), IssuedAt = DateTime.Now };
        Assert.True(repository.AddParkTicket(first));
        Assert.True(repository.AddParkTicket(second));
        Assert.Equal(new int?[] { next + 1, next + 2 }, new[] { first.NPedido, second.NPedido });
        // A preset NPedido is kept rather than drawn from the sequence.
        var given = new ParkTicketDto { IssuedAt = DateTime.Now, NPedido = 900 };
        Assert.True(repository.AddParkTicket(given));
        Assert.Equal(given.IdParkTickets, repository.GetParkTicketByNPedido(900).IdParkTickets);

        first.AmountPaid = 2.5m;
        first.PaidAt = DateTime.Now;
        Assert.True(repository.UpdateParkTicket(first));
        Assert.Equal(2.5m, repository.GetParkTicket(first.IdParkTickets).AmountPaid);
        Assert.Equal(second.IdParkTickets, repository.GetParkTicketByNPedido(next + 2).IdParkTickets);
    }

    [Fact]
    public void PeopleByQrCodeWithTheirAssignmentsSchedulesAndHolidays()
    {
        var repository = _logic.ParkKioskRepository;
        var employee = Add(new EmployeeDto { Name = "Inês", Number = 77 });
        var withoutQr = Add(new EmployeeDto { Name = "Sem QR", Number = 78 });
        var visitor = Add(new VisitorDto { Name = "Visita", Number = 5 });
        Sql($"INSERT INTO EmployeesQRCode (idEmployeesQRCode, idEmployees, imageName) VALUES (NEWID(), '{employee.IdEmployees}', 'qr77.png')");
        Sql($"INSERT INTO VisitorsQrCode (idVisitorsQrCode, idVisitors, qrCode) VALUES (NEWID(), '{visitor.IdVisitors}', 'V-5')");

        // The QR lookup trims the code and also accepts the employee id as text. An employee with
        // no QR row is not found even by id.
        Assert.Equal("Inês", repository.GetEmployeeByQr(" qr77.png ").Name);
        Assert.Equal("Inês", repository.GetEmployeeByQr(employee.IdEmployees.ToString()).Name);
        Assert.Null(repository.GetEmployeeByQr(withoutQr.IdEmployees.ToString()));
        Assert.Equal("Visita", repository.GetVisitorByQr("V-5 ").Name);

        var zone = Guid.NewGuid();
        Add(new TimeZoneEmployeeScheduleDto { IdEmployees = employee.IdEmployees, IdTimeZones = zone, StartDate = DateTime.Today, EndDate = DateTime.Today, DoorsInBio = 3 });
        // This soft-deleted assignment is left out, so only one assignment is returned.
        Add(new TimeZoneEmployeeScheduleDto { IdEmployees = employee.IdEmployees, StartDate = DateTime.Today, EndDate = DateTime.Today, DeletedAt = DateTime.Now });
        Add(new TimeZoneVisitorScheduleDto { IdVisitors = visitor.IdVisitors, IdTimeZones = zone, StartDate = DateTime.Today, EndDate = DateTime.Today });
        Assert.Equal(3, Assert.Single(repository.GetEmployeeAssignments(employee.IdEmployees)).DoorsInBio);
        Assert.Equal(zone, Assert.Single(repository.GetVisitorAssignments(visitor.IdVisitors)).IdTimeZones);

        var schedule = Add(new AccessScheduleDto { Name = "Manhã", Start = new DateTime(2000, 1, 1, 8, 0, 0), Stop = new DateTime(2000, 1, 1, 12, 0, 0) });
        Add(new TimeZoneScheduleDto { IdTimeZones = zone, Mon = schedule.IdAccessSchedules });
        Assert.Equal(schedule.IdAccessSchedules, repository.GetTimeZoneSchedule(zone).Mon);
        Assert.Equal(12, repository.GetAccessSchedule(schedule.IdAccessSchedules).Stop.Hour);

        Add(new HolidayDto { Name = "Natal", Day = 25, Month = 12, Fixed = true });
        Add(new HolidayDto { Name = "Antigo", Day = 1, Month = 1, DeletedAt = DateTime.Now });
        // Deleted holidays are left out.
        Assert.Equal("Natal", Assert.Single(repository.GetHolidays()).Name);
    }

    [Fact]
    public void TariffsTemplatesAndParkingLots()
    {
        var repository = _logic.ParkKioskRepository;
        Guid tariff = Guid.NewGuid();
        var night = Add(new ParkingTariffTableDto { IdParkingTariffs = tariff, Name = "Noite" });
        Add(new ParkingTariffTableDto { IdParkingTariffs = tariff, Name = "Dia" });
        Add(new ParkingTariffTableDto { IdParkingTariffs = tariff, Name = "Apagada", DeletedAt = DateTime.Now });
        Add(new ParkingTariffStepDto { IdParkingTariffs = tariff, IdParkingTariffTables = night.IdParkingTariffTables, FromMinutes = 60, Amount = 1.5m });
        Add(new ParkingTariffStepDto { IdParkingTariffs = tariff, IdParkingTariffTables = night.IdParkingTariffTables, FromMinutes = 0, Amount = 1m });
        // Tables come back ordered by name, without the deleted one. Steps come back ordered by
        // FromMinutes, so 0 gives 1m and then 60 gives 1.5m.
        Assert.Equal(new[] { "Dia", "Noite" }, repository.GetTariffTables(tariff).Select(t => t.Name));
        Assert.Equal(new[] { 1m, 1.5m }, repository.GetTariffSteps(tariff).Select(s => s.Amount));

        Guid kiosk = Guid.NewGuid();
        var inactive = Add(new ParkKioskTemplateDto { Name = "Velho", Active = false });
        var active = Add(new ParkKioskTemplateDto { Name = "Novo", Active = true, Revision = 2 });
        Sql($"INSERT INTO ParkKioskTemplateKiosks (IdParkKioskTemplateKiosks, IdParkKioskTemplates, IdParkKiosks) VALUES (NEWID(), '{inactive.IdParkKioskTemplates}', '{kiosk}'), (NEWID(), '{active.IdParkKioskTemplates}', '{kiosk}')");
        // An inactive and an active template are both linked to the kiosk, and only the active one
        // is returned.
        Assert.Equal("Novo", repository.GetActiveTemplateForKiosk(kiosk).Name);
        var image = Add(new ParkKioskTemplateImageDto { IdParkKioskTemplates = active.IdParkKioskTemplates, FileName = "logo.png" });
        Add(new ParkKioskTemplateImageDto { IdParkKioskTemplates = active.IdParkKioskTemplates, FileName = "old.png", DeletedAt = DateTime.Now });
        Add(new ParkKioskTemplateLayoutDto { IdParkKioskTemplates = active.IdParkKioskTemplates, Screen = "Inicio" });
        Assert.Equal("logo.png", Assert.Single(repository.GetTemplateImageInfos(active.IdParkKioskTemplates)).FileName);
        Assert.Equal("logo.png", repository.GetTemplateImage(image.IdParkKioskTemplateImages).FileName);
        Assert.Equal("Inicio", Assert.Single(repository.GetTemplateLayouts(active.IdParkKioskTemplates)).Screen);

        Guid lot = Guid.NewGuid();
        Add(new ParkingLotPanelDto { IdParkingLots = lot, InfoDisplay = "Livres" });
        Add(new ParkingLotPanelDto { IdParkingLots = lot, InfoDisplay = "Apagado", DeletedAt = DateTime.Now });
        Add(new ParkingLotSensorDto { IdParkingLots = lot, SensorsInterval = 3, IsOcupationCounter = true });
        Add(new ParkingLotSensorDto { IdParkingLots = lot, DeletedAt = DateTime.Now });
        // Deleted panels and sensors are left out.
        Assert.Equal("Livres", Assert.Single(_logic.ParkRepository.GetParkingLotPanels(lot)).InfoDisplay);
        Assert.Equal(3, Assert.Single(_logic.ParkRepository.GetParkingLotSensors(lot)).SensorsInterval);
    }
}
