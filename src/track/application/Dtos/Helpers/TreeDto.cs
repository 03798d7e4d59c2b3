using System;
using track.domain.Enums;

namespace track.application.Dtos.Helpers
{
    /// <summary>A node of the department or department/employee tree.</summary>
    public class TreeDto
    {
        public Guid Id { get; set; }

        /// <summary>
        /// Nullable so a node can have no father. Code walking up the tree must stop on null.
        /// </summary>
        public Guid? FatherId { get; set; }

        public string FatherName { get; set; }

        public string Name { get; set; }

        public string Number { get; set; }

        public string RhNumber { get; set; }

        public TreeChildType Type { get; set; }

        public bool HasChildren { get; set; }
    }
}
