/*
 * Logging contract for info, warning and error messages, plus a client id context.
 */
using System;

namespace track.application.Interfaces;

public interface IAppLogger<T>
{
    void LogInfo(string message);

    /// <summary>
    /// ex is optional and defaults to null.
    /// </summary>
    void LogError(string message, Exception? ex = null);

    void LogWarning(string message);
    
    void SetClienteContext(string clienteId);

}
