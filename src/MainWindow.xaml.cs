using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace GameExplorerLite;

public partial class MainWindow : Window
{
    readonly AppSettings settings;

    public MainWindow(AppSettings settings)
    {
        InitializeComponent();
        this.settings = settings;
        // Gespeichertes Hintergrundbild und Fenster-Deckkraft; Schrift und Farben setzt App beim Start.
        ApplyBackgroundImage(settings.BackgroundImage, settings.BackgroundImageOpacity);
        Opacity = settings.WindowOpacity;
        ShowCategories();
    }

    /// <summary>An empty path, a missing file or a file that is no image shows no image.</summary>
    public void ApplyBackgroundImage(string path, double opacity)
    {
        BgImage.Source = null;
        BgImage.Opacity = opacity;
        if (string.IsNullOrWhiteSpace(path) || !File.Exists(path)) return;
        try
        {
            var image = new BitmapImage();
            image.BeginInit();
            image.CacheOption = BitmapCacheOption.OnLoad;   // lädt sofort und sperrt die Datei nicht
            image.UriSource = new Uri(Path.GetFullPath(path));
            image.EndInit();
            BgImage.Source = image;
        }
        catch { }
    }

    /// <summary>
    /// Lists the visible categories in the saved order. A category's own colour comes first, then
    /// the heading colour, then the accent colour.
    /// </summary>
    void ShowCategories()
    {
        Brush? Parse(string? hex) => App.TryParseColor(hex, out var c) ? new SolidColorBrush(c) : null;
        var fallback = Parse(settings.CategoryHeadColor) ?? (Brush)FindResource("AccentBrush");
        CategoryList.ItemsSource = settings.CategoryOrder.Where(settings.VisibleCategories.Contains)
            .Select(c => new KeyValuePair<string, Brush>(c, Parse(settings.CategoryColors.GetValueOrDefault(c)) ?? fallback))
            .ToList();
    }

    void Settings_Click(object sender, RoutedEventArgs e)
    {
        if (new SettingsWindow(settings) { Owner = this }.ShowDialog() != true) return;
        settings.Save();
        Loc.Apply(settings.Language);
        ShowCategories();
    }

    void Header_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) => DragMove();

    void Close_Click(object sender, RoutedEventArgs e) => Close();
}
