using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace GameExplorerLite;

/// <summary>
/// Die gespeicherten Einstellungen (settings.json im Datenordner). The property names are the
/// JSON names as written, because Loc.LoadSaved reads "Language" from the same file.
/// </summary>
public class AppSettings
{
    public bool FullView { get; set; }
    public bool ShowFps { get; set; }
    public string Language { get; set; } = "system";   // "system" folgt der Windows-Sprache
    public string AppFont { get; set; } = "Segoe UI";
    public int TileSize { get; set; } = 170;
    public string ImageFit { get; set; } = "Auto";

    // Standardfarben wie bei "Farben zurücksetzen"
    public string BackgroundColor { get; set; } = "#0B2A4A";
    public string PanelColor { get; set; } = "#8DBEE0";
    public string TextColor { get; set; } = "";          // "" = Auto
    public string ButtonBackColor { get; set; } = "";    // "" = Standard
    public string CategoryHeadColor { get; set; } = "";  // "" = Standard
    public string TitleColor { get; set; } = "";
    public string LabelColor { get; set; } = "";
    public string InfoColor { get; set; } = "";
    public string ButtonColor { get; set; } = "";

    /// <summary>The four text roles in the order the dialog and App.ApplyTheme use; not stored twice.</summary>
    [JsonIgnore]
    public string[] RoleColors => new[] { TitleColor, LabelColor, InfoColor, ButtonColor };

    public double WindowOpacity { get; set; } = 1.0;
    public string BackgroundImage { get; set; } = App.DefaultBackgroundImage;
    public double BackgroundImageOpacity { get; set; } = 1.0;
    public double PanelOpacity { get; set; } = 0.55;

    public Dictionary<string, string> CategoryColors { get; set; } = new();
    public List<string> CategoryOrder { get; set; } = new(Rubriken.All);
    public List<string> VisibleCategories { get; set; } = new(Rubriken.All);

    static string FilePath => Path.Combine(App.DataDir, "settings.json");

    /// <summary>A missing or unreadable file gives the defaults.</summary>
    public static AppSettings Load()
    {
        try { return JsonSerializer.Deserialize<AppSettings>(File.ReadAllText(FilePath)) ?? new AppSettings(); }
        catch { return new AppSettings(); }
    }

    public void Save()
    {
        Directory.CreateDirectory(App.DataDir);
        File.WriteAllText(FilePath, JsonSerializer.Serialize(this, new JsonSerializerOptions { WriteIndented = true }));
    }
}
