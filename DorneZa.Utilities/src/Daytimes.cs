namespace DorneZa.Utilities
{
    public enum Daytimes
    {
        Dawn,
        Day,
        Dusk,
        Night
    }
}
