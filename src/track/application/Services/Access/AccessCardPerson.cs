/*
 * Plain data holder for a card holder's number, id, kind text and an open count that starts at 1.
 */
using System;

namespace track.application.Services.Access;

public sealed class AccessCardPerson
{
    public int Number { get; set; }
    public Guid Id { get; set; }
    public string Kind { get; set; } = string.Empty;
    public int NumberOfOpens { get; set; } = 1;
}
