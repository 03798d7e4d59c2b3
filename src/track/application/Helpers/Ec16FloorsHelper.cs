namespace track.application.Helpers
{
    /// <summary>floorsInEc16 holds an EC16 lift panel's floors as bits (floor 1 = 1, floor 2 = 2, floor 3 = 4, ...).</summary>
    public static class Ec16FloorsHelper
    {
        /// <summary>A clause (starting with AND) keeping the rows whose column includes every floor of floors.</summary>
        public static string GetEc16FloorsSqlFilter(string column, int floors)
        {
            return $"AND ({column} & {floors}) = {floors}";
        }
    }
}
