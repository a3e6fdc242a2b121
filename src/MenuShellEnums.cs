/// <summary>
/// Taken has Available = 0 as its default, then Home and Away. Tier is internal.
/// </summary>
public enum Taken
{
    Available = 0, Home, Away
}

enum Tier
{
    One, Two, Three
}
