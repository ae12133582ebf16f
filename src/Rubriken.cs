namespace GameExplorerLite;

/// <summary>Die festen Rubriken. Die Namen bleiben deutsch; Loc übersetzt sie nur für die Anzeige.</summary>
public static class Rubriken
{
    public static readonly string[] All = { "Ego-Shooter", "Strategie", "Rennspiele", "Ohne Rubrik" };
}
