using System.Runtime.CompilerServices;
using track.infrastructure.logging;
using Xunit;

namespace track.Tests;

/// <summary>
/// AppLog takes its settings once, before its first line: the test assembly sets per-client files
/// and a small size limit before anything logs.
/// </summary>
public static class LoggingSetup
{
    public const long FileSizeLimit = 2048;
    public const int RetainedFiles = 3;

    /// <summary>
    /// A module initializer runs as the test assembly loads, so no test can log before these
    /// settings apply.
    /// </summary>
    [ModuleInitializer]
    public static void Configure()
    {
        AppLog.SetPerClientFileLogging(true);
        AppLog.SetFileSizeLimitBytes(FileSizeLimit);
        AppLog.SetRetainedFileCountLimit(RetainedFiles);
    }
}

/// <summary>
/// Tests in the same xUnit collection never run in parallel, which matters here because each test
/// closes and rebuilds the shared AppLog.
/// </summary>
[Collection("Logging")]
public class LoggingTests
{
    private static readonly string Logs = Path.Combine(AppContext.BaseDirectory, "Logs");

    private static string ReadAll(string pattern) =>
        string.Concat(Directory.GetFiles(Logs, pattern, SearchOption.AllDirectories).Select(ReadShared));

    private static string ReadShared(string path)
    {
        // ReadWrite and Delete sharing let the read open a file that the logger still holds or is
        // rolling.
        using var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete);
        return new StreamReader(stream).ReadToEnd();
    }

    [Fact]
    public void GeneralChannelAndClientLinesGoToTheirOwnFiles()
    {
        // A fresh marker keeps lines left in the Logs folder by earlier runs from matching.
        string marker = Guid.NewGuid().ToString("N");
        AppLog.Log.Info("general " + marker);
        AppLog.Push.Info("push " + marker);
        using (AppLog.PushClienteContext("client-" + marker))
            AppLog.Log.Warn("client " + marker);
        // Flushing first puts every line on disk before the files are read. Reconfigure in the
        // finally block restores logging for the next test.
        AppLog.CloseAndFlush();
        try
        {
            string general = ReadAll("log*.txt");
            Assert.Contains("general " + marker, general);
            Assert.DoesNotContain("push " + marker, general);

            string push = ReadAll("push*.log");
            Assert.Contains("push " + marker, push);
            Assert.DoesNotContain("general " + marker, push);

            // A client context writes to Logs/<client>/<client>.txt.
            string client = ReadShared(Path.Combine(Logs, "client-" + marker, "client-" + marker + ".txt"));
            Assert.Contains("client " + marker, client);
            Assert.DoesNotContain("general " + marker, client);
        }
        finally
        {
            AppLog.Reconfigure();
        }
    }

    [Fact]
    public void SizeRollingKeepsTheRetainedCount()
    {
        // 200 lines of over 100 characters each pass the 2048-byte limit many times, which forces
        // repeated rolls.
        for (int i = 0; i < 200; i++)
            AppLog.Dahua.Info("line " + i + " " + new string('x', 100));
        AppLog.CloseAndFlush();
        try
        {
            // The retained count is the number of archives kept beside the active file.
            Assert.Equal(LoggingSetup.RetainedFiles, Directory.GetFiles(Logs, "dahua_*.log").Length);
            Assert.True(File.Exists(Path.Combine(Logs, "dahua.log")));
            // The newest line survives the rolling.
            Assert.Contains("line 199 ", ReadAll("dahua*.log"));
        }
        finally
        {
            AppLog.Reconfigure();
        }
    }
}
