using System;
using System.Collections.Generic;
using track.application.Dtos.Aggregates;
using track.application.Models;
using track.application.ViewModels;
using track.domain.Entities;

namespace track.application.Interfaces
{
    /// <summary>Alerts, warnings and the queued alert e-mails and SMS.</summary>
    public interface IAlertRepository
    {
        List<EmployeeAlertWithAlertDto> GetEmployeeAlertWithAlertListDto(Guid idEmployee, Guid idAlertType);

        List<AlertEmailViewModel> GetAlertEmailViewModelList(List<Guid> idEmployeesList, DateTime startDate, DateTime endDate);

        List<AlertsEmailDto> GetAlertsEmailListDtoBySendOnDate(string emailsToSend, string subjecToSend, string bodyToSend);

        List<WarningDto> GetWarningListDtoByEmployee(Guid idEmployee);

        List<WarningDto> GetTopPublishedWarnings(int count);

        /// <summary>
        /// The alert types to consider are passed in by the caller.
        /// </summary>
        List<EmployeeAlertProcessingModel> GetDueEmployeeAlerts(DateTime processDate, IReadOnlyList<Guid> supportedAlertTypes);

        int QueueAlertEmail(Guid idEmployeesAlerts, string emailsToSend, string subjectToSend, string bodyToSend, string attachPath, bool checkOnlyEmail, bool checkEmailSendOnDate, bool mergeEmailsIntoOne);

        int QueueAlertSms(Guid idEmployeesAlerts, string numberToSend, string messageToSend, bool checkSmsSendOnDate);

        DateTime? GetLastAlertEmailDate(Guid idEmployeesAlerts);

        /// <summary>
        /// The count of SMS sent, as an int.
        /// </summary>
        int GetTotalSmsSent();
    }
}
