using System;
using System.Collections.Generic;
using track.domain;

namespace track.application.Helpers
{
    /// <summary>
    /// Routes alerts to superiors from a string of access characters, one digit from "0" to "3" per
    /// access.
    /// </summary>
    public static class AlertSuperiorPermission
    {
        /// <summary>
        /// Character per alert access (stored in departmentAllowedCategories). The validations consult this letter
        /// instead of hardcoding a position of the string.
        /// </summary>
        private const string Absences = "0";

        /// <summary>Character per alert access.</summary>
        private const string Vacations = "1";

        /// <summary>Character per alert access.</summary>
        private const string Movements = "2";

        /// <summary>Character per alert access.</summary>
        private const string Expenses = "3";

        /// <summary>
        /// Alert-specific permission rules. Each alert type maps to the characters that grant access to the
        /// superior; alert types without an entry are handled by the fallback in the validation.
        /// </summary>
        private static readonly Dictionary<Guid, string[]> RequiredTypeCodes = new Dictionary<Guid, string[]>
        {
            // Attendance and schedule rules only move on the attendance letter.
            { AppIdentifiers.idAlertsTypeConsecutiveFaults, new[] { Absences } },
            { AppIdentifiers.idAlertsTypeMonthFaults, new[] { Absences } },
            { AppIdentifiers.idAlertsTypeYearFaults, new[] { Absences } },
            { AppIdentifiers.idAlertsTypeConsecutivesLates, new[] { Absences } },
            { AppIdentifiers.idAlertsTypeLate, new[] { Absences } },
            { AppIdentifiers.idAlertsTypeMonthLate, new[] { Absences } },
            { AppIdentifiers.idAlertsTypeLateLimite, new[] { Absences } },
            { AppIdentifiers.idAlertsTypeImmediateLate, new[] { Absences } },
            { AppIdentifiers.idAlertsTypeScheduleFailure, new[] { Absences } },
            { AppIdentifiers.idAlertsTypeFixedScheduleFailure, new[] { Absences } },
            { AppIdentifiers.idAlertsTypeWeekScheduleFailure, new[] { Absences } },
            { AppIdentifiers.idAlertsTypeMarkAbsences, new[] { Absences } },
            { AppIdentifiers.idAlertsTypeApproveAbences, new[] { Absences } },

            // Vacations and holidays.
            { AppIdentifiers.idAlertsTypeMarkVacations, new[] { Vacations } },
            { AppIdentifiers.idAlertsTypeApproveVacations, new[] { Vacations } },
            { AppIdentifiers.idAlertsTypeUnmarkVacations, new[] { Vacations } },
            { AppIdentifiers.idAlertsTypeVacationsDepartmentOverlap, new[] { Vacations } },
            { AppIdentifiers.idAlertsTypeVacationsExceeded, new[] { Vacations } },

            // Movement failure rules are reached by either the absences or the movements letter;
            // the remaining movement rules only by the movements letter.
            { AppIdentifiers.idAlertsTypeMovimentFailure, new[] { Absences, Movements } },
            { AppIdentifiers.idAlertsTypeMovimentMissing, new[] { Absences, Movements } },
            { AppIdentifiers.idAlertsTypeImmediateMovimentFailure, new[] { Absences, Movements } },
            { AppIdentifiers.idAlertsTypeImmediateWhenMissingMovementsOnSchedule, new[] { Absences, Movements } },
            { AppIdentifiers.idAlertsTypeImmediateWhenMovementsOutsideSchedule, new[] { Absences, Movements } },
            { AppIdentifiers.idAlertsTypeNoMovementsUntilEntryTolerance, new[] { Absences, Movements } },
            { AppIdentifiers.idAlertsTypeMovementsWithReasons, new[] { Movements } },
            { AppIdentifiers.idAlertsTypeMovementsTasksToBeApproved, new[] { Movements } },
            { AppIdentifiers.idAlertsTypeMarkMoviments, new[] { Movements } },
            { AppIdentifiers.idAlertsTypeApproveMoviments, new[] { Movements } },

            // Expenses.
            { AppIdentifiers.idAlertsTypeExpensesRequest, new[] { Expenses } },
            { AppIdentifiers.idAlertsTypeExpensesApprovedRejected, new[] { Expenses } },
            { AppIdentifiers.idAlertsTypeExpensesPaid, new[] { Expenses } }
        };


        /// <summary>
        /// Decides whether an alert of the given type should reach the superior, based on the access letters
        /// stored in departmentAllowedCategories.
        /// </summary>
        public static bool ShouldSendToSuperior(Guid alertType, string typeOfLevel)
        {
            // A null or empty access string never receives alerts.
            if (string.IsNullOrEmpty(typeOfLevel))
            {
                return false;
            }

            // Contains checks only for presence, so order and repetition do not matter: "20" and
            // "02" grant the same. Other characters are ignored.
            bool hasAbsences = typeOfLevel.Contains(Absences);
            bool hasVacations = typeOfLevel.Contains(Vacations);
            bool hasMovements = typeOfLevel.Contains(Movements);
            bool hasExpenses = typeOfLevel.Contains(Expenses);

            // No access at all receives nothing.
            if (!hasAbsences && !hasVacations && !hasMovements && !hasExpenses)
            {
                return false;
            }

            // A mapped alert passes when any one of its listed characters is present. For example,
            // idAlertsTypeMovimentMissing reaches a superior holding "0" or "2".
            if (RequiredTypeCodes.TryGetValue(alertType, out string[] requiredTypeCodes))
            {
                foreach (string typeCode in requiredTypeCodes)
                {
                    if (typeOfLevel.Contains(typeCode))
                    {
                        return true;
                    }
                }

                // A mapped alert never falls through to the default rule below. It is denied even
                // to a superior who holds other accesses.
                return false;
            }

            // Alerts without an explicit rule reach every superior except those with expense access only.
            return !IsExpensesOnly(hasAbsences, hasVacations, hasMovements, hasExpenses);
        }

        /// <summary>
        /// True only when expenses is the sole access. With "3", unmapped alerts are refused; with
        /// "31", they are sent.
        /// </summary>
        private static bool IsExpensesOnly(bool hasAbsences, bool hasVacations, bool hasMovements, bool hasExpenses)
        {
            return hasExpenses && !hasAbsences && !hasVacations && !hasMovements;
        }
    }
}
