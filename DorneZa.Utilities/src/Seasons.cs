namespace DorneZa.Utilities
{
    public enum Seasons
    {
        Spring,
        Summer,
        Fall,
        Winter
    }
}
