/*
 * Stores park ticket templates as JSON files, and their images, in one folder fixed at
 * construction. Each file name passes through ParkTicketTemplatePathResolver first, so names stay
 * inside that folder, and a blank name or folder gives null or false. Listing creates the folder
 * and a Default.json when it is missing. Read and write failures are logged through AppLog and
 * reported as null or false instead of thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using track.application.Interfaces;
using track.application.ViewModels.Parking.TicketTemplate;
using track.infrastructure.logging;

namespace track.application.Services.Parking;

public sealed class ParkTicketTemplateStorage : IParkTicketTemplateStorage
{
    /// <summary>
    /// UTF-8 without a byte order mark, so saved JSON starts directly with its content.
    /// </summary>
    private static readonly Encoding Utf8NoBom = new UTF8Encoding(false);
    /// <summary>
    /// This list drives both ListImages and which names ResolveImagePath accepts; the comparisons
    /// ignore letter case.
    /// </summary>
    private static readonly string[] ImageExtensions = { ".png", ".jpg", ".jpeg", ".bmp", ".gif" };
    private readonly string _directory;

    public ParkTicketTemplateStorage(string directory)
    {
        // A null directory becomes empty. Then every path resolves to null and EnsureDirectory
        // does nothing, so every operation fails softly.
        _directory = directory ?? string.Empty;
    }

    /// <summary>
    /// Seeding first means a new client folder lists Default.json instead of nothing.
    /// </summary>
    public IReadOnlyList<ParkTicketTemplateListItem> List()
    {
        EnsureDirectory();
        EnsureSeeded();
        // This catches an empty _directory, for which no folder was created.
        if (!Directory.Exists(_directory))
        {
            return Array.Empty<ParkTicketTemplateListItem>();
        }

        // Items are sorted by the name without ".json", ignoring case.
        return Directory.GetFiles(_directory, "*.json", SearchOption.TopDirectoryOnly)
            .Select(path =>
            {
                var name = Path.GetFileName(path);
                return new ParkTicketTemplateListItem
                {
                    FileName = name,
                    DisplayName = Path.GetFileNameWithoutExtension(name),
                };
            })
            .OrderBy(item => item.DisplayName, StringComparer.OrdinalIgnoreCase)
            .ToList();
    }

    /// <summary>
    /// Returns null for a missing file and for content that fails to parse; the failure is logged.
    /// </summary>
    public ParkTicketTemplateDocument? Load(string fileName)
    {
        var path = ResolveJsonPath(fileName);
        if (path == null || !File.Exists(path))
        {
            return null;
        }

        try
        {
            var json = File.ReadAllText(path);
            return ParkTicketTemplateDocumentSerializer.Parse(json);
        }
        catch (Exception ex)
        {
            AppLog.Log.Error($"Park ticket template load failed: {fileName}", ex);
            return null;
        }
    }

    /// <summary>
    /// Overwrites an existing file. Create is the variant that refuses existing names.
    /// </summary>
    public bool Save(string fileName, ParkTicketTemplateDocument document)
    {
        var path = ResolveJsonPath(fileName);
        if (path == null || document == null)
        {
            return false;
        }

        try
        {
            EnsureDirectory();
            var json = ParkTicketTemplateDocumentSerializer.ToJson(document);
            File.WriteAllText(path, json, Utf8NoBom);
            return true;
        }
        catch (Exception ex)
        {
            AppLog.Log.Error($"Park ticket template save failed: {fileName}", ex);
            return false;
        }
    }

    public bool Delete(string fileName)
    {
        var path = ResolveJsonPath(fileName);
        if (path == null || !File.Exists(path))
        {
            return false;
        }

        try
        {
            File.Delete(path);
            return true;
        }
        catch (Exception ex)
        {
            AppLog.Log.Error($"Park ticket template delete failed: {fileName}", ex);
            return false;
        }
    }

    public bool Exists(string fileName)
    {
        var path = ResolveJsonPath(fileName);
        return path != null && File.Exists(path);
    }

    /// <summary>
    /// Returns false when the name is invalid or already taken, so an existing template is never
    /// replaced by defaults.
    /// </summary>
    public bool Create(string fileName)
    {
        var path = ResolveJsonPath(fileName);
        if (path == null)
        {
            return false;
        }

        if (File.Exists(path))
        {
            return false;
        }

        return Save(fileName, ParkTicketTemplateDocumentSerializer.CreateDefault());
    }

    public byte[]? GetImage(string fileName)
    {
        var path = ResolveImagePath(fileName);
        if (path == null || !File.Exists(path))
        {
            return null;
        }

        try
        {
            return File.ReadAllBytes(path);
        }
        catch (Exception ex)
        {
            AppLog.Log.Error($"Park ticket template image load failed: {fileName}", ex);
            return null;
        }
    }

    /// <summary>
    /// Empty or null image data is rejected before anything is written. An existing image with the
    /// same name is overwritten.
    /// </summary>
    public bool SaveImage(string fileName, byte[] bytes)
    {
        var path = ResolveImagePath(fileName);
        if (path == null || bytes == null || bytes.Length == 0)
        {
            return false;
        }

        try
        {
            EnsureDirectory();
            File.WriteAllBytes(path, bytes);
            return true;
        }
        catch (Exception ex)
        {
            AppLog.Log.Error($"Park ticket template image save failed: {fileName}", ex);
            return false;
        }
    }

    /// <summary>
    /// Unlike List, this creates the folder but does not seed Default.json.
    /// </summary>
    public IReadOnlyList<string> ListImages()
    {
        EnsureDirectory();
        if (!Directory.Exists(_directory))
        {
            return Array.Empty<string>();
        }

        // "*.*" returns every file; the extension filter below keeps only the listed image types.
        return Directory.GetFiles(_directory, "*.*", SearchOption.TopDirectoryOnly)
            .Where(path => ImageExtensions.Contains(Path.GetExtension(path), StringComparer.OrdinalIgnoreCase))
            .Select(Path.GetFileName)
            .OrderBy(name => name, StringComparer.OrdinalIgnoreCase)
            .ToList();
    }

    /// <summary>
    /// Default.json is written only when absent, so edits to it persist. A failed save here is only
    /// logged.
    /// </summary>
    public void EnsureSeeded()
    {
        EnsureDirectory();
        if (string.IsNullOrWhiteSpace(_directory))
        {
            return;
        }

        var defaultPath = Path.Combine(_directory, ParkTicketTemplatePathResolver.DefaultFileName);
        if (File.Exists(defaultPath))
        {
            return;
        }

        Save(ParkTicketTemplatePathResolver.DefaultFileName, ParkTicketTemplateDocumentSerializer.CreateDefault());
    }

    private void EnsureDirectory()
    {
        if (string.IsNullOrWhiteSpace(_directory))
        {
            return;
        }

        if (!Directory.Exists(_directory))
        {
            Directory.CreateDirectory(_directory);
        }
    }

    /// <summary>
    /// Example: "../tickets/a" becomes "&lt;directory&gt;/a.json".
    /// </summary>
    private string? ResolveJsonPath(string fileName)
    {
        var safeName = ParkTicketTemplatePathResolver.SanitizeFileName(fileName);
        if (string.IsNullOrWhiteSpace(safeName) || string.IsNullOrWhiteSpace(_directory))
        {
            return null;
        }

        return Path.Combine(_directory, safeName);
    }

    /// <summary>
    /// Names without a listed extension give null. For example, "logo.svg" is refused, while
    /// "LOGO.PNG" is accepted.
    /// </summary>
    private string? ResolveImagePath(string fileName)
    {
        var safeName = ParkTicketTemplatePathResolver.SanitizeImageFileName(fileName);
        if (string.IsNullOrWhiteSpace(safeName) || string.IsNullOrWhiteSpace(_directory))
        {
            return null;
        }

        var extension = Path.GetExtension(safeName);
        if (!ImageExtensions.Contains(extension, StringComparer.OrdinalIgnoreCase))
        {
            return null;
        }

        return Path.Combine(_directory, safeName);
    }
}
