using System;
using track.domain.Entities;

namespace track.application.Dtos.Aggregates
{
    /// <summary>An absence with its reason, also read flat through the properties below.</summary>
    public class AbsenceWithReasonDto
    {
        public AbsenceDto Absence { get; set; }

        public ReasonDto Reason { get; set; }

        /// <summary>
        /// Absence must be set before reading these properties, since they dereference it without a
        /// null check.
        /// </summary>
        public Guid IdAbsences => Absence.IdAbsences;

        public Guid IdEmployee => Absence.IdEmployees;

        public DateTime StartDate => Absence.StartDate;

        public DateTime EndDate => Absence.EndDate;

        public int Hours => Absence.Hours;

        public int Minutes => Absence.Minutes;

        /// <summary>
        /// A missing Reason yields null code and name rather than throwing.
        /// </summary>
        public string ReasonCode => Reason?.Code;

        public string ReasonName => Reason?.Name;
    }
}
