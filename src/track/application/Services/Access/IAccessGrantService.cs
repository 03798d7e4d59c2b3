using track.application.Dtos.Helpers;
using track.domain.Entities;

namespace track.application.Services.Access
{
    /// <summary>
    /// Decides whether a person can pass through a particular device.
    /// </summary>
    public interface IAccessGrantService
    {
        /// <summary>
        /// Grants or denies an employee passing through the request's device.
        /// </summary>
        /// <param name="request">The access attempt.</param>
        bool HasEmployeeAccess(AccessGrantRequest request);

        /// <summary>
        /// Grants or denies a visitor passing through the request's device.
        /// </summary>
        /// <param name="request">The access attempt.</param>
        int HasVisitorAccess(AccessGrantRequest request);

        /// <summary>
        /// Returns the current parameter settings.
        /// </summary>
        ParameterSettings CurrentSettings();

        /// <summary>
        /// Resolves a card number to the matching entity.
        /// </summary>
        /// <param name="cardNumber">The raw card number.</param>
        AccessCardPerson FindCard(string cardNumber);

        /// <summary>
        /// The direction of the visitor's last movement.
        /// </summary>
        /// <param name="personId">The visitor identifier.</param>
        string LastVisitorDirectionId(string personId);
    }
}
