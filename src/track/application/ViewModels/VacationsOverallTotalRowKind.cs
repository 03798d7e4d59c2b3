/*
 * Two total-row kinds; Approved is zero, so it is the default.
 */
namespace track.application.ViewModels
{
    public enum VacationsOverallTotalRowKind
    {
        Approved,
        PendingOrMarked
    }
}
