using System.Collections.Generic;
using System.Linq;

namespace track.application.Helpers
{
    /// <summary>doorsInBio holds an InBio panel's doors as bits (door 1 = 1, door 2 = 2, door 3 = 4, door 4 = 8).</summary>
    public static class InbioDoorsHelper
    {
        /// <summary>The doorsInBio values that include every door of doors, as an IN list, e.g. 2 gives 2,3,6,7,10,11,14,15.</summary>
        public static string GetDoorsInbioToQuery(int doors)
        {
            return string.Join(",", Enumerable.Range(1, 15).Where(value => (value & doors) == doors));
        }
    }
}
