using System.Threading;
using System.Threading.Tasks;
using track.domain.Entities;

namespace track.application.Services.Parking
{
    /// <summary>
    /// Activates a reader relay to open the parking barrier.
    /// </summary>
    public interface IParkBarrierOpener
    {
        /// <summary>
        /// Activates the relay of the device's reader.
        /// </summary>
        /// <param name="device">The device whose reader owns the relay.</param>
        /// <param name="relay">The relay number.</param>
        /// <param name="openSeconds">The open time in seconds.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        Task<ParkBarrierOpenResult> OpenAsync(DeviceDto device, int relay, int openSeconds, CancellationToken cancellationToken);
    }
}
