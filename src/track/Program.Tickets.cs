using System.Collections.Generic;
using System.IO;
using track.application.Services.Parking;
using track.application.ViewModels.Parking.TicketTemplate;

namespace track
{
    public static partial class Program
    {
        /// <summary>tickets list | create NAME | show NAME | save NAME FILE.json | delete NAME | images | add-image FILE | image NAME OUT</summary>
        private static int Tickets(IReadOnlyList<string> args, Settings settings, TextWriter output)
        {
            if (args.Count < 2)
                throw new UsageException();
            // A blank or absent ClientId selects the shared template folder instead of a
            // per-client one.
            string clientId = settings.Get("ClientId");
            var storage = new ParkTicketTemplateStorage(ParkTicketTemplatePathResolver.ResolveDirectory(
                settings.Path("ContentRoot"), !string.IsNullOrWhiteSpace(clientId), clientId));

            switch (args[1])
            {
                case "list":
                    Arguments(args, 2, 2);
                    foreach (var item in storage.List())
                        output.WriteLine(item.FileName);
                    return 0;
                case "images":
                    Arguments(args, 2, 2);
                    foreach (string image in storage.ListImages())
                        output.WriteLine(image);
                    return 0;
                case "create":
                    Arguments(args, 3, 3);
                    return Report(storage.Create(args[2]), "created", "not created (the name exists or is not valid)", output);
                case "show":
                    Arguments(args, 3, 3);
                    ParkTicketTemplateDocument document = storage.Load(args[2]);
                    if (document == null)
                        return Report(false, null, "no such template", output);
                    output.WriteLine(ParkTicketTemplateDocumentSerializer.ToJson(document));
                    return 0;
                case "save":
                    Arguments(args, 4, 4);
                    // The JSON file is read and parsed before saving; a missing file or read error
                    // ends the command with exit 1 via Main.
                    return Report(storage.Save(args[2], ParkTicketTemplateDocumentSerializer.Parse(File.ReadAllText(args[3]))), "saved", "not saved", output);
                case "delete":
                    Arguments(args, 3, 3);
                    return Report(storage.Delete(args[2]), "deleted", "no such template", output);
                case "add-image":
                    Arguments(args, 3, 3);
                    // The image is stored under its bare file name; the source folders are
                    // dropped.
                    return Report(storage.SaveImage(Path.GetFileName(args[2]), File.ReadAllBytes(args[2])), "added", "not added (empty file or not an image type)", output);
                case "image":
                    Arguments(args, 4, 4);
                    byte[] bytes = storage.GetImage(args[2]);
                    if (bytes == null)
                        return Report(false, null, "no such image", output);
                    // An existing file at OUT is overwritten.
                    File.WriteAllBytes(args[3], bytes);
                    return Report(true, "written to " + args[3], null, output);
                default:
                    throw new UsageException();
            }
        }

        /// <summary>Prints the outcome and gives the exit code: 0 on success, 1 on failure.</summary>
        private static int Report(bool success, string done, string failed, TextWriter output)
        {
            // The message for the outcome that did not happen may be null; only the one matching
            // success is printed.
            output.WriteLine(success ? done : failed);
            return success ? 0 : 1;
        }
    }
}
