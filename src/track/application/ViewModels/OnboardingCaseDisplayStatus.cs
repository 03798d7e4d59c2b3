/*
 * Four display states for an onboarding case; NotStarted is zero, the default.
 */
namespace track.application.ViewModels
{
    public enum OnboardingCaseDisplayStatus
    {
        NotStarted,
        InProgress,
        Completed,
        Delayed
    }
}
