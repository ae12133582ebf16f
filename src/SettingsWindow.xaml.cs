/*
 * Runs a settings dialog that edits working copies of the values in the AppSettings object it is
 * given: colors, role colors, category colors, background image path and slider values. The
 * constructor loads those copies, builds the category rows and all swatch rows in code, syncs the
 * controls, and sets ready only at the end. Every color or slider change previews at once through
 * PreviewTheme, which passes the working values to App.ApplyTheme and to the owning MainWindow.
 * Ok_Click writes everything back and sets accepted; OnClosed puts the stored look back whenever
 * accepted is still false. The updatingText flag stops the hex-box handlers from reacting while
 * code itself writes into those boxes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Win32;

namespace GameExplorerLite;

public partial class SettingsWindow : Window
{
    // Farbfelder für Fensterhintergrund und Flächen.
    static readonly string[] BackgroundPresets =
    {
        "#FFFFFF", "#111111", "#2B2B2B",
        "#0D1B2A", "#10231A", "#1F1230",
        "#2A1010",
    };
    /// <summary>
    /// Each preset string becomes the Tag of its swatch, and MarkSelected compares that Tag
    /// case-insensitively with the current value, so a typed color highlights a preset only when
    /// its normalized hex equals an entry.
    /// </summary>
    static readonly string[] PanelPresets =
    {
        "#FFFFFF", "#191919", "#353535",
        "#14263A", "#16301F", "#2A1A40",
        "#3A1A1A",
    };
    // Schriftfarben ("" = Auto, folgt dem Fensterhintergrund).
    static readonly string[] TextPresets =
        { "", "#FFFFFF", "#FFE66D", "#7CC4FF", "#8CF0B4", "#FF9EC4", "#FFB067", "#000000" };
    // Auswahl einer Rubrikfarbe (A = Standard).
    static readonly string[] CategoryPalette =
        { "", "#FF6B6B", "#FFA94D", "#FFD43B", "#8CE99A", "#3FD0D4", "#74C0FC", "#9775FA", "#F783AC", "#E9ECEF", "#868E96" };
    // Button-Farbe (A = Standard).
    static readonly string[] ButtonPresets =
        { "", "#3B6EA8", "#2E7D5B", "#7A3FA0", "#B3472F", "#C9A227", "#555555", "#E8E8E8" };
    // Überschrift der einzelnen Rubriken (A = Standard).
    static readonly string[] HeadPresets =
        { "", "#FF6B6B", "#FFA94D", "#FFD43B", "#8CE99A", "#3FD0D4", "#74C0FC", "#9775FA", "#F783AC", "#FFFFFF", "#000000" };

    /// <summary>
    /// The caller's settings object is written only in Ok_Click; OnClosed reads it to restore the
    /// previous look when the dialog is cancelled.
    /// </summary>
    readonly AppSettings settings;
    string textColor;            // "" = Auto (folgt dem Fensterhintergrund)
    readonly string[] roleColors = new string[4];          // je Schriftrolle; "" = allgemeine Schriftfarbe
    /// <summary>
    /// Filled by BuildRoleRows and null before that, which is why RefreshRoleControls checks
    /// roleHex[0] first.
    /// </summary>
    readonly WrapPanel[] roleSwatches = new WrapPanel[4];
    readonly TextBox[] roleHex = new TextBox[4];
    /// <summary>
    /// Working colors: a clicked preset is stored exactly as listed, while a typed value is stored
    /// in the form #RRGGBB with uppercase hex digits.
    /// </summary>
    string bgColor, panelColor, buttonBack;
    readonly WrapPanel buttonSwatches = new();
    /// <summary>
    /// accepted is set only by Ok_Click; ready stays false during the constructor so that slider
    /// and font events raised by the initial assignments do not preview or apply anything.
    /// </summary>
    bool accepted, updatingText, ready;
    /// <summary>
    /// UpdateImageLabel treats null, empty or whitespace as "no image".
    /// </summary>
    string imagePath;
    /// <summary>
    /// A separate copy, so picking category colors changes nothing in settings until OK; a missing
    /// key means the category uses the accent color.
    /// </summary>
    readonly Dictionary<string, string> catColors;
    /// <summary>
    /// Created in BuildButtonRow; RefreshButtonRow returns early while it is still null.
    /// </summary>
    TextBox buttonHex;

    /// <summary>
    /// InitializeComponent must run first because everything after it uses the named XAML controls;
    /// ready = true comes last.
    /// </summary>
    public SettingsWindow(AppSettings settings)
    {
        InitializeComponent();
        this.settings = settings;
        // If the stored dictionary is null, the copy starts empty.
        catColors = new Dictionary<string, string>(settings.CategoryColors ?? new Dictionary<string, string>());
        bgColor = settings.BackgroundColor;
        panelColor = settings.PanelColor;
        textColor = settings.TextColor ?? "";
        buttonBack = settings.ButtonBackColor ?? "";
        catHeadColor = settings.CategoryHeadColor ?? "";
        var rc = settings.RoleColors;
        // Reads four role entries; null becomes "", meaning that role uses the general text color.
        for (int i = 0; i < 4; i++) roleColors[i] = rc[i] ?? "";
        imagePath = settings.BackgroundImage;
        // For example, a work area 1000 px high gives a MaxHeight of 950 px.
        MaxHeight = SystemParameters.WorkArea.Height * 0.95; // hochkant: nie über den Bildschirm hinaus (Scrollen möglich)

        FullViewCheck.IsChecked = settings.FullView;
        FpsCheck.IsChecked = settings.ShowFps;
        int fi = Array.IndexOf(App.FontKeys, settings.AppFont);
        // A stored font key that is not in App.FontKeys gives -1, so the box falls back to index
        // 1.
        FontBox.SelectedIndex = fi < 0 ? 1 : fi;
        LangBox.SelectedIndex = Loc.Language == "en" ? 1 : 0;
        // Maps the stored pixel size to three steps: 150 or less gives 0, up to 200 gives 1, more
        // gives 2. Ok_Click maps back to 130, 170 or 230, so a stored 160 becomes 170 after OK.
        TileSizeBox.SelectedIndex = settings.TileSize <= 150 ? 0 : (settings.TileSize <= 200 ? 1 : 2);
        ImageFitBox.SelectedIndex = settings.ImageFit == "Fit" ? 1 : 0;

        // Rubriken: erst die gemerkte Reihenfolge, dann der Rest; sichtbar nur die gewählten
        settings.CategoryOrder ??= new List<string>(Rubriken.All);
        // Keeps the stored names that exist in Rubriken.All, drops duplicates, then appends the
        // missing ones in Rubriken.All order. For example, stored [B, X, A, B] with All [A, B, C]
        // becomes [B, A, C]. The result is assigned to settings immediately, even if the dialog is
        // later cancelled.
        settings.CategoryOrder = settings.CategoryOrder.Where(c => Rubriken.All.Contains(c)).Distinct()
            .Concat(Rubriken.All.Where(c => !settings.CategoryOrder.Contains(c))).ToList();
        // The panel's row order from here on is the category order that Ok_Click reads back.
        foreach (var name in settings.CategoryOrder) AddCategoryRow(name);

        // Swatches must exist before RefreshColorControls runs, because MarkSelected only outlines
        // existing children. The role, button and heading rows are appended to RoleHost in call
        // order.
        BuildSwatches(BgSwatches, BackgroundPresets, isBackground: true);
        BuildSwatches(PanelSwatches, PanelPresets, isBackground: false);
        BuildTextSwatches();
        BuildRoleRows();
        BuildButtonRow();
        BuildCategoryHeadRow();
        RefreshColorControls();

        // Stored fractions are clamped and turned into percent; for example, a stored window
        // opacity of 0.3 becomes 40. The ValueChanged events these assignments raise are ignored
        // because ready is still false.
        OpacitySlider.Value = Math.Round(Math.Clamp(settings.WindowOpacity, 0.4, 1.0) * 100);
        OpacityText.Text = $"{OpacitySlider.Value:0} %";
        ImageOpacitySlider.Value = Math.Round(Math.Clamp(settings.BackgroundImageOpacity, 0.05, 1.0) * 100);
        ImageOpacityText.Text = $"{ImageOpacitySlider.Value:0} %";
        PanelOpacitySlider.Value = Math.Round(Math.Clamp(settings.PanelOpacity, 0.2, 1.0) * 100);
        PanelOpacityText.Text = $"{PanelOpacitySlider.Value:0} %";
        UpdateImageLabel();
        // From here on, slider and font changes preview live.
        ready = true;
    }

    /// <summary>
    /// Docked from the right, so the down button ends up outermost, then up, then the color button,
    /// and the checkbox fills what is left.
    /// </summary>
    void AddCategoryRow(string name)
    {
        var row = new DockPanel { Margin = new Thickness(0, 2, 0, 2), LastChildFill = true };
        var down = new Button { Content = "▼", Width = 34, Height = 28, Margin = new Thickness(4, 0, 0, 0), ToolTip = Loc.T("Nach unten") };
        var up = new Button { Content = "▲", Width = 34, Height = 28, Margin = new Thickness(4, 0, 0, 0), ToolTip = Loc.T("Nach oben") };
        DockPanel.SetDock(down, Dock.Right);
        DockPanel.SetDock(up, Dock.Right);
        // Content shows the translated name, while Tag keeps the untranslated key that Ok_Click
        // stores.
        var cb = new CheckBox { Content = Loc.T(name), Tag = name, Margin = new Thickness(0, 4, 0, 4),
                                IsChecked = settings.VisibleCategories.Contains(name), VerticalAlignment = VerticalAlignment.Center };
        cb.SetResourceReference(ForegroundProperty, "TextBrush");
        // The handlers capture the row itself, not its index, so they still move the right row
        // after earlier moves.
        up.Click += (_, _) => MoveCategory(row, -1);
        down.Click += (_, _) => MoveCategory(row, +1);
        var colorBtn = MakeCategoryColorButton(name);
        DockPanel.SetDock(colorBtn, Dock.Right);
        row.Children.Add(down);   // reihenfolge von rechts: ▼, ▲, Farbfeld, Checkbox
        row.Children.Add(up);
        row.Children.Add(colorBtn);
        row.Children.Add(cb);
        CategoryPanel.Children.Add(row);
    }

    /// <summary>
    /// Swaps the row with its neighbor. For example, moving down from index 2 removes it, and
    /// inserting at 3 places it after the row that slid up to 2. Moves past either end do nothing.
    /// </summary>
    void MoveCategory(DockPanel row, int direction)
    {
        int i = CategoryPanel.Children.IndexOf(row);
        int j = i + direction;
        if (j < 0 || j >= CategoryPanel.Children.Count) return;
        CategoryPanel.Children.RemoveAt(i);
        CategoryPanel.Children.Insert(j, row);
    }

    // Farb-Auswahl für eine Rubrik: Farbfeld + Popup mit der Rubrik-Palette
    Button MakeCategoryColorButton(string name)
    {
        // Shows the chosen color, or otherwise takes AccentBrush as a resource reference so it
        // follows theme changes.
        var swatch = new Border { Width = 16, Height = 16, CornerRadius = new CornerRadius(4, 4, 4, 4), BorderThickness = new Thickness(1), BorderBrush = Brushes.Gray };
        if (catColors.TryGetValue(name, out var hex) && App.TryParseColor(hex, out var col))
            swatch.Background = new SolidColorBrush(col);
        else swatch.SetResourceReference(Border.BackgroundProperty, "AccentBrush");
        var btn = new Button { Content = swatch, Width = 34, Height = 28, Margin = new Thickness(4, 0, 0, 0), ToolTip = Loc.T("Rubrikfarbe wählen") };
        // A new popup is built on each click; StaysOpen = false closes it when the user clicks
        // outside.
        btn.Click += (_, _) =>
        {
            var pop = new Popup { PlacementTarget = btn, Placement = PlacementMode.Bottom, StaysOpen = false };
            // Each field takes 26 + 2×3 = 32 px, so 196 px fits six per row and the 11 palette
            // entries fill two rows.
            var pal = new WrapPanel { Width = 196 };
            foreach (var c in CategoryPalette)
            {
                var b = new Border { Width = 26, Height = 26, Margin = new Thickness(3), CornerRadius = new CornerRadius(5, 5, 5, 5),
                                     BorderThickness = new Thickness(1), BorderBrush = Brushes.Gray, Cursor = Cursors.Hand };
                // The empty entry stands for the standard color and is drawn with the accent brush
                // and an "A".
                if (c.Length == 0)
                {
                    b.SetResourceReference(Border.BackgroundProperty, "AccentBrush");
                    b.ToolTip = Loc.T("Standardfarbe");
                    b.Child = new TextBlock { Text = "A", FontWeight = FontWeights.Bold,
                        Foreground = Brushes.White, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
                }
                else
                {
                    App.TryParseColor(c, out var cc);
                    b.Background = new SolidColorBrush(cc); b.ToolTip = c;
                }
                b.MouseLeftButtonDown += (_, _) =>
                {
                    // Choosing "A" removes the key, so no entry for this category is saved; any
                    // other choice overwrites it.
                    if (c.Length == 0) catColors.Remove(name); else catColors[name] = c;
                    // Re-reads the dictionary so the row swatch shows exactly what will be saved.
                    if (catColors.TryGetValue(name, out var h) && App.TryParseColor(h, out var nc))
                        swatch.Background = new SolidColorBrush(nc);
                    else swatch.SetResourceReference(Border.BackgroundProperty, "AccentBrush");
                    pop.IsOpen = false;
                };
                pal.Children.Add(b);
            }
            pop.Child = new Border { Child = pal, Padding = new Thickness(6), BorderThickness = new Thickness(1), CornerRadius = new CornerRadius(8, 8, 8, 8) };
            ((Border)pop.Child).SetResourceReference(Border.BackgroundProperty, "DialogBrush");
            ((Border)pop.Child).BorderBrush = Brushes.Gray;
            pop.IsOpen = true;
        };
        return btn;
    }

    /// <summary>
    /// The isBackground flag is captured by each handler and decides whether a click sets bgColor
    /// or panelColor.
    /// </summary>
    void BuildSwatches(WrapPanel host, string[] colors, bool isBackground)
    {
        foreach (var hex in colors)
        {
            App.TryParseColor(hex, out var color);
            var swatch = new Border
            {
                Width = 30, Height = 30, Margin = new Thickness(0, 0, 8, 4),
                CornerRadius = new CornerRadius(6), BorderThickness = new Thickness(2),
                Background = new SolidColorBrush(color), Cursor = Cursors.Hand,
                ToolTip = hex, Tag = hex
            };
            swatch.MouseLeftButtonDown += (_, _) => SetColor(isBackground, hex);
            host.Children.Add(swatch);
        }
    }

    // Farbfelder für die Schrift (Auto = ohne Festlegung, folgt dem Fensterhintergrund)
    void BuildTextSwatches()
    {
        foreach (var hex in TextPresets)
        {
            var swatch = new Border
            {
                Width = 30, Height = 30, Margin = new Thickness(0, 0, 8, 4),
                CornerRadius = new CornerRadius(6), BorderThickness = new Thickness(2),
                Cursor = Cursors.Hand, Tag = hex
            };
            // Auto has no color of its own, so it gets a fixed dark fill and an "A".
            if (hex.Length == 0)
            {
                // Auto: dunkles Feld mit weißem "A"
                swatch.Background = new SolidColorBrush(Color.FromRgb(0x2A, 0x2A, 0x2A));
                swatch.ToolTip = Loc.T("Automatisch");
                swatch.Child = new TextBlock { Text = "A", FontWeight = FontWeights.Bold,
                    Foreground = Brushes.White, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
            }
            else
            {
                App.TryParseColor(hex, out var color);
                swatch.Background = new SolidColorBrush(color);
                swatch.ToolTip = hex;
            }
            // A click stores the preset unchanged, including "" for Auto.
            swatch.MouseLeftButtonDown += (_, _) => SetTextColor(hex);
            TextSwatches.Children.Add(swatch);
        }
    }

    // Pro Schriftrolle eine Farbe: Text-Feld + kleine Farb-Felder + A
    void BuildRoleRows()
    {
        // Label order defines the roleColors index that Ok_Click maps to TitleColor, LabelColor,
        // InfoColor and ButtonColor.
        string[] labels = { "Titel und Namen", "Beschriftungen", "Infotexte (Spielinfo, Beschreibung)", "Button-Beschriftung" };
        var grp = new TextBlock { Text = Loc.T("Einzelne Schriftfarben"), FontWeight = FontWeights.SemiBold, Margin = new Thickness(0, 14, 0, 2) };
        grp.SetResourceReference(TextBlock.ForegroundProperty, "TextBrush");
        RoleHost.Children.Add(grp);
        for (int i = 0; i < labels.Length; i++)
        {
            // Copies the loop variable because a for-loop variable is shared by all closures and
            // would read as 4 by the time they run.
            int idx = i;
            var lbl = new TextBlock { Text = Loc.T(labels[i]), Margin = new Thickness(0, 8, 0, 4) };
            lbl.SetResourceReference(TextBlock.ForegroundProperty, "MutedBrush");
            RoleHost.Children.Add(lbl);

            var hex = new TextBox { Width = 82, Height = 28, MaxLength = 7, VerticalContentAlignment = VerticalAlignment.Center,
                                    ToolTip = Loc.T("Leer = wie die Schriftfarbe oben") };
            // Empty text or a lone "#" clears the role; text the parser accepts is stored
            // normalized; anything else returns and keeps the last value, so partly typed input
            // does not reset it.
            hex.TextChanged += (_, _) =>
            {
                if (updatingText) return;
                var t = hex.Text.Trim();
                if (t.Length == 0 || t == "#") roleColors[idx] = "";
                else if (App.TryParseColor(t, out var c)) roleColors[idx] = $"#{c.R:X2}{c.G:X2}{c.B:X2}";
                else return;
                // Only the highlight changes; the box keeps what the user typed.
                MarkSelected(roleSwatches[idx], roleColors[idx]);
                PreviewTheme();
            };

            var sw = new WrapPanel();
            foreach (var preset in TextPresets)
            {
                var swatch = new Border
                {
                    Width = 26, Height = 26, Margin = new Thickness(0, 0, 6, 4),
                    CornerRadius = new CornerRadius(6), BorderThickness = new Thickness(2),
                    Cursor = Cursors.Hand, Tag = preset
                };
                if (preset.Length == 0)
                {
                    swatch.Background = new SolidColorBrush(Color.FromRgb(0x2A, 0x2A, 0x2A));
                    swatch.ToolTip = Loc.T("Automatisch");
                    swatch.Child = new TextBlock { Text = "A", FontWeight = FontWeights.Bold,
                        Foreground = Brushes.White, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
                }
                else
                {
                    App.TryParseColor(preset, out var c);
                    swatch.Background = new SolidColorBrush(c);
                    swatch.ToolTip = preset;
                }
                // A click refreshes all four rows, which rewrites the hex box with the preset
                // under the updatingText guard.
                swatch.MouseLeftButtonDown += (_, _) => { roleColors[idx] = preset; RefreshRoleControls(); PreviewTheme(); };
                sw.Children.Add(swatch);
            }
            var row = new DockPanel();
            // The hex box is docked right, and the swatch panel takes the remaining width and
            // wraps.
            DockPanel.SetDock(hex, Dock.Right);
            row.Children.Add(hex);
            row.Children.Add(sw);
            RoleHost.Children.Add(row);
            roleSwatches[idx] = sw;
            roleHex[idx] = hex;
        }
        // Brings the new boxes and outlines in line with the values loaded in the constructor.
        RefreshRoleControls();
    }

    // Button-Farbe: Farbfelder + Hex-Feld
    void BuildButtonRow()
    {
        var lbl = new TextBlock { Text = Loc.T("Button-Farbe (A = Standard)"), Margin = new Thickness(0, 14, 0, 4) };
        lbl.SetResourceReference(TextBlock.ForegroundProperty, "MutedBrush");
        RoleHost.Children.Add(lbl);
        buttonHex = new TextBox { Width = 82, Height = 28, MaxLength = 7, VerticalContentAlignment = VerticalAlignment.Center,
                                  ToolTip = Loc.T("Leer = wie die Schriftfarbe oben") };
        buttonHex.ToolTip = Loc.T("Hex-Wert wie #3B6EA8 eintippen. Leer = Standard");
        // Uses the same rules as the role boxes: empty or "#" means standard, a valid value is
        // normalized, and anything else keeps the last value.
        buttonHex.TextChanged += (_, _) =>
        {
            if (updatingText) return;
            var t = buttonHex.Text.Trim();
            if (t.Length == 0 || t == "#") buttonBack = "";
            else if (App.TryParseColor(t, out var c)) buttonBack = $"#{c.R:X2}{c.G:X2}{c.B:X2}";
            else return;
            MarkSelected(buttonSwatches, buttonBack);
            PreviewTheme();
        };
        foreach (var preset in ButtonPresets)
        {
            var swatch = new Border
            {
                Width = 26, Height = 26, Margin = new Thickness(0, 0, 6, 4),
                CornerRadius = new CornerRadius(6), BorderThickness = new Thickness(2),
                Cursor = Cursors.Hand, Tag = preset
            };
            if (preset.Length == 0)
            {
                swatch.Background = new SolidColorBrush(Color.FromRgb(0x29, 0x29, 0x29));
                swatch.ToolTip = Loc.T("Automatisch");
                swatch.Child = new TextBlock { Text = "A", FontWeight = FontWeights.Bold,
                    Foreground = Brushes.White, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
            }
            else
            {
                App.TryParseColor(preset, out var c);
                swatch.Background = new SolidColorBrush(c);
                swatch.ToolTip = preset;
            }
            // Stores the preset as listed, so "" selects the standard button color.
            swatch.MouseLeftButtonDown += (_, _) => { buttonBack = preset; RefreshButtonRow(); PreviewTheme(); };
            buttonSwatches.Children.Add(swatch);
        }
        var btnRow = new DockPanel();
        DockPanel.SetDock(buttonHex, Dock.Right);
        btnRow.Children.Add(buttonHex);
        btnRow.Children.Add(buttonSwatches);
        RoleHost.Children.Add(btnRow);
    }

    // Überschrift der einzelnen Rubriken (A = Standard der Gruppe)
    string catHeadColor = "";   // "" = Standard
    /// <summary>
    /// Created with the field initializers, so BuildCategoryHeadRow can fill it; catHeadHex stays
    /// null until then.
    /// </summary>
    readonly WrapPanel catHeadSwatches = new();
    TextBox catHeadHex;

    void BuildCategoryHeadRow()
    {
        var lbl = new TextBlock { Text = Loc.T("Rubrik-Überschriften (A = Standard)"), Margin = new Thickness(0, 14, 0, 4) };
        lbl.SetResourceReference(TextBlock.ForegroundProperty, "MutedBrush");
        RoleHost.Children.Add(lbl);
        catHeadHex = new TextBox { Width = 82, Height = 28, MaxLength = 7, VerticalContentAlignment = VerticalAlignment.Center };
        catHeadHex.ToolTip = Loc.T("Hex-Wert wie #3B6EA8 eintippen. Leer = Standard");
        // Updates catHeadColor and the outline only; the value reaches settings in Ok_Click.
        catHeadHex.TextChanged += (_, _) =>
        {
            if (updatingText) return;
            var t = catHeadHex.Text.Trim();
            if (t.Length == 0 || t == "#") catHeadColor = "";
            else if (App.TryParseColor(t, out var c)) catHeadColor = $"#{c.R:X2}{c.G:X2}{c.B:X2}";
            else return;
            MarkSelected(catHeadSwatches, catHeadColor);
        };
        foreach (var preset in HeadPresets)
        {
            var swatch = new Border
            {
                Width = 26, Height = 26, Margin = new Thickness(0, 0, 6, 4),
                CornerRadius = new CornerRadius(6), BorderThickness = new Thickness(2),
                Cursor = Cursors.Hand, Tag = preset
            };
            if (preset.Length == 0)
            {
                swatch.Background = new SolidColorBrush(Color.FromRgb(0x29, 0x29, 0x29));
                swatch.ToolTip = Loc.T("Standardfarbe");
                swatch.Child = new TextBlock { Text = "A", FontWeight = FontWeights.Bold,
                    Foreground = Brushes.White, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
            }
            else
            {
                App.TryParseColor(preset, out var c);
                swatch.Background = new SolidColorBrush(c);
                swatch.ToolTip = preset;
            }
            // A preset click rewrites the hex box through RefreshCategoryHeadRow.
            swatch.MouseLeftButtonDown += (_, _) => { catHeadColor = preset; RefreshCategoryHeadRow(); };
            catHeadSwatches.Children.Add(swatch);
        }
        var row = new DockPanel();
        DockPanel.SetDock(catHeadHex, Dock.Right);
        row.Children.Add(catHeadHex);
        row.Children.Add(catHeadSwatches);
        RoleHost.Children.Add(row);
        var note = new TextBlock { Text = Loc.T("Einzelne Rubriken können oben in der Rubrikliste über das Farbfeld eine eigene Farbe bekommen."), TextWrapping = TextWrapping.Wrap, FontSize = 12, Margin = new Thickness(0, 2, 0, 0) };
        note.SetResourceReference(TextBlock.ForegroundProperty, "MutedBrush");
        RoleHost.Children.Add(note);
        // Shows the loaded heading color in the box and on the swatches.
        RefreshCategoryHeadRow();
    }

    /// <summary>
    /// Returns until the heading row exists; updatingText is raised around the write so the box's
    /// TextChanged handler does not parse the value back.
    /// </summary>
    void RefreshCategoryHeadRow()
    {
        if (catHeadHex == null) return;
        updatingText = true; catHeadHex.Text = catHeadColor; updatingText = false;
        MarkSelected(catHeadSwatches, catHeadColor);
    }

    /// <summary>
    /// Used after a preset click and from RefreshColorControls, which can run before
    /// BuildButtonRow, hence the null check.
    /// </summary>
    void RefreshButtonRow()
    {
        if (buttonHex == null) return;
        updatingText = true; buttonHex.Text = buttonBack; updatingText = false;
        MarkSelected(buttonSwatches, buttonBack);
    }

    void RefreshRoleControls()
    {
        // Returns while BuildRoleRows has not yet run; RefreshColorControls calls this
        // unconditionally.
        if (roleHex[0] == null) return;
        updatingText = true;
        for (int i = 0; i < 4; i++)
        {
            roleHex[i].Text = roleColors[i];
            MarkSelected(roleSwatches[i], roleColors[i]);
        }
        updatingText = false;
    }

    /// <summary>
    /// Refreshes every color control, not just the text row, so the contrast warning and the hex
    /// box follow the click.
    /// </summary>
    void SetTextColor(string hex)
    {
        textColor = hex;
        RefreshColorControls();
        PreviewTheme();
    }

    /// <summary>
    /// Wired from XAML. Empty text or "#" switches to Auto, a parsed value is normalized, and other
    /// input is ignored until it parses.
    /// </summary>
    void TextHex_TextChanged(object sender, TextChangedEventArgs e)
    {
        if (updatingText) return;
        var t = TextHex.Text.Trim();
        if (t.Length == 0 || t == "#") textColor = "";            // leer = Auto (Fensterhintergrund)
        else if (App.TryParseColor(t, out var c)) textColor = $"#{c.R:X2}{c.G:X2}{c.B:X2}";
        else return;
        MarkSelected(TextSwatches, textColor);
        UpdateContrastWarning();
        PreviewTheme();
    }

    /// <summary>
    /// Warns only for an explicit text color, checked against the panel color rather than the
    /// window background. Auto never warns, and neither does a color that fails to parse. A ratio
    /// below 3.0 shows the warning.
    /// </summary>
    void UpdateContrastWarning()
    {
        bool low = false;
        if (textColor.Length > 0 && App.TryParseColor(textColor, out var tc) && App.TryParseColor(panelColor, out var pc))
            low = App.ContrastRatio(tc, pc) < 3.0;
        ContrastWarning.Visibility = low ? Visibility.Visible : Visibility.Collapsed;
    }

    /// <summary>
    /// The isBackground flag picks which working color the preset replaces.
    /// </summary>
    void SetColor(bool isBackground, string hex)
    {
        if (isBackground) bgColor = hex; else panelColor = hex;
        RefreshColorControls();
        PreviewTheme();
    }

    /// <summary>
    /// Writes all three hex boxes under updatingText so their handlers stay silent, then
    /// re-outlines the swatches and re-syncs the role and button rows.
    /// </summary>
    void RefreshColorControls()
    {
        updatingText = true;
        BgHex.Text = bgColor;
        PanelHex.Text = panelColor;
        TextHex.Text = textColor;
        updatingText = false;
        MarkSelected(BgSwatches, bgColor);
        MarkSelected(PanelSwatches, panelColor);
        MarkSelected(TextSwatches, textColor);
        UpdateContrastWarning();
        RefreshRoleControls();
        RefreshButtonRow();
    }

    /// <summary>
    /// Outlines matching swatches with AccentBrush and the rest with a fixed grey. The comparison
    /// ignores case, so a stored lowercase value still matches its uppercase preset.
    /// </summary>
    void MarkSelected(WrapPanel host, string hex)
    {
        var yes = (Brush)FindResource("AccentBrush");
        var no = new SolidColorBrush(Color.FromRgb(0x55, 0x55, 0x55));
        foreach (var child in host.Children)
            if (child is Border b)
                b.BorderBrush = string.Equals((string)b.Tag, hex, StringComparison.OrdinalIgnoreCase) ? yes : no;
    }

    /// <summary>
    /// Both handlers are wired from XAML and share HexTyped.
    /// </summary>
    void BgHex_TextChanged(object sender, TextChangedEventArgs e) => HexTyped(BgHex, isBackground: true);
    void PanelHex_TextChanged(object sender, TextChangedEventArgs e) => HexTyped(PanelHex, isBackground: false);

    /// <summary>
    /// Unlike the text box, an empty or unparsable value never clears the color; the last valid one
    /// stays. Both swatch rows are re-outlined because only one value changed.
    /// </summary>
    void HexTyped(TextBox box, bool isBackground)
    {
        if (updatingText) return;
        if (!App.TryParseColor(box.Text, out var color)) return;
        var normalized = $"#{color.R:X2}{color.G:X2}{color.B:X2}";
        if (isBackground) bgColor = normalized; else panelColor = normalized;
        MarkSelected(BgSwatches, bgColor);
        MarkSelected(PanelSwatches, panelColor);
        UpdateContrastWarning();
        PreviewTheme();
    }

    // Farben, Flächen-Deckkraft und Hintergrundbild live im Hauptfenster anzeigen.
    void PreviewTheme()
    {
        // Slider percent becomes a fraction; for example, 55 gives 0.55. The image preview is
        // skipped when the owner is not a MainWindow.
        App.ApplyTheme(bgColor, panelColor, PanelOpacitySlider.Value / 100, textColor, roleColors, buttonBack);
        (Owner as MainWindow)?.ApplyBackgroundImage(imagePath, ImageOpacitySlider.Value / 100);
    }

    void UpdateImageLabel()
    {
        ImagePathText.Text = string.IsNullOrWhiteSpace(imagePath)
            ? Loc.T("(kein Bild)") : Path.GetFileName(imagePath);
    }

    /// <summary>
    /// Setting SelectedIndex in the constructor raises this event before ready is true; it is
    /// skipped then, and also while nothing is selected.
    /// </summary>
    void FontBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (!ready || FontBox.SelectedIndex < 0) return;
        App.ApplyFont(App.FontKeys[FontBox.SelectedIndex]);   // live, wie bei den Farben
    }

    void PickImage_Click(object sender, RoutedEventArgs e)
    {
        var dialog = new OpenFileDialog
        {
            Title = Loc.T("Hintergrundbild auswählen"),
            Filter = "Bilder|*.jpg;*.jpeg;*.png;*.bmp;*.webp|Alle Dateien|*.*"
        };
        // Cancelling the file dialog leaves the current image unchanged.
        if (dialog.ShowDialog(this) != true) return;
        imagePath = dialog.FileName;
        UpdateImageLabel();
        PreviewTheme();
    }

    void RemoveImage_Click(object sender, RoutedEventArgs e)
    {
        // An empty path is shown as "no image" and passed to the preview as such.
        imagePath = "";
        UpdateImageLabel();
        PreviewTheme();
    }

    void ImageOpacitySlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
    {
        // The guard skips the event raised by the constructor's initial slider assignment.
        if (!ready) return;
        ImageOpacityText.Text = $"{ImageOpacitySlider.Value:0} %";
        PreviewTheme();
    }

    void PanelOpacitySlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
    {
        if (!ready) return;
        PanelOpacityText.Text = $"{PanelOpacitySlider.Value:0} %";
        PreviewTheme();
    }

    /// <summary>
    /// Window opacity is applied straight to the owner, not through PreviewTheme; for example, 75
    /// sets 0.75.
    /// </summary>
    void OpacitySlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
    {
        if (!ready) return;
        OpacityText.Text = $"{OpacitySlider.Value:0} %";
        if (Owner != null) Owner.Opacity = OpacitySlider.Value / 100.0;
    }

    /// <summary>
    /// Resets colors, role colors, heading color, image and the three sliders. Category order,
    /// visibility, category colors and font are left alone. Because ready is true, the slider
    /// assignments also run their ValueChanged previews.
    /// </summary>
    void ResetColors_Click(object sender, RoutedEventArgs e)
    {
        bgColor = "#0B2A4A"; panelColor = "#8DBEE0"; textColor = "";  // "" = Auto
        buttonBack = "";
        catHeadColor = ""; RefreshCategoryHeadRow();
        for (int i = 0; i < 4; i++) roleColors[i] = "";
        OpacitySlider.Value = 100;
        imagePath = App.DefaultBackgroundImage;   // Standard-Hintergrundbild
        UpdateImageLabel();
        ImageOpacitySlider.Value = 100;
        // 0.55 × 100 puts the panel slider at 55 percent, which PreviewTheme turns back into 0.55.
        PanelOpacitySlider.Value = 0.55 * 100;
        // Syncs the hex boxes and outlines with the reset values before the final preview.
        RefreshColorControls();
        PreviewTheme();
    }

    /// <summary>
    /// If OK was not pressed, the font, theme, background image and window opacity are reapplied
    /// from the unchanged settings values.
    /// </summary>
    protected override void OnClosed(EventArgs e)
    {
        base.OnClosed(e);
        if (!accepted)
        {
            // Änderungen verwerfen: den gemerkten Stil wiederherstellen
            App.ApplyFont(settings.AppFont);
            App.ApplyTheme(settings.BackgroundColor, settings.PanelColor, settings.PanelOpacity, settings.TextColor, settings.RoleColors, settings.ButtonBackColor);
            (Owner as MainWindow)?.ApplyBackgroundImage(settings.BackgroundImage, settings.BackgroundImageOpacity);
            if (Owner != null) Owner.Opacity = settings.WindowOpacity;
        }
    }

    /// <summary>
    /// Every field is written before accepted is set, and accepted before DialogResult, because
    /// setting DialogResult closes a window shown with ShowDialog and OnClosed then checks
    /// accepted.
    /// </summary>
    void Ok_Click(object sender, RoutedEventArgs e)
    {
        settings.FullView = FullViewCheck.IsChecked == true;
        settings.ShowFps = FpsCheck.IsChecked == true;   // FPS-Anzeige in den Einstellungen
        settings.Language = LangBox.SelectedIndex == 1 ? "en" : "de";
        // Math.Max turns an empty selection (-1) into index 0.
        settings.AppFont = App.FontKeys[Math.Max(0, FontBox.SelectedIndex)];
        settings.TileSize = TileSizeBox.SelectedIndex switch { 0 => 130, 2 => 230, _ => 170 };
        settings.ImageFit = ImageFitBox.SelectedIndex == 1 ? "Fit" : "Auto";
        settings.BackgroundColor = bgColor;
        settings.PanelColor = panelColor;
        settings.TextColor = textColor;
        settings.ButtonBackColor = buttonBack;
        settings.CategoryHeadColor = catHeadColor;
        settings.TitleColor = roleColors[0];
        settings.LabelColor = roleColors[1];
        settings.InfoColor = roleColors[2];
        settings.ButtonColor = roleColors[3];
        settings.WindowOpacity = OpacitySlider.Value / 100.0;
        settings.BackgroundImage = imagePath;
        settings.BackgroundImageOpacity = ImageOpacitySlider.Value / 100.0;
        settings.PanelOpacity = PanelOpacitySlider.Value / 100.0;
        // A new dictionary, so later edits to catColors cannot reach the saved settings.
        settings.CategoryColors = new Dictionary<string, string>(catColors);
        // Reihenfolge + Sichtbarkeit aus der Rubrikliste
        settings.CategoryOrder = CategoryPanel.Children.OfType<DockPanel>()
            .Select(r => r.Children.OfType<CheckBox>().FirstOrDefault()).Where(c => c != null)
            .Select(c => (string)c.Tag).ToList();
        // The order above takes every row as it now stands in the panel; visibility keeps only the
        // checked rows in that same order. For example, rows [C checked, A, B checked] give order
        // [C, A, B] and visible [C, B].
        settings.VisibleCategories = CategoryPanel.Children.OfType<DockPanel>()
            .Select(r => r.Children.OfType<CheckBox>().FirstOrDefault()).Where(c => c is { IsChecked: true })
            .Select(c => (string)c.Tag).ToList();
        // Set before DialogResult so OnClosed, which the close triggers, sees the dialog as
        // accepted and does not restore the old look.
        accepted = true;
        DialogResult = true;
    }
}
