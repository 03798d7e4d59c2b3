using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    /// <summary>
    /// Maps to the plural Employees table, whose key IdEmployees is carried by many other rows.
    /// </summary>
    [Table("Employees")]
    public class EmployeeDto
    {
        [Key]
        public Guid IdEmployees { get; set; }

        /// <summary>
        /// Number is an int while RhEmployeeNumber is text, and the two are separate fields.
        /// </summary>
        public int Number { get; set; }

        public string Name { get; set; }

        public Guid IdDepartment { get; set; }

        /// <summary>
        /// City and Nationality hold Guids, not names, and unset values are Guid.Empty.
        /// </summary>
        public Guid City { get; set; }

        public bool Enable { get; set; }

        public int TypeOfApproval { get; set; }

        public string RhEmployeeNumber { get; set; }

        public int Gender { get; set; }

        /// <summary>
        /// This field is nullable, unlike IdDepartment, so an employee may have no profile or cost
        /// center.
        /// </summary>
        public Guid? IdProfile { get; set; }

        public Guid? IdCostCenter { get; set; }

        public Guid Nationality { get; set; }

        public string DeviceName { get; set; }

        public string DeviceNumber { get; set; }

        public string Photo { get; set; }

        public int YearVacationDays { get; set; }

        public bool HasAccess { get; set; }

        public bool OldEmployee { get; set; }

        public bool IsPensioner { get; set; }

        public int HoursPackage { get; set; }

        public bool IgnoreHolidays { get; set; }

        public bool IgnoreExtraHours { get; set; }

        /// <summary>
        /// These dates are nullable, so each may be left empty.
        /// </summary>
        public DateTime? DateBirthDecrypt { get; set; }

        public DateTime? JoinDateDecrypt { get; set; }

        public DateTime? ExitDateDecrypt { get; set; }

        public string SocialSecurityDecrypt { get; set; }

        public string FiscalNumberDecrypt { get; set; }

        public string IdentityTicketDecrypt { get; set; }

        public string AddressDecrypt { get; set; }

        public string PostalCodeDecrypt { get; set; }

        public string PersonalEmailDecrypt { get; set; }

        public string PersonalHousePhoneDecrypt { get; set; }

        public string PersonalMobilePhoneDecrypt { get; set; }

        public string CompanyPhoneDecrypt { get; set; }

        public string NotesDecrypt { get; set; }

        /// <summary>
        /// CreatedAt, UpdatedAt and DeletedAt are all nullable, and null means the time is not
        /// recorded.
        /// </summary>
        public DateTime? CreatedAt { get; set; }

        public DateTime? UpdatedAt { get; set; }

        public DateTime? DeletedAt { get; set; }
    }
}
