using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Serilog;
using Serilog.Context;
using Serilog.Core;
using Serilog.Configuration;
using Serilog.Events;

namespace track.infrastructure.logging;

/// <summary>
/// Acesso consistente à instância <see cref="Serilog.Log"/> configurada em <c>EnsureConfigured()</c> deste processo.
/// Arquivo geral em <c>Logs/</c> e, opcionalmente, um arquivo por ClienteId.
/// </summary>
public static class AppLog
{
    private static readonly object _initLock = new object();
    private static readonly List<IDisposable> _channelLoggers = new List<IDisposable>();

    /// <summary>
    /// Overwritten during configuration; channel loggers created later read these values.
    /// </summary>
    private static string _baseDir = ".";
    private static string _outputTemplate =
        "{Timestamp:yyyy-MM-dd HH:mm:ss.fff} [{Level:u3}] {Message:lj}{NewLine}{Exception}";

    /// <summary>Nível aplicado ao pipeline; persiste após <see cref="Reconfigure"/>.</summary>
    private static LogEventLevel _effectiveMinimumLevel = LogEventLevel.Information;

    /// <summary>Nível pendente enquanto o logger ainda não foi criado; alterações após a configuração são ignoradas.</summary>
    private static LogEventLevel _minimumLevel = LogEventLevel.Information;
    private static bool _configured;
    private static IStaticLog? _log;
    private static IStaticLog? _serviceLog;
    private static IStaticLog? _pushLog;

    /// <summary>Tamanho máximo por arquivo (padrão: 100 MB).</summary>
    private static long _fileSizeLimitBytes = 100L * 1024L * 1024L;

    /// <summary>Quantidade máxima de arquivos retidos (arquivo atual + arquivados).</summary>
    private static int _retainedFileCountLimit = 10;

    /// <summary>Nome do arquivo principal (ex.: log.txt). Alterável antes da inicialização.</summary>
    private static string _generalLogFileName = "log.txt";

    /// <summary>Fornece o ClienteId atual para enriquecer logs e roteamento por arquivo.</summary>
    private static Func<string?>? _clienteIdProvider;

    /// <summary>
    /// Habilita/desabilita a multiplicação por cliente. Padrão: <c>false</c>.
    /// </summary>
    private static bool _perClientFileLogging;

    // Evita reentrância quando o provedor de ClienteId gera logs durante a própria resolução.
    [ThreadStatic]
    private static bool _resolvingClienteId;

    /// <summary>Logger global sobre o pipeline configurado.</summary>
    public static IStaticLog Log
    {
        get
        {
            EnsureConfigured();
            // Reconfigure may clear the slot after the check above; reading again configures anew.
            return _log ?? Log;
        }
    }

    /// <summary>Mesmo destino físico que <see cref="Log"/>; evita ambiguidade com <see cref="Serilog.Log"/> estático em código de serviço.</summary>
    public static IStaticLog ServiceLog
    {
        get
        {
            EnsureConfigured();
            // Reconfigure may clear the slot after the check above; reading again configures anew.
            return _serviceLog ?? ServiceLog;
        }
    }

    /// <summary>Canal dedicado. Arquivo separado: <c>Logs/push.log</c> + arquivados.</summary>
    public static IStaticLog Push => GetChannelLog(ref _pushLog, "push.log");

    private static IStaticLog? _hikvisionLog;
    private static IStaticLog? _safireLog;
    private static IStaticLog? _timytecoLog;
    private static IStaticLog? _supremaLog;
    private static IStaticLog? _dahuaLog;

    /// <summary>Canal Hikvision. Arquivo separado: <c>Logs/hikvision.log</c> + arquivados.</summary>
    public static IStaticLog Hikvision => GetChannelLog(ref _hikvisionLog, "hikvision.log");

    /// <summary>Canal SAFIRE. Arquivo separado: <c>Logs/safire.log</c> + arquivados.</summary>
    public static IStaticLog Safire => GetChannelLog(ref _safireLog, "safire.log");

    /// <summary>Canal TimyTeco. Arquivo separado: <c>Logs/timyteco.log</c> + arquivados.</summary>
    public static IStaticLog Timyteco => GetChannelLog(ref _timytecoLog, "timyteco.log");

    /// <summary>Canal SUPREMA. Arquivo separado: <c>Logs/suprema.log</c> + arquivados.</summary>
    public static IStaticLog Suprema => GetChannelLog(ref _supremaLog, "suprema.log");

    /// <summary>Canal Dahua. Arquivo separado: <c>Logs/dahua.log</c> + arquivados.</summary>
    public static IStaticLog Dahua => GetChannelLog(ref _dahuaLog, "dahua.log");

    internal static bool IsLoggerConfigured => _configured;

    /// <summary>Garante a criação do logger global, útil para serviços que não passam por cada construtor de classe.</summary>
    public static void EnsureGlobalLoggerConfigured()
    {
        EnsureConfigured();
    }

    /// <summary>Encerra o logger global e libera os loggers dedicados de canal.</summary>
    public static void CloseAndFlush()
    {
        if (_configured)
        {
            // Only the global Serilog logger is closed here; channel loggers are not part of it
            // and are disposed separately.
            Serilog.Log.CloseAndFlush();
        }
        DisposeChannelLoggers();
    }

    /// <summary>
    /// Tear down e recria logger + backends (ex.: pós-seed de configuração antes de serviços Windows / reinit).
    /// </summary>
    public static void Reconfigure()
    {
        lock (_initLock)
        {
            try
            {
                if (_configured)
                {
                    Serilog.Log.CloseAndFlush();
                }
            }
            catch
            {
                // Descarte parcial do pipeline anterior não deve bloquear recriação completa dos canais de log.
            }

            // Clearing the slots makes the next access to each channel build a new logger; the old
            // ones are disposed right after.
            _configured = false;
            _log = null;
            _serviceLog = null;
            _pushLog = null;
            _hikvisionLog = null;
            _safireLog = null;
            _timytecoLog = null;
            _supremaLog = null;
            _dahuaLog = null;
            DisposeChannelLoggers();
        }

        EnsureConfigured();
    }

    /// <summary>
    /// Nível mínimo do pipeline global. Chamar antes da criação do logger; depois disso, a chamada é ignorada.
    /// </summary>
    public static void SetMinimumLevel(LogEventLevel level)
    {
        if (!_configured)
        {
            _minimumLevel = level;
        }
    }
    /// <summary>
    /// Ajusta o tamanho máximo por arquivo antes da 1ª gravação (<c>EnsureConfigured</c>).
    /// </summary>
    public static void SetFileSizeLimitBytes(long bytes)
    {
        if (!_configured)
        {
            _fileSizeLimitBytes = bytes;
        }
    }

    /// <summary>
    /// Ajusta a quantidade máxima de arquivos antes da 1ª gravação (<c>EnsureConfigured</c>).
    /// </summary>
    public static void SetRetainedFileCountLimit(int count)
    {
        // Non-positive counts are ignored and the previous limit stays.
        if (!_configured && count > 0)
        {
            _retainedFileCountLimit = count;
        }
    }
    /// <summary>
    /// Habilita/desabilita a multiplicação por cliente de modo preventivo e conservador.
    /// A configuração é ignorada caso o logger já tenha sido inicializado.
    /// </summary>
    public static void SetPerClientFileLogging(bool enabled)
    {
        if (!_configured)
        {
            _perClientFileLogging = enabled;
        }
    }

    /// <summary>
    /// Ajusta o nome do arquivo principal antes da primeira gravação.
    /// Exemplo: <c>log-rotm3.txt</c>.
    /// </summary>
    public static void SetGeneralLogFileName(string fileName)
    {
        // Null or blank names are ignored; otherwise the name is stored trimmed.
        if (_configured || string.IsNullOrWhiteSpace(fileName))
        {
            return;
        }

        // Mantém nomes previsíveis de arquivo ao sanitizar a entrada.
        _generalLogFileName = fileName.Trim();
    }
    /// <summary>
    /// Define um resolvedor opcional de ClienteId para logs gerados fora de contexto HTTP.
    /// </summary>
    public static void SetClienteIdProvider(Func<string?> provider)
    {
        // Unlike the other setters this applies at any time, because the provider is invoked for
        // each entry.
        _clienteIdProvider = provider;
    }

    /// <summary>
    /// Empilha <c>ClienteId</c> no contexto de log do Serilog (null/vazio limpa o valor herdado).
    /// Descarte o retorno para remover a propriedade do contexto.
    /// </summary>
    public static IDisposable PushClienteContext(string? clienteId)
    {
        EnsureConfigured();
        // An empty id is pushed as null rather than omitted, so for this scope it hides an outer
        // pushed id and the provider's value.
        var valor = string.IsNullOrEmpty(clienteId) ? null : clienteId;
        return LogContext.PushProperty("ClienteId", valor, destructureObjects: false);
    }

    internal static string? GetCurrentClienteId()
    {
        // Guards against recursion when the provider itself logs: the nested entry's enrichment
        // sees the flag and gets no ClienteId. The flag is per thread, so other threads still
        // resolve normally.
        if (_resolvingClienteId)
        {
            return null;
        }

        try
        {
            _resolvingClienteId = true;
            return _clienteIdProvider?.Invoke();
        }
        catch
        {
            // Enriquecimento opcional não pode impedir a gravação da entrada de log principal.
            return null;
        }
        finally
        {
            _resolvingClienteId = false;
        }
    }

    private static void EnsureConfigured()
    {
        if (_configured)
        {
            return;
        }

        lock (_initLock)
        {
            if (_configured)
            {
                return;
            }

            var baseDir = AppContext.BaseDirectory ?? Directory.GetCurrentDirectory() ?? ".";
            const string template =
                "{Timestamp:yyyy-MM-dd HH:mm:ss.fff} [{Level:u3}] {Message:lj}{NewLine}{Exception}";

            _baseDir = baseDir;
            _outputTemplate = template;

            // The pending level is read once here and kept in _effectiveMinimumLevel so channel
            // loggers created later use the same level. Setter calls made while configured are
            // dropped, so Reconfigure does not pick them up.
            var effectiveLevel = _minimumLevel;

            try
            {
                Serilog.Log.Logger = new LoggerConfiguration()
                    .MinimumLevel.Is(effectiveLevel)
                    .Enrich.FromLogContext()
                    .Enrich.With(new ClienteIdEnricher())
                    .WriteTo.Sink(new ClienteIdRoutingFileSink(
                        baseDir,
                        template,
                        _generalLogFileName,
                        _fileSizeLimitBytes,
                        _retainedFileCountLimit,
                        _perClientFileLogging))
                    .CreateLogger();
            }
            catch (Exception ex)
            {
                // If the routing sink throws during construction, the reason is appended to
                // logging_startup_error.txt and a plain Serilog file sink takes over. That sink
                // writes no per-client files, and a non-positive size limit means no rolling.
                var startupLogDir = Path.Combine(baseDir, "Logs");
                try
                {
                    Directory.CreateDirectory(startupLogDir);
                    File.AppendAllText(
                        Path.Combine(startupLogDir, "logging_startup_error.txt"),
                        $"[{DateTime.Now:yyyy-MM-dd HH:mm:ss}] Failed to configure per-client logging sink. " +
                        $"Falling back to single log file. Exception: {ex.GetType().FullName}: {ex.Message}{Environment.NewLine}" +
                        $"  Check sink configuration and write permissions.{Environment.NewLine}",
                        new UTF8Encoding(encoderShouldEmitUTF8Identifier: true));
                }
                catch
                {
                    // Log de fallback deve nunca impedir a inicialização da API.
                }

                var fallback = Path.Combine(baseDir, "Logs", _generalLogFileName);
                Serilog.Log.Logger = new LoggerConfiguration()
                    .MinimumLevel.Is(effectiveLevel)
                    .Enrich.FromLogContext()
                    .Enrich.With(new ClienteIdEnricher())
                    .WriteTo.File(
                        fallback,
                        restrictedToMinimumLevel: LogEventLevel.Verbose,
                        outputTemplate: template,
                        fileSizeLimitBytes: _fileSizeLimitBytes <= 0 ? (long?)null : _fileSizeLimitBytes,
                        rollOnFileSizeLimit: _fileSizeLimitBytes > 0,
                        shared: false,
                        flushToDiskInterval: TimeSpan.FromSeconds(1),
                        buffered: false,
                        rollingInterval: RollingInterval.Infinite,
                        retainedFileCountLimit: _retainedFileCountLimit,
                        encoding: new UTF8Encoding(encoderShouldEmitUTF8Identifier: true))
                    .CreateLogger();
            }

            _effectiveMinimumLevel = effectiveLevel;

            _log = new SerilogStaticLog(Serilog.Log.Logger);
            // SourceContext is not in the output template, so ServiceLog lines look the same as
            // Log lines in the file.
            _serviceLog = new SerilogStaticLog(Serilog.Log.ForContext("SourceContext", "ServiceLog"));
            // Set last so the unlocked fast path only returns once _log and _serviceLog are
            // assigned.
            _configured = true;
        }
    }

    private static IStaticLog GetChannelLog(ref IStaticLog? slot, string fileName)
    {
        // Configuration runs first so _baseDir, _outputTemplate and _effectiveMinimumLevel hold
        // current values. Sharing the lock with Reconfigure keeps a channel from being built while
        // the slots are being cleared.
        EnsureConfigured();
        if (slot != null)
        {
            return slot;
        }

        lock (_initLock)
        {
            if (slot != null)
            {
                return slot;
            }

            slot = CreateChannelLog(_baseDir, fileName, _outputTemplate, _effectiveMinimumLevel);
            return slot;
        }
    }

    private static IStaticLog CreateChannelLog(
        string baseDir, string fileName, string outputTemplate, LogEventLevel minimumLevel)
    {
        // O arquivo mais recente entre o nome-base e os arquivados é promovido ao nome-base antes de abrir o canal.
        var canonicalPath = Path.Combine(baseDir, "Logs", fileName);
        PromoteNewestFileToBaseName(canonicalPath);

        // Channel loggers get no ClienteId or LogContext enrichment and write only to their own
        // file, never to the general log.
        var log = new LoggerConfiguration()
            .MinimumLevel.Is(minimumLevel)
            .WriteTo.Sink(new SizeRollingFileSink(
                canonicalPath, _fileSizeLimitBytes, _retainedFileCountLimit, outputTemplate))
            .CreateLogger();
        if (log is IDisposable disposable)
        {
            _channelLoggers.Add(disposable);
        }

        return new SerilogStaticLog(log);
    }

    /// <summary>
    /// Picks the newest of the base file and its numbered archives by last-write time and swaps it
    /// into the base name, so the channel keeps appending to the most recently written file.
    /// Example: if push_001.log was written after push.log, the two trade names.
    /// </summary>
    private static void PromoteNewestFileToBaseName(string path)
    {
        try
        {
            var dir = Path.GetDirectoryName(path);
            if (string.IsNullOrEmpty(dir) || !Directory.Exists(dir))
            {
                return;
            }

            var baseName = Path.GetFileNameWithoutExtension(path);
            var ext = Path.GetExtension(path);
            string? newestPath = null;
            var newestWrite = DateTime.MinValue;

            if (File.Exists(path))
            {
                newestPath = path;
                newestWrite = File.GetLastWriteTimeUtc(path);
            }

            // The pattern also matches names like push_old.log, so only stems whose suffix parses
            // as an integer count as archives.
            foreach (var candidate in Directory.GetFiles(dir, baseName + "_*" + ext))
            {
                var stem = Path.GetFileNameWithoutExtension(candidate);
                var prefix = baseName + "_";
                if (!stem.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                if (!int.TryParse(stem.Substring(prefix.Length), out _))
                {
                    continue;
                }

                var write = File.GetLastWriteTimeUtc(candidate);
                if (write > newestWrite)
                {
                    newestWrite = write;
                    newestPath = candidate;
                }
            }

            if (newestPath == null || string.Equals(newestPath, path, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            // The old base waits under a .rotating name while the newer archive takes its place. A
            // leftover .rotating file from an interrupted swap is removed first so the move does
            // not hit an existing target.
            var temp = path + ".rotating";
            if (File.Exists(temp))
            {
                File.Delete(temp);
            }

            if (File.Exists(path))
            {
                File.Move(path, temp);
            }

            File.Move(newestPath, path);

            if (File.Exists(temp))
            {
                File.Move(temp, newestPath);
            }
        }
        catch
        {
            // Promoção de base é otimização; falha de I/O não impede o logger de subir.
        }
    }

    private static void DisposeChannelLoggers()
    {
        foreach (var logger in _channelLoggers)
        {
            try
            {
                logger.Dispose();
            }
            catch
            {
                // Entradas pendentes podem existir se o processo começar a desligar antes da operação de descarte.
            }
        }

        _channelLoggers.Clear();
    }
}

internal sealed class ClienteIdEnricher : ILogEventEnricher
{
    public void Enrich(LogEvent logEvent, ILogEventPropertyFactory propertyFactory)
    {
        var clienteId = AppLog.GetCurrentClienteId();
        if (clienteId == null)
        {
            return;
        }

        var property = propertyFactory.CreateProperty("ClienteId", clienteId);
        // Enrich.FromLogContext runs before this enricher, so a ClienteId pushed with
        // PushClienteContext wins over the provider's value, including a pushed null.
        logEvent.AddPropertyIfAbsent(property);
    }
}

internal sealed class ClienteIdRoutingFileSink : ILogEventSink, IDisposable
{
    private readonly string _baseDir;
    private readonly string _outputTemplate;
    private readonly string _fileName;
    private readonly long _fileSizeLimitBytes;
    private readonly int _retainedFileCountLimit;
    private readonly bool _perClientFileLogging;
    private readonly object _sync = new object();
    private readonly Dictionary<string, SizeRollingFileSink> _perClientSinks = new Dictionary<string, SizeRollingFileSink>(StringComparer.OrdinalIgnoreCase);

    public ClienteIdRoutingFileSink(
        string baseDir,
        string outputTemplate,
        string fileName,
        long fileSizeLimitBytes,
        int retainedFileCountLimit,
        bool perClientFileLogging)
    {
        _baseDir = string.IsNullOrWhiteSpace(baseDir) ? "." : baseDir;
        _outputTemplate = outputTemplate;
        var normalized = string.IsNullOrWhiteSpace(fileName) ? "log.txt" : fileName.Trim();
        // A name containing '{' is replaced by log.txt, as are null or blank names.
        _fileName = normalized.IndexOf('{') >= 0 ? "log.txt" : normalized;
        _fileSizeLimitBytes = fileSizeLimitBytes;
        _retainedFileCountLimit = retainedFileCountLimit;
        _perClientFileLogging = perClientFileLogging;
    }

    public void Emit(LogEvent logEvent)
    {
        if (logEvent is null)
        {
            return;
        }

        var clienteId = GetClienteId(logEvent);

        // With per-client files off, ClienteId plays no part in routing and every entry goes to
        // the general file.
        if (!_perClientFileLogging)
        {
            GetOrCreateSink(string.Empty)?.Emit(logEvent);
            return;
        }

        if (string.IsNullOrWhiteSpace(clienteId))
        {
            GetOrCreateSink(string.Empty)?.Emit(logEvent);
            return;
        }

        // Mantém o arquivo geral como fonte principal e adiciona arquivo por cliente de forma opcional/controlada.
        GetOrCreateSink(string.Empty)?.Emit(logEvent);
        GetOrCreateSink(clienteId!.Trim())?.Emit(logEvent);
    }

    private SizeRollingFileSink? GetOrCreateSink(string clienteId)
    {
        // Keys are trimmed and the dictionary ignores case, so " ABC" and "abc" share one sink and
        // one file. The empty key is the general file.
        var normalizedClienteId = string.IsNullOrWhiteSpace(clienteId) ? string.Empty : clienteId.Trim();
        lock (_sync)
        {
            if (_perClientSinks.TryGetValue(normalizedClienteId, out var existing))
            {
                return existing;
            }

            string path;
            if (string.IsNullOrEmpty(normalizedClienteId))
            {
                path = Path.Combine(_baseDir, "Logs", _fileName);
            }
            else
            {
                // Client files go to Logs/<name>/<name>.txt, with characters invalid in file names
                // replaced by '_'. Example: id "a/b" gives Logs/a_b/a_b.txt.
                var valorSeguro = BuildClientFileName(normalizedClienteId);
                path = Path.Combine(_baseDir, "Logs", BuildClientDirectoryName(normalizedClienteId), valorSeguro);
            }

            var directory = Path.GetDirectoryName(path);
            if (!string.IsNullOrWhiteSpace(directory))
            {
                Directory.CreateDirectory(directory);
            }

            var sink = new SizeRollingFileSink(
                path,
                fileSizeLimitBytes: _fileSizeLimitBytes,
                retainedFileCountLimit: _retainedFileCountLimit,
                outputTemplate: _outputTemplate);
            _perClientSinks[normalizedClienteId] = sink;
            return sink;
        }
    }

    private static string? GetClienteId(LogEvent logEvent)
    {
        // A ScalarValue holding null, as pushed for an empty id, counts as no client and sends the
        // entry to the general file only.
        if (logEvent.Properties.TryGetValue("ClienteId", out var propertyValue)
            && propertyValue is ScalarValue scalarValue
            && scalarValue.Value != null)
        {
            return scalarValue.Value.ToString();
        }

        return null;
    }

    private static string BuildClientFileName(string clienteId)
    {
        if (string.IsNullOrWhiteSpace(clienteId))
        {
            return "client.txt";
        }

        var invalidChars = Path.GetInvalidFileNameChars();
        var safe = new string(clienteId.Trim().Select(ch =>
            invalidChars.Contains(ch) ? '_' : ch).ToArray());

        if (string.IsNullOrWhiteSpace(safe))
        {
            safe = "client";
        }

        return safe + ".txt";
    }

    private static string BuildClientDirectoryName(string clienteId)
    {
        var fileName = BuildClientFileName(clienteId);
        var name = fileName.Substring(0, fileName.Length - ".txt".Length);
        // A name made only of dots would make the directory resolve to "." or "..", so "client" is
        // used instead. Example: id ".." gives file "...txt" in directory "client".
        return name.Trim('.').Trim().Length == 0 ? "client" : name;
    }

    public void Dispose()
    {
        lock (_sync)
        {
            foreach (var sink in _perClientSinks.Values)
            {
                sink.Dispose();
            }
            _perClientSinks.Clear();
        }
    }
}

/// <summary>
/// Sink de arquivo com nome fixo e rotação diária.
/// Quando um novo ciclo começa, o arquivo atual é renomeado com sufixo yyyyMMdd e um novo arquivo com o nome original é criado.
/// Ex.: log-rotm3.txt (hoje) → log-rotm3.txt20260527
/// </summary>
internal sealed class FixedNameRollingFileSink : ILogEventSink, IDisposable
{
    private const string DefaultOutputTemplate =
        "{Timestamp:yyyy-MM-dd HH:mm:ss.fff} [{Level:u3}] {Message:lj}{NewLine}{Exception}";

    private readonly string _path;
    private readonly Serilog.Formatting.ITextFormatter _formatter;
    private readonly TimeSpan _flushInterval;
    private System.IO.StreamWriter? _writer;
    private DateTime _fileDate;
    private DateTime _lastFlush;
    private readonly object _lock = new object();

    public FixedNameRollingFileSink(
        string path, string? outputTemplate = null, TimeSpan? flushInterval = null)
    {
        _path = path ?? throw new ArgumentNullException(nameof(path));
        _formatter = new Serilog.Formatting.Display.MessageTemplateTextFormatter(
            outputTemplate ?? DefaultOutputTemplate, null);
        _flushInterval = flushInterval ?? TimeSpan.FromSeconds(1);
        _fileDate = DateTime.Today;
        _lastFlush = DateTime.UtcNow;

        EnsureDirectory();
        _writer = OpenWriter();
    }

    public void Emit(LogEvent logEvent)
    {
        if (logEvent is null) return;

        lock (_lock)
        {
            if (_writer is null) return;

            // Rolls only when the local date moves forward; if the clock is set back, writing
            // continues in the current file.
            var today = DateTime.Today;
            if (today > _fileDate)
            {
                RollToNewDay();
            }

            _formatter.Format(logEvent, _writer);
            // Each entry is flushed as soon as it is written.
            _writer.Flush();

            if (_flushInterval > TimeSpan.Zero
                && DateTime.UtcNow - _lastFlush >= _flushInterval)
            {
                _writer.Flush();
                _lastFlush = DateTime.UtcNow;
            }
        }
    }

    /// <summary>
    /// Renomeia o arquivo atual com sufixo da data do dia anterior e cria um novo arquivo com o nome original.
    /// Ex: log-rotm3.txt → log-rotm3.txt20260527
    /// </summary>
    private void RollToNewDay()
    {
        try
        {
            _writer?.Dispose();
            _writer = null;

            if (File.Exists(_path))
            {
                var dir = Path.GetDirectoryName(_path)!;
                // The suffix is the date of the file being closed, placed after the extension, so
                // log.txt becomes log.txt followed by eight digits.
                var rotatedName = Path.GetFileName(_path) + _fileDate.ToString("yyyyMMdd");
                var rotatedPath = Path.Combine(dir, rotatedName);
                File.Move(_path, rotatedPath);
            }
        }
        catch (Exception)
        {
            // Falha na rotação diária não pode impedir que novas entradas sejam registradas.
        }

        _fileDate = DateTime.Today;
        _writer = OpenWriter();
    }

    private void EnsureDirectory()
    {
        var dir = Path.GetDirectoryName(_path);
        if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }
    }

    private StreamWriter OpenWriter()
    {
        var stream = File.Open(_path, FileMode.Append, FileAccess.Write, FileShare.Read);
        return new StreamWriter(stream, new UTF8Encoding(encoderShouldEmitUTF8Identifier: true))
        {
            AutoFlush = false
        };
    }

    public void Dispose()
    {
        lock (_lock)
        {
            _writer?.Dispose();
            _writer = null;
        }
    }
}

/// <summary>
/// Sink com nome fixo, rotação por tamanho e retenção máxima de arquivos.
/// Arquivo ativo: log.txt; arquivados: log_001.txt, log_002.txt, ...
/// Quando o arquivo atual excede o limite, todos os arquivados sobem 1 e o ativo vira _001.
/// </summary>
internal sealed class SizeRollingFileSink : ILogEventSink, IDisposable
{
    private const string DefaultOutputTemplate =
        "{Timestamp:yyyy-MM-dd HH:mm:ss.fff} [{Level:u3}] {Message:lj}{NewLine}{Exception}";

    private readonly string _path;
    private readonly long _fileSizeLimitBytes;
    private readonly int _retainedFileCountLimit;
    private readonly Serilog.Formatting.ITextFormatter _formatter;
    private readonly TimeSpan _flushInterval;
    private System.IO.StreamWriter? _writer;
    private DateTime _lastFlush;
    private readonly object _lock = new object();

    public SizeRollingFileSink(
        string path,
        long fileSizeLimitBytes,
        int retainedFileCountLimit,
        string? outputTemplate = null,
        TimeSpan? flushInterval = null)
    {
        _path = path;
        // A non-positive size limit disables rolling; a non-positive count falls back to 10
        // archives.
        _fileSizeLimitBytes = fileSizeLimitBytes > 0 ? fileSizeLimitBytes : long.MaxValue;
        _retainedFileCountLimit = retainedFileCountLimit > 0 ? retainedFileCountLimit : 10;
        _formatter = new Serilog.Formatting.Display.MessageTemplateTextFormatter(
            outputTemplate ?? DefaultOutputTemplate, null);
        _flushInterval = flushInterval ?? TimeSpan.FromSeconds(1);
        _lastFlush = DateTime.UtcNow;

        EnsureDirectory();
        _writer = OpenWriter();
    }

    public void Emit(LogEvent logEvent)
    {
        if (logEvent is null) return;

        lock (_lock)
        {
            if (_writer is null) return;

            // The size check runs before the entry is written and sees only bytes already pushed
            // to the stream, so a file can end somewhat above the limit.
            if (CurrentFileSizeExceedsLimit())
            {
                RollCurrentFile();
            }

            _formatter.Format(logEvent, _writer);

            // Descarga por intervalo (não a cada entrada) para reduzir o custo de I/O.
            if (_flushInterval > TimeSpan.Zero
                && DateTime.UtcNow - _lastFlush >= _flushInterval)
            {
                // No timer drives this, so the tail of the buffer reaches disk only when a later
                // entry arrives after the interval, or on Dispose.
                _writer.Flush();
                _lastFlush = DateTime.UtcNow;
            }
        }
    }

    private bool CurrentFileSizeExceedsLimit()
    {
        try
        {
            if (_writer?.BaseStream is FileStream stream)
            {
                return stream.Length >= _fileSizeLimitBytes;
            }
        }
        catch
        {
            // Uma falha transitória ao consultar o tamanho do arquivo não deve impedir o registro de logs ou quebrar a aplicação.
        }

        return false;
    }

    private void RollCurrentFile()
    {
        try
        {
            _writer?.Dispose();
            _writer = null;

            var dir = Path.GetDirectoryName(_path) ?? ".";
            var fileNameWithoutExt = Path.GetFileNameWithoutExtension(_path);
            var ext = Path.GetExtension(_path);

            var numberedFiles = Directory.GetFiles(dir, fileNameWithoutExt + "_*" + ext)
                .Select(f => new
                {
                    Path = f,
                    Number = ParseArchiveNumber(f, fileNameWithoutExt, ext)
                })
                .Where(f => f.Number.HasValue)
                .OrderByDescending(f => f.Number!.Value)
                .ToList();

            // Archives are shifted highest number first so each target name is already free;
            // ascending order would overwrite _002 with _001 before _002 moved. Example with limit
            // 10: _010 is deleted, _009 becomes _010, and so on down to _001 becoming _002. The
            // active file then becomes _001, so up to ten archives sit beside the active file.
            foreach (var entry in numberedFiles)
            {
                int newNumber = entry.Number!.Value + 1;
                if (newNumber > _retainedFileCountLimit)
                {
                    TryDelete(entry.Path);
                    continue;
                }

                var newPath = BuildArchivePath(dir, fileNameWithoutExt, ext, newNumber);
                TryMove(entry.Path, newPath);
            }

            if (File.Exists(_path))
            {
                var archivePath = BuildArchivePath(dir, fileNameWithoutExt, ext, 1);
                TryMove(_path, archivePath);
            }
        }
        catch
        {
            // Rotação é best-effort, falhas de I/O aqui (ex.: NTFS em pressão) não podem matar o sink nem a aplicação.
        }
        finally
        {
            // Append mode reopens whatever is at the base path. After a successful move that is a
            // new empty file. If the move failed it is the same oversized file, and the next entry
            // tries to roll again.
            _writer = OpenWriter();
        }
    }

    private static int? ParseArchiveNumber(string filePath, string baseName, string ext)
    {
        var fileNameNoExt = Path.GetFileNameWithoutExtension(filePath);
        var prefix = baseName + "_";
        if (!fileNameNoExt.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)) return null;

        var numPart = fileNameNoExt.Substring(prefix.Length);
        return int.TryParse(numPart, out var n) ? (int?)n : null;
    }

    private static string BuildArchivePath(string dir, string baseName, string ext, int number)
    {
        return Path.Combine(dir, $"{baseName}_{number:D3}{ext}");
    }

    /// <summary>
    /// File.Move on .NET Standard 2.0 cannot overwrite, so an existing destination is deleted
    /// first.
    /// </summary>
    private static void TryMove(string source, string destination)
    {
        try
        {
            if (File.Exists(destination))
            {
                File.Delete(destination);
            }

            File.Move(source, destination);
        }
        catch
        {
            // Qualquer falha em uma etapa da rotação não impede o restante da sequência de logs nem outras mensagens.
        }
    }

    private static void TryDelete(string path)
    {
        try
        {
            File.Delete(path);
        }
        catch
        {
            // Remoção de arquivos antigos é best-effort; falha não deve afetar registro de logs nem o thread da aplicação.
        }
    }

    private void EnsureDirectory()
    {
        var dir = Path.GetDirectoryName(_path);
        if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }
    }

    private StreamWriter OpenWriter()
    {
        // FileShare.Read lets other processes read the file while it is open but not write to it.
        // StreamWriter emits the UTF-8 BOM only at stream position zero, so appending to an
        // existing file adds none.
        var stream = File.Open(_path, FileMode.Append, FileAccess.Write, FileShare.Read);
        return new StreamWriter(stream, new UTF8Encoding(encoderShouldEmitUTF8Identifier: true))
        {
            AutoFlush = false
        };
    }

    public void Dispose()
    {
        lock (_lock)
        {
            _writer?.Flush();
            _writer?.Dispose();
            _writer = null;
        }
    }
}

/// <summary>
/// <see cref="track.application.Interfaces.IAppLogger{T}"/> compartilhando o logger global Serilog; prefira <see cref="AppLog"/> dentro de implementações estáticas.
/// </summary>
public class SerilogLogger<T> : track.application.Interfaces.IAppLogger<T>
{
    /// <summary>
    /// Every T shares the global logger; no category is attached to entries.
    /// </summary>
    public SerilogLogger()
    {
        AppLog.EnsureGlobalLoggerConfigured();
    }

    public void LogInfo(string message) => AppLog.Log.Info(message);

    public void LogError(string message, Exception? ex = null) => AppLog.Log.Error(message, ex);

    public void LogWarning(string message) => AppLog.Log.Warn(message);

    public void SetClienteContext(string clienteId) => LogContext.PushProperty("ClienteId", clienteId);
}
