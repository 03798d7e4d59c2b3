using System;
using System.Collections.Generic;
using System.Linq;

namespace track.application.Helpers
{
    public static class DomainLogicHelper
    {
        /// <summary>The ids as quoted SQL literals for an IN list, e.g. 'a…','b…'; empty for no ids.</summary>
        public static string ListGuidToStringSql(List<Guid> ids)
        {
            return string.Join(",", (ids ?? new List<Guid>()).Select(id => "'" + id + "'"));
        }
    }
}
