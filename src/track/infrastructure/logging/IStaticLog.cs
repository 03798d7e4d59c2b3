using System;

namespace track.infrastructure.logging;

/// <summary>
/// Shim de logging estático para fora de injeção de dependência / <c>ILogger&lt;T&gt;</c> (background services e providers).
/// </summary>
public interface IStaticLog
{
    void Debug(string message);

    void Info(string message);

    void Warn(string message);

    void Error(string message, Exception? ex = null);
}

/// <summary>
/// Wraps any Serilog logger, so the same shim serves the global pipeline and each channel logger.
/// </summary>
internal class SerilogStaticLog : IStaticLog
{
    private readonly Serilog.ILogger _logger;

    public SerilogStaticLog(Serilog.ILogger logger)
    {
        _logger = logger ?? throw new ArgumentNullException(nameof(logger));
    }

    public void Debug(string message) => _logger.Debug(message);

    public void Info(string message) => _logger.Information(message);

    public void Warn(string message) => _logger.Warning(message);

    /// <summary>
    /// Serilog takes the exception first; a null ex logs only the message.
    /// </summary>
    public void Error(string message, Exception? ex = null) =>
        _logger.Error(ex, message);
}
