using track.application.Services.Parking;
using track.application.ViewModels.Parking;
using track.application.ViewModels.Parking.TicketTemplate;
using Xunit;

namespace track.Tests;

public class TicketTemplateTests : IDisposable
{
    private readonly string _root = Directory.CreateTempSubdirectory("tickets").FullName;

    public void Dispose() => Directory.Delete(_root, true);

    private string Run(params string[] args)
    {
        // track.json is rewritten on each run. ContentRoot is relative, and the assertion below
        // finds it under _root.
        File.WriteAllText(Path.Combine(_root, "track.json"), "{ \"ContentRoot\": \"content\" }");
        var output = new StringWriter();
        Program.Run(args, Settings.Load(Path.Combine(_root, "track.json")), output);
        return output.ToString();
    }

    [Fact]
    public void TicketsCommandsCreateSaveShowAndDelete()
    {
        // A fresh content root lists only Default.json. After the delete the list must return to
        // exactly that.
        Assert.Equal("Default.json", Run("tickets", "list").Trim());
        Assert.Contains("created", Run("tickets", "create", "Entrada"));
        string file = Path.Combine(_root, "mine.json");
        File.WriteAllText(file, "{ \"items\": [ { \"type\": \"text\", \"text\": \"Bem-vindo\" } ] }");
        Assert.Contains("saved", Run("tickets", "save", "Entrada", file));
        Assert.Contains("Bem-vindo", Run("tickets", "show", "Entrada"));
        Assert.Contains("deleted", Run("tickets", "delete", "Entrada"));
        Assert.Equal("Default.json", Run("tickets", "list").Trim());
        Assert.True(Directory.Exists(Path.Combine(_root, "content", "App_Data", "TemplateTickets", "local")));
    }

    [Fact]
    public void StorageSanitisesNamesNeverOverwritesOnCreateAndKeepsImages()
    {
        var storage = new ParkTicketTemplateStorage(Path.Combine(_root, "t"));
        // The path part of "../evil" is dropped, so the file lands inside the storage folder and
        // not one level up.
        Assert.True(storage.Create("../evil"));
        Assert.True(storage.Exists("evil.json"));
        Assert.False(File.Exists(Path.Combine(_root, "evil.json")));

        storage.Save("evil", new ParkTicketTemplateDocument { Items = { new ParkTicketTemplateItem { Type = ParkKioskTemplateItemTypes.Text, Text = "x" } } });
        // Create never overwrites, so the saved content survives a second Create.
        Assert.False(storage.Create("evil"));
        Assert.Equal("x", storage.Load("evil")!.Items.Single().Text);

        File.WriteAllText(Path.Combine(_root, "t", "broken.json"), "{");
        // Malformed JSON loads as null and does not throw.
        Assert.Null(storage.Load("broken"));

        Assert.False(storage.SaveImage("logo.svg", new byte[] { 1 }));
        Assert.False(storage.SaveImage("logo.png", Array.Empty<byte>()));
        Assert.True(storage.SaveImage("logo.png", new byte[] { 1, 2 }));
        Assert.Equal(new[] { "logo.png" }, storage.ListImages());
        Assert.Equal(new byte[] { 1, 2 }, storage.GetImage("logo.png"));
    }
}
