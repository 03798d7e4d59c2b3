using track.composition;
using track.domain;
using track.domain.Entities;
using track.Tests.Support;
using Xunit;

namespace track.Tests;

/// <summary>
/// Each test keys its rows by fresh Guids, so rows left in the shared database by other tests do
/// not affect its counts.
/// </summary>
public class AlertTests : IClassFixture<DatabaseFixture>
{
    private readonly Logic _logic;

    public AlertTests(DatabaseFixture database)
    {
        _logic = new Logic(database.ConnectionString);
    }

    /// <summary>
    /// All e-mails queued for one employee-alert link, matched on the IdEmployeesAlerts column.
    /// </summary>
    private List<AlertsEmailDto> Emails(Guid link) => _logic.CrudService.GetByColumn<AlertsEmailDto>(link, "IdEmployeesAlerts");

    /// <summary>
    /// Raw SQL is used to set columns the repository never sets itself, such as backdated send and
    /// creation dates.
    /// </summary>
    private void Sql(string sql) => _logic.ExecuteCustom(sql);

    [Fact]
    public void QueueingAnEmailStoresItAndTheDuplicateChecksHold()
    {
        var repository = _logic.AlertRepository;
        Guid link = Guid.NewGuid(), other = Guid.NewGuid();
        // QueueAlertEmail returns 1 when a row is stored and 0 when the request is refused.
        Assert.Equal(1, repository.QueueAlertEmail(link, "a@x.pt", "Atraso", "Chegou tarde", "f.pdf", false, false, false));
        var stored = Assert.Single(Emails(link));
        Assert.Equal(("a@x.pt", "Atraso", "Chegou tarde", "f.pdf"), (stored.EmailsToSend, stored.SubjecToSend, stored.BodyToSend, stored.AttachPath));
        Assert.Single(repository.GetAlertsEmailListDtoBySendOnDate("a@x.pt", "Atraso", "Chegou tarde"));
        Assert.NotNull(repository.GetLastAlertEmailDate(link));
        Assert.Null(repository.GetLastAlertEmailDate(other));

        // Refused although it targets another link: the duplicate check matches recipient, subject
        // and body, not the link.
        Assert.Equal(0, repository.QueueAlertEmail(other, "a@x.pt", "Atraso", "Chegou tarde", null, false, false, false));
        // With the sixth argument true, a new recipient, subject and body pair is still refused.
        // With it false, the same request is queued.
        Assert.Equal(0, repository.QueueAlertEmail(other, "a@x.pt", "Outro", "Outro", null, true, false, false));
        Assert.Equal(1, repository.QueueAlertEmail(other, "a@x.pt", "Outro", "Outro", null, false, false, false));

        // Merging appends to the pending e-mail of the link; a sent one is not merged into.
        Assert.Equal(1, repository.QueueAlertEmail(link, "b@x.pt", "S", "mais", null, false, false, true));
        // The merged text is added after a single space, and no second row appears. Recipient and
        // subject of the merging call are not stored.
        Assert.Equal("Chegou tarde mais", Assert.Single(Emails(link)).BodyToSend);
        // Backdating the send and creation dates turns the only e-mail of the link into an old,
        // sent one.
        Sql($"UPDATE AlertsEmail SET dateSend = '2020-01-01', createdAt = '2020-01-01' WHERE idEmployeesAlerts = '{link}'");
        // Once dateSend lies on an earlier day, the same recipient, subject and body are no longer
        // found.
        Assert.Empty(repository.GetAlertsEmailListDtoBySendOnDate("a@x.pt", "Atraso", "Chegou tarde mais"));
        // No pending e-mail is left to merge into, and the seventh argument is false, so nothing
        // is stored.
        Assert.Equal(0, repository.QueueAlertEmail(link, "a@x.pt", "Atraso", "Chegou tarde mais", null, false, false, true));
        // With the seventh argument true, a new row is created when there is nothing pending to
        // merge into.
        Assert.Equal(1, repository.QueueAlertEmail(link, "a@x.pt", "Atraso", "Chegou tarde mais", null, false, true, true));
        // Refused because the row just queued is a pending duplicate of the same text.
        Assert.Equal(0, repository.QueueAlertEmail(link, "a@x.pt", "Atraso", "Chegou tarde mais", null, false, true, false));
        // The backdated sent e-mail plus the one queued with the seventh argument true.
        Assert.Equal(2, Emails(link).Count);
    }

    [Fact]
    public void SmsDuplicatesAreBlockedWithinTheToleranceOrTheDayAndTheTotalCountsSentRows()
    {
        var repository = _logic.AlertRepository;
        // The total is taken first because the shared database may already hold sent SMS. Only the
        // difference is asserted.
        int before = repository.GetTotalSmsSent();
        Guid link = Guid.NewGuid();
        Assert.Equal(1, repository.QueueAlertSms(link, "910", "Olá", false));
        Assert.Equal(0, repository.QueueAlertSms(link, "910", "Olá", false));
        var sms = Assert.Single(_logic.CrudService.GetByColumn<AlertsSMSDto>(link, "IdEmployeesAlerts"));
        // An SMS sent 20 minutes ago is still inside the duplicate tolerance. At 40 minutes it is
        // outside, unless the fourth argument blocks the whole day.
        sms.DateSend = DateTime.Now.AddMinutes(-20);
        _logic.CrudService.Update(sms);
        Assert.Equal(0, repository.QueueAlertSms(link, "910", "Olá", false));
        sms.DateSend = DateTime.Now.AddMinutes(-40);
        _logic.CrudService.Update(sms);
        Assert.Equal(0, repository.QueueAlertSms(link, "910", "Olá", true));
        Assert.Equal(1, repository.QueueAlertSms(link, "910", "Olá", false));

        _logic.CrudService.Add(new ManualSmsDto { Number = "1", DateSend = DateTime.Now });
        _logic.CrudService.Add(new ManualSmsDto { Number = "2" });
        _logic.CrudService.Add(new ManualSmsDto { Number = "3", DateSend = DateTime.Now, DeletedAt = DateTime.Now });
        // Two more are counted: the alert SMS given a DateSend above and manual SMS "1". The newly
        // queued alert SMS is unsent, "2" has no DateSend and "3" is deleted, so none of these
        // count.
        Assert.Equal(before + 2, repository.GetTotalSmsSent());
    }

    [Fact]
    public void DueAlertsHonourTheTypesLastProcessingAndLiveRows()
    {
        var crud = _logic.CrudService;
        var department = new DepartmentDto { Name = "Fabrico" };
        crud.Add(department);
        var employee = new EmployeeDto { Name = "Ana", Number = 501, Enable = true, IdDepartment = department.IdDepartment };
        var disabled = new EmployeeDto { Name = "Rui", Number = 502, Enable = false, IdDepartment = department.IdDepartment };
        crud.Add(employee);
        crud.Add(disabled);
        var late = new AlertDto { Name = "Atrasos", IdAlertType = AppIdentifiers.idAlertsTypeLate, Active = 1, Date = DateTime.Today };
        var fault = new AlertDto { Name = "Faltas", IdAlertType = AppIdentifiers.idAlertsTypeMonthFaults, Active = 1, Date = DateTime.Today };
        crud.Add(late);
        crud.Add(fault);
        // A fixed instant, so that LastProcess values can sit exactly at or before it.
        DateTime now = new DateTime(2024, 5, 10, 8, 0, 0);
        var never = new EmployeeAlertDto { IdAlerts = late.IdAlerts, IdEmployees = employee.IdEmployees };
        var earlier = new EmployeeAlertDto { IdAlerts = fault.IdAlerts, IdEmployees = employee.IdEmployees, LastProcess = now.AddDays(-1) };
        crud.Add(never);
        crud.Add(earlier);
        // Processed exactly at now, so not due.
        crud.Add(new EmployeeAlertDto { IdAlerts = late.IdAlerts, IdEmployees = employee.IdEmployees, LastProcess = now });
        // Its employee is disabled, so the link is never due.
        crud.Add(new EmployeeAlertDto { IdAlerts = late.IdAlerts, IdEmployees = disabled.IdEmployees });

        var due = _logic.AlertRepository.GetDueEmployeeAlerts(now, new[] { AppIdentifiers.idAlertsTypeLate, AppIdentifiers.idAlertsTypeMonthFaults });
        // Both sides are sorted because the order of due rows is not part of the contract.
        Assert.Equal(new[] { earlier.IdEmployeesAlerts, never.IdEmployeesAlerts }.OrderBy(id => id), due.Select(d => d.EmployeeAlert.IdEmployeesAlerts).OrderBy(id => id));
        var row = due.Single(d => d.EmployeeAlert.IdEmployeesAlerts == never.IdEmployeesAlerts);
        Assert.Equal(("Atrasos", "Ana", "Fabrico"), (row.Alert.Name, row.Employee.Name, row.DepartmentName));
        Assert.Equal(never.IdEmployeesAlerts, Assert.Single(_logic.AlertRepository.GetDueEmployeeAlerts(now, new[] { AppIdentifiers.idAlertsTypeLate })).EmployeeAlert.IdEmployeesAlerts);
        // An empty type list yields nothing, not every type.
        Assert.Empty(_logic.AlertRepository.GetDueEmployeeAlerts(now, new Guid[0]));

        var withAlert = _logic.AlertRepository.GetEmployeeAlertWithAlertListDto(employee.IdEmployees, AppIdentifiers.idAlertsTypeMonthFaults);
        Assert.Equal((fault.IdAlerts, earlier.IdEmployeesAlerts), (Assert.Single(withAlert).Alert.IdAlerts, withAlert[0].EmployeeAlert.IdEmployeesAlerts));

        // Sent e-mails of the employees over the period, in send order.
        Guid[] ids = { Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid() };
        // Sent on now+2, on now, never sent, and on now+9. Only the first two fall in the period
        // now..now+5.
        foreach (var (id, sent) in ids.Zip(new DateTime?[] { now.AddDays(2), now, null, now.AddDays(9) }))
            crud.Add(new AlertsEmailDto { IdAlertsEmail = id, IdEmployeesAlerts = never.IdEmployeesAlerts, EmailsToSend = "e", DateSend = sent });
        var sentMails = _logic.AlertRepository.GetAlertEmailViewModelList(new List<Guid> { employee.IdEmployees, disabled.IdEmployees }, now, now.AddDays(5));
        // Ordered by DateSend: the e-mail sent at now comes before the one sent at now+2.
        Assert.Equal(new[] { ids[1], ids[0] }, sentMails.Select(m => m.IdAlertsEmail));
        Assert.Equal((employee.IdEmployees, late.IdAlerts, now), (sentMails[0].IdEmployee, sentMails[0].IdAlerts, sentMails[0].DateSend));
    }

    [Fact]
    public void WarningsByEmployeeAndTheLatestPublished()
    {
        Guid employee = Guid.NewGuid();
        var crud = _logic.CrudService;
        var own = new WarningDto { IdEmployees = employee, Title = "Próprio", PublishDate = DateTime.Now.AddDays(-3) };
        var shared = new WarningDto { Title = "Geral", PublishDate = DateTime.Now.AddDays(-1) };
        var future = new WarningDto { Title = "Futuro", PublishDate = DateTime.Now.AddDays(3) };
        var deleted = new WarningDto { IdEmployees = employee, Title = "Apagado", PublishDate = DateTime.Now, DeletedAt = DateTime.Now };
        foreach (var warning in new[] { own, shared, future, deleted })
        {
            // Left unset, EntryDate would be DateTime.MinValue, which ErpTests.Add notes SQL
            // Server's datetime refuses.
            warning.EntryDate = DateTime.Today;
            Assert.True(crud.Add(warning));
        }
        // The general warning reaches this employee only through this join row.
        Sql($"INSERT INTO EmployeeWarnings (idEmployeeWarnings, idWarnings, idEmployees) VALUES (NEWID(), '{shared.IdWarnings}', '{employee}')");

        // The employee gets their own warning and the linked one. The deleted warning and the
        // future, unlinked one are left out.
        Assert.Equal(new[] { "Próprio", "Geral" }, _logic.AlertRepository.GetWarningListDtoByEmployee(employee).Select(w => w.Title));
        // Newest publish date first. The future warning is excluded although its date is the
        // latest.
        Assert.Equal(new[] { "Geral", "Próprio" }, _logic.AlertRepository.GetTopPublishedWarnings(2).Select(w => w.Title));
        // A count of zero returns an empty list.
        Assert.Empty(_logic.AlertRepository.GetTopPublishedWarnings(0));
    }
}
