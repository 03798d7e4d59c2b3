using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("MonthSchedules")]
    public class MonthScheduleDto
    {
        /// <summary>
        /// Thirty-one non-nullable Guid columns, Day1 to Day31. Every column always holds a value,
        /// even for days that a shorter month lacks.
        /// </summary>
        [Key]
        public Guid IdMonthSchedules { get; set; }

        /// <summary>
        /// These are separate named columns, not an array, so a loop over days must map day n to
        /// property Dayn.
        /// </summary>
        public Guid Day1 { get; set; }

        public Guid Day2 { get; set; }

        public Guid Day3 { get; set; }

        public Guid Day4 { get; set; }

        public Guid Day5 { get; set; }

        public Guid Day6 { get; set; }

        public Guid Day7 { get; set; }

        public Guid Day8 { get; set; }

        public Guid Day9 { get; set; }

        public Guid Day10 { get; set; }

        public Guid Day11 { get; set; }

        public Guid Day12 { get; set; }

        public Guid Day13 { get; set; }

        public Guid Day14 { get; set; }

        public Guid Day15 { get; set; }

        public Guid Day16 { get; set; }

        public Guid Day17 { get; set; }

        public Guid Day18 { get; set; }

        public Guid Day19 { get; set; }

        public Guid Day20 { get; set; }

        public Guid Day21 { get; set; }

        public Guid Day22 { get; set; }

        public Guid Day23 { get; set; }

        public Guid Day24 { get; set; }

        public Guid Day25 { get; set; }

        public Guid Day26 { get; set; }

        public Guid Day27 { get; set; }

        public Guid Day28 { get; set; }

        public Guid Day29 { get; set; }

        public Guid Day30 { get; set; }

        public Guid Day31 { get; set; }
    }
}
