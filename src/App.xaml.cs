using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace GameExplorerLite;

public partial class App : Application
{
    /// <summary>Datenordner des Programms; settings.json liegt hier.</summary>
    public static string DataDir { get; } =
        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "GameExplorerLite");

    /// <summary>Standard-Hintergrundbild, neben dem Programm.</summary>
    public static string DefaultBackgroundImage { get; } = Path.Combine(AppContext.BaseDirectory, "background.png");

    /// <summary>Die Schriftarten der Auswahl (S_038 bis S_041), gespeichert als AppFont.</summary>
    public static readonly string[] FontKeys = { "Segoe UI", "Ink Free", "Segoe Script", "Lucida Handwriting" };

    protected override void OnStartup(StartupEventArgs e)
    {
        base.OnStartup(e);
        // The language comes first, so the S_xxx texts exist before any window reads them.
        Loc.Apply(Loc.LoadSaved());
        var settings = AppSettings.Load();
        ApplyFont(settings.AppFont);
        ApplyTheme(settings.BackgroundColor, settings.PanelColor, settings.PanelOpacity, settings.TextColor, settings.RoleColors, settings.ButtonBackColor);
        new MainWindow(settings).Show();
    }

    public static void ApplyFont(string key) => Current.Resources["AppFont"] = new FontFamily(key);

    /// <summary>
    /// True for any text that WPF's ColorConverter reads; false, without an exception, for null,
    /// "" and unfinished input such as "#3B", because the hex boxes call this on every keystroke.
    /// </summary>
    public static bool TryParseColor(string? text, out Color color)
    {
        color = default;
        if (string.IsNullOrWhiteSpace(text)) return false;
        try { color = (Color)ColorConverter.ConvertFromString(text.Trim()); return true; }
        catch { return false; }
    }

    /// <summary>WCAG contrast ratio of two colours, from 1 (equal) to 21 (black on white).</summary>
    public static double ContrastRatio(Color a, Color b)
    {
        double la = Luminance(a), lb = Luminance(b);
        return (Math.Max(la, lb) + 0.05) / (Math.Min(la, lb) + 0.05);
    }

    static double Luminance(Color c)
    {
        static double Channel(byte v)
        {
            double s = v / 255.0;
            return s <= 0.03928 ? s / 12.92 : Math.Pow((s + 0.055) / 1.055, 2.4);
        }
        return 0.2126 * Channel(c.R) + 0.7152 * Channel(c.G) + 0.0722 * Channel(c.B);
    }

    /// <summary>
    /// Replaces the theme brushes in the application resources, so everything bound with
    /// DynamicResource follows at once. Alpha is dropped; a colour that does not parse gives black.
    /// roleColors: titles, labels, info texts, button text; "" takes the text colour.
    /// </summary>
    public static void ApplyTheme(string background, string panel, double panelOpacity, string text, string[] roleColors, string buttonBack)
    {
        var res = Current.Resources;
        TryParseColor(background, out var bg);
        TryParseColor(panel, out var pc);
        res["DialogBrush"] = Solid(bg);
        res["WindowBrush"] = Solid(bg);
        res["PanelBrush"] = new SolidColorBrush(Color.FromRgb(pc.R, pc.G, pc.B)) { Opacity = panelOpacity };
        // "" = Auto: Schwarz oder Weiß, je nachdem was auf dem Fensterhintergrund besser lesbar ist
        if (!TryParseColor(text, out var tc))
            tc = ContrastRatio(Colors.Black, bg) >= ContrastRatio(Colors.White, bg) ? Colors.Black : Colors.White;
        res["TextBrush"] = Solid(tc);
        res["TitleBrush"] = RoleBrush(roleColors[0], tc);
        // Beschriftungen ohne eigene Farbe: die Schriftfarbe, gedämpft
        res["MutedBrush"] = TryParseColor(roleColors[1], out var lc) ? Solid(lc) : new SolidColorBrush(Color.FromRgb(tc.R, tc.G, tc.B)) { Opacity = 0.7 };
        res["InfoBrush"] = RoleBrush(roleColors[2], tc);
        res["ButtonTextBrush"] = RoleBrush(roleColors[3], tc);
        // Button-Hintergrund: "" = Standardaussehen, der Stil wird dann entfernt
        if (TryParseColor(buttonBack, out var bb))
            res["ButtonStyle"] = new Style(typeof(Button)) { Setters = { new Setter(Control.BackgroundProperty, Solid(bb)) } };
        else res.Remove("ButtonStyle");
    }

    static SolidColorBrush RoleBrush(string hex, Color textColor) => Solid(TryParseColor(hex, out var c) ? c : textColor);

    static SolidColorBrush Solid(Color c) => new(Color.FromRgb(c.R, c.G, c.B));
}
