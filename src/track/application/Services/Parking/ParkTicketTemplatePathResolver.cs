/*
 * Builds the folder for park ticket templates and cleans file names before they are joined to that
 * folder. ResolveDirectory picks a root folder and appends a segment. The segment is "local"
 * without cloud, or "cloud_" plus a cleaned client id with cloud. The sanitizers keep only the
 * final name part and replace invalid file name characters with underscores.
 */
using System;
using System.IO;
using System.Linq;

namespace track.application.Services.Parking;

public static class ParkTicketTemplatePathResolver
{
    public const string LocalSegment = "local";
    public const string DefaultFileName = "Default.json";

    /// <summary>
    /// The root is checked in order: contentRoot/sharedFiles/TemplateTickets, then the same path
    /// one level up, and otherwise contentRoot/App_Data/TemplateTickets. The last one is used
    /// without an existence check. For example, with contentRoot "/app", cloud on, client "a/b",
    /// and an existing first folder, the result is /app/sharedFiles/TemplateTickets/cloud_a_b.
    /// </summary>
    public static string ResolveDirectory(string contentRoot, bool useCloud, string clientId)
    {
        var segment = ResolveSegment(useCloud, clientId);
        var preferred = Path.Combine(contentRoot ?? string.Empty, "sharedFiles", "TemplateTickets");
        var fallbackDirectory = Path.GetFullPath(Path.Combine(contentRoot ?? string.Empty, "..", "sharedFiles", "TemplateTickets"));
        var root = Directory.Exists(preferred)
            ? preferred
            : (Directory.Exists(fallbackDirectory)
                ? fallbackDirectory
                : Path.Combine(contentRoot ?? string.Empty, "App_Data", "TemplateTickets"));

        return Path.Combine(root, segment);
    }

    public static string ResolveSegment(bool useCloud, string clientId)
    {
        if (!useCloud)
        {
            return LocalSegment;
        }

        return "cloud_" + ToSafeSegment(clientId);
    }

    /// <summary>
    /// The value is trimmed and each invalid file name character becomes '_'. A null or blank value
    /// gives "default", so the segment is never empty.
    /// </summary>
    public static string ToSafeSegment(string value)
    {
        if (string.IsNullOrWhiteSpace(value))
        {
            return "default";
        }

        var chars = value.Trim()
            .Select(character => Path.GetInvalidFileNameChars().Contains(character) ? '_' : character)
            .ToArray();
        var sanitized = new string(chars);
        return string.IsNullOrWhiteSpace(sanitized) ? "default" : sanitized;
    }

    /// <summary>
    /// Path.GetFileName drops any directory part, so "../x" becomes "x.json". ".json" is added only
    /// when missing, in any letter case. Blank input gives an empty string, which the storage
    /// treats as invalid.
    /// </summary>
    public static string SanitizeFileName(string fileName)
    {
        var name = Path.GetFileName(fileName ?? string.Empty).Trim();
        if (string.IsNullOrWhiteSpace(name))
        {
            return string.Empty;
        }

        if (!name.EndsWith(".json", StringComparison.OrdinalIgnoreCase))
        {
            name += ".json";
        }

        foreach (var invalid in Path.GetInvalidFileNameChars())
        {
            name = name.Replace(invalid, '_');
        }

        return name;
    }

    /// <summary>
    /// The same cleaning without adding an extension. The storage checks the image extension
    /// separately.
    /// </summary>
    public static string SanitizeImageFileName(string fileName)
    {
        var name = Path.GetFileName(fileName ?? string.Empty).Trim();
        if (string.IsNullOrWhiteSpace(name))
        {
            return string.Empty;
        }

        foreach (var invalid in Path.GetInvalidFileNameChars())
        {
            name = name.Replace(invalid, '_');
        }

        return name;
    }
}
