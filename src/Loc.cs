/*
 * Supplies German and English user-interface text, with each German string serving both as the
 * displayed default and as the lookup key into an English table. A language setting resolves to
 * "de" or "en": explicitly, or by following the Windows UI language. LoadSaved can read the
 * setting from settings.json before any window exists. Apply stores the resolved language and
 * writes translated texts for fixed resource keys into the application resources. T and F
 * translate strings from code at call time using that stored language, and the value converter
 * does the same for category names in bindings. Until Apply runs, everything stays German.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using System.Windows;
using System.Windows.Data;

namespace GameExplorerLite
{
    /// <summary>
    /// Zweisprachigkeit: Deutsch und Englisch.
    /// Die deutschen Gettertexte im Code sind der Schluessel; auf Englisch werden
    /// sie nachgeschlagen. Fehlt eine Uebersetzung, bleibt der deutsche Text
    /// stehen - so passt sich auch Meldungstext automatisch an die Sprache an.
    /// </summary>
    public static class Loc
    {
        /// <summary>"system" folgt der Windows-Sprache (Deutsch -> de, sonst en).</summary>
        public static string Resolve(string? setting)
        {
            // Only the exact lowercase values "de" and "en" count as an explicit choice. "system",
            // null, an empty string, "DE" or any other code fall through to the Windows UI
            // language below.
            if (setting == "de" || setting == "en") return setting;
            // The UI culture is reduced to its two-letter ISO code, so every German variant maps
            // to "de" and every other language maps to "en", since only these two exist. Example:
            // de-CH gives "de" and so "de"; fr-FR gives "fr" and therefore "en".
            return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "de" ? "de" : "en";
        }

        /// <summary>Sprache aus den gespeicherten Einstellungen (vor dem Start der Oberflaeche).</summary>
        public static string LoadSaved()
        {
            // The whole read sits inside a catch-all, so a missing, locked or malformed settings
            // file never stops startup. Every failure ends in the system-language fallback at the
            // end of the method.
            try
            {
                // Only the Language property of this file is read here; all other content is
                // ignored. App.DataDir decides where the file is looked for.
                var file = Path.Combine(App.DataDir, "settings.json");
                // With no settings file, for example on a first start, control skips straight to
                // the system-language fallback.
                if (File.Exists(file))
                {
                    // The file is parsed as a read-only JSON document rather than deserialised
                    // into a settings type, so extra or unknown properties make no difference. The
                    // using releases the document's pooled memory once the value has been read.
                    using var doc = JsonDocument.Parse(File.ReadAllText(file));
                    // TryGetProperty matches names case-sensitively, so a key spelled "language"
                    // is not found. A JSON null makes GetString return null, which Resolve treats
                    // as "follow Windows". A number or other non-string value makes GetString
                    // throw, and a root that is not an object makes TryGetProperty throw; both are
                    // swallowed by the catch.
                    if (doc.RootElement.TryGetProperty("Language", out var l))
                        return Resolve(l.GetString());
                }
            }
            catch { }
            // Reached when the file is missing, has no Language property, or could not be read or
            // parsed; the result then comes from the Windows UI language. The method only returns
            // the language and does not store it, because Language changes only through Apply.
            return Resolve(null);
        }

        /// <summary>
        /// Holds the resolved language, always "de" or "en", because Apply assigns only Resolve's
        /// output. It starts as "de", so T and F return plain German until Apply has run. The
        /// setter is private, so Apply is the only way to switch languages.
        /// </summary>
        public static string Language { get; private set; } = "de";

        /// <summary>Die fest im XAML geschriebenen deutschen Texte (Sprache "de").</summary>
        private static readonly (string Key, string De)[] XamlTexts =
        {
            // ---- Hauptfenster
            ("S_900", "Sprache"),
            ("S_904", "Version"),
            ("S_905", "🔑  Seriencode eingeben …"),
            ("S_001", "Spiele durchsuchen"),
            ("S_002", "Sortierung"),
            ("S_003", "Hinzugefügt"),
            ("S_004", "Zuletzt gespielt"),
            ("S_005", "Meist gespielt"),
            ("S_006", "Spielzeit"),
            ("S_007", "Bewertung"),
            ("S_008", "★ Favoriten"),
            ("S_009", "＋ Spiel"),
            ("S_010", "☰ Mehr"),
            ("S_011", "🔎  Spiele automatisch suchen …"),
            ("S_012", "💾  Sicherung erstellen …"),
            ("S_013", "📂  Sicherung wiederherstellen …"),
            ("S_014", "⚙ Einstellungen"),
            ("S_015", "❓ Hilfe"),
            ("S_016", "Meine Spiele"),
            ("S_017", "Noch keine Spiele hinzugefügt"),
            ("S_018", "Rubrik"),
            ("S_019", "Notizen"),
            ("S_020", "▶  SPIEL STARTEN"),
            ("S_021", "☆ Zu Favoriten"),
            ("S_913", "📝 Beschreibung ändern …"),
            ("S_022", "🔍 Cover suchen (Internet)"),
            ("S_023", "Bild ändern"),
            ("S_024", "📁 Bilder-Ordner öffnen"),
            ("S_025", "Entfernen"),
            // ---- Einstellungen
            ("S_026", "Einstellungen"),
            ("S_027", "Abbrechen"),
            ("S_028", "Komplettansicht (alle Spiele als Kacheln)"),
            ("S_029", "Zeigt alle Spiele auf einmal, nach Rubriken sortiert. Klick wählt ein Spiel aus, Doppelklick startet es."),
            ("S_030", "Kachelgröße"),
            ("S_031", "Klein"),
            ("S_032", "Mittel"),
            ("S_033", "Groß"),
            ("S_034", "Bildanpassung"),
            ("S_035", "Automatisch (alle gleich groß)"),
            ("S_036", "Originalformat (ganz anzeigen)"),
            ("S_037", "Schriftart"),
            ("S_038", "Standard (Segoe UI)"),
            ("S_039", "Handschrift (Ink Free)"),
            ("S_040", "Schreibschrift (Segoe Script)"),
            ("S_041", "Kalligrafie (Lucida Handwriting)"),
            ("S_042", "Rubriken in der Komplettansicht anzeigen"),
            ("S_043", "FPS anzeigen (Fußzeile)"),
            ("S_044", "Zeigt die Bildrate der Programmoberfläche unten rechts an."),
            ("S_045", "Hintergrundfarben"),
            ("S_046", "Fenster (Hex-Wert oder Farbfeld)"),
            ("S_047", "Panels, Kopf- und Fußzeile"),
            ("S_048", "Schriftfarbe (A = automatisch passend zum Hintergrund)"),
            ("S_049", "Hex-Wert wie #FFE66D eintippen. Leer = automatisch"),
            ("S_050", "Achtung: Diese Schrift ist auf der gewählten Panelfarbe schlecht lesbar."),
            ("S_051", "Fenster-Transparenz"),
            ("S_052", "Hintergrundbild"),
            ("S_053", "Bild wählen…"),
            ("S_054", "Bild-Transparenz (Deckkraft des Bildes)"),
            ("S_055", "Panel-Deckkraft (niedriger = Bild scheint durch)"),
            ("S_056", "Standardfarben"),
            ("S_057", "Änderungen sind sofort sichtbar. Bei „A“ passt sich die Schrift automatisch an (z. B. dunkel bei Weiß)."),
            ("S_058", "© 2027 Taltelio Calnovel. Alle Rechte vorbehalten. Weitergabe und Veröffentlichung sind nicht gestattet."),
            // ---- Hilfe
            ("S_059", "Hilfe und Kontakt"),
            ("S_060", "Hilfe"),
            ("S_061", "Anleitung"),
            ("S_062", "Das Benutzerhandbuch mit Bildern und Schritt-für-Schritt-Erklärungen öffnet sich als PDF."),
            ("S_063", "📖  Anleitung öffnen"),
            ("S_064", "Kontakt"),
            ("S_065", "E-Mail:"),
            ("S_066", "✉  E-Mail schreiben"),
            ("S_067", "Adresse kopieren"),
            ("S_068", "Bei Problemen"),
            ("S_069", "Gab es eine Fehlermeldung? Öffne den Datenordner und hänge die Datei crash.log an deine E-Mail, falls sie dort liegt."),
            ("S_070", "📁  Datenordner öffnen"),
            ("S_071", "Game Explorer by Taltelio.Calnovel@2027 · Version 4.0\n© 2027 Taltelio Calnovel. Alle Rechte vorbehalten."),
            ("S_072", "Schließen"),
            // ---- Fenster
            ("S_073", "Game Explorer – Aktivierung"),
            ("S_074", "Willkommen!"),
            ("S_075", "Bitte gib beim ersten Start deinen Seriencode ein, um Game Explorer zu aktivieren."),
            ("S_076", "Beispiel: GAME-ABCD-EFGH-JKLM"),
            ("S_077", "© 2027 Taltelio Calnovel – Eigentum des Urhebers. Weitergabe und Veröffentlichung sind nicht gestattet."),
            ("S_078", "Aktivieren"),
            ("S_079", "Beenden"),
            ("S_080", "Cover suchen"),
            ("S_081", "🔍 Suchen"),
            ("S_082", "Tipp: Mit dem englischen Namen findet man oft mehr."),
            ("S_083", "Übernehmen"),
            ("S_084", "🌐 Google-Bildersuche"),
            ("S_085", "📋 Aus Zwischenablage"),
            ("S_086", "Spiele automatisch suchen"),
            ("S_087", "🎮 Steam-Spiele suchen"),
            ("S_088", "📁 Ordner durchsuchen …"),
            ("S_089", "Wähle eine Quelle. Bei „Ordner“ gilt jeder Unterordner als ein Spiel (z. B. D:\\Games)."),
            ("S_090", "Hinzufügen"),
            ("S_091", "Alle"),
            ("S_092", "Keine"),
        };

        /// <summary>
        /// Lookups use the dictionary's default ordinal, case-sensitive comparison, so a key must
        /// match character for character. "Sicherung" and "Sicherung erstellen" are separate
        /// entries. Changing a space, dash, ellipsis or the double space after an emoji in the
        /// German text silently loses its translation and shows German in English mode.
        /// </summary>
        public static string T(string de)
        {
            // The language check comes first, so in German mode the table is never consulted and
            // the input comes back as is. Example with Language "en": T("Abbrechen") gives
            // "Cancel", while T("Fortsetzen") has no entry and stays "Fortsetzen". In English mode
            // the argument must be non-null, because Dictionary lookups reject a null key.
            return Language == "en" && En.TryGetValue(de, out var t) ? t : de;
        }

        /// <summary>
        /// The format string is translated first and only then filled in, so a German entry and its
        /// English counterpart must use the same placeholder numbers. Example in English: F("{0}
        /// Std {1} Min", 2, 5) finds "{0} h {1} min" and yields "2 h 5 min". Format specifiers
        /// travel with the translation, which is how a date prints as dd.MM.yyyy in German but
        /// yyyy-MM-dd in English. Formatting uses the current culture, and passing fewer arguments
        /// than placeholders throws FormatException.
        /// </summary>
        public static string F(string de, params object[] args)
            => string.Format(T(de), args);

        /// <summary>Sprache setzen und die XAML-Texte neu wirksam machen.</summary>
        public static void Apply(string? setting)
        {
            // Language must be stored before the loop because T reads it. With the order reversed,
            // the resources would receive the previous language's texts. The raw setting is
            // resolved here, so "system" or null becomes "de" or "en" before it is stored.
            Language = Resolve(setting);
            // Requires a running WPF Application, since Application.Current is null before one
            // exists. LoadSaved, by contrast, reads the setting without touching the application.
            var res = Application.Current.Resources;
            // Each XamlTexts entry pairs a resource key such as "S_020" with its German text, and
            // that German text is also the En key. In English, "S_020" therefore receives "▶
            // START GAME"; in German it receives the text unchanged. Assigning through the indexer
            // adds or replaces, so Apply can run again on each language change. Elements that look
            // these keys up dynamically see the new strings, while values read once earlier keep
            // the old text.
            foreach (var (key, de) in XamlTexts)
                res[key] = T(de);
        }

        // ---------------------------------------------------------------
        // Tabelle Deutsch -> Englisch
        // ---------------------------------------------------------------
        private static readonly Dictionary<string, string> En = new Dictionary<string, string>
        {
            // Einstellungen-Farben
            { "Automatisch", "Automatic" },
            { "Einzelne Schriftfarben", "Individual text colors" },
            { "Titel und Namen", "Titles and names" },
            { "Beschriftungen", "Labels" },
            { "Infotexte (Spielinfo, Beschreibung)", "Info texts (play info, description)" },
            { "Button-Beschriftung", "Button text" },
            { "Leer = wie die Schriftfarbe oben", "Empty = same as the text color above" },
            // Hauptfenster
            { "Spiele durchsuchen", "Search games" },
            { "Sortierung", "Sort by" },
            { "Hinzugefügt", "Date added" },
            { "Zuletzt gespielt", "Recently played" },
            { "Meist gespielt", "Most played" },
            { "Spielzeit", "Play time" },
            { "Bewertung", "Rating" },
            { "★ Favoriten", "★ Favorites" },
            { "＋ Spiel", "＋ Game" },
            { "☰ Mehr", "☰ More" },
            { "🔎  Spiele automatisch suchen …", "🔎  Find games automatically …" },
            { "💾  Sicherung erstellen …", "💾  Create backup …" },
            { "📂  Sicherung wiederherstellen …", "📂  Restore backup …" },
            { "⚙ Einstellungen", "⚙ Settings" },
            { "❓ Hilfe", "❓ Help" },
            { "Meine Spiele", "My games" },
            { "Noch keine Spiele hinzugefügt", "No games added yet" },
            { "Rubrik", "Category" },
            { "Notizen", "Notes" },
            { "▶  SPIEL STARTEN", "▶  START GAME" },
            { "☆ Zu Favoriten", "☆ Add to favorites" },
            { "★ Aus Favoriten entfernen", "★ Remove from favorites" },
            { "🔍 Cover suchen (Internet)", "🔍 Find cover (internet)" },
            { "Bild ändern", "Change image" },
            { "📁 Bilder-Ordner öffnen", "📁 Open images folder" },
            { "Entfernen", "Remove" },
            // Dialoge allgemein
            { "Einstellungen", "Settings" },
            { "Abbrechen", "Cancel" },
            { "Speichern", "Save" },
            { "📝 Beschreibung ändern …", "📝 Edit description …" },
            { "Beschreibung", "Description" },
            { "Beschreibung (ein paar Sätze, leer = keine Beschreibung)", "Description (a few sentences, empty = no description)" },
            // Komplettansicht/Anzeige
            { "Komplettansicht (alle Spiele als Kacheln)", "Full view (all games as tiles)" },
            { "Zeigt alle Spiele auf einmal, nach Rubriken sortiert. Klick wählt ein Spiel aus, Doppelklick startet es.", "Shows all games at once, sorted by category. Click selects a game, double-click starts it." },
            { "Kachelgröße", "Tile size" },
            { "Klein", "Small" },
            { "Mittel", "Medium" },
            { "Groß", "Large" },
            { "Bildanpassung", "Image fit" },
            { "Automatisch (alle gleich groß)", "Automatic (all the same size)" },
            { "Originalformat (ganz anzeigen)", "Original format (show whole image)" },
            { "Schriftart", "Font" },
            { "Standard (Segoe UI)", "Default (Segoe UI)" },
            { "Handschrift (Ink Free)", "Handwriting (Ink Free)" },
            { "Schreibschrift (Segoe Script)", "Script (Segoe Script)" },
            { "Kalligrafie (Lucida Handwriting)", "Calligraphy (Lucida Handwriting)" },
            { "Rubriken in der Komplettansicht anzeigen", "Show categories in full view" },
            { "Nach oben", "Move up" },
            { "Nach unten", "Move down" },
            { "Rubrikfarbe wählen", "Choose category color" },
            { "Standardfarbe", "Default color" },
            { "Rubrik-Überschriften (A = Standard)", "Category headings (A = default)" },
            { "Einzelne Rubriken können oben in der Rubrikliste über das Farbfeld eine eigene Farbe bekommen.", "Individual categories can get their own color above in the category list via the color box." },
            { "Reihenfolge der Rubriken", "Category order" },
            { "FPS anzeigen (Fußzeile)", "Show FPS (footer)" },
            { "Zeigt die Bildrate der Programmoberfläche unten rechts an.", "Shows the frame rate of the program window at the bottom right." },
            { "Hintergrundfarben", "Background colors" },
            { "Fenster (Hex-Wert oder Farbfeld)", "Window (hex value or color swatch)" },
            { "Panels, Kopf- und Fußzeile", "Panels, header and footer" },
            { "Schriftfarbe (A = automatisch passend zum Hintergrund)", "Text color (A = automatically matches the background)" },
            { "Hex-Wert wie #FFE66D eintippen. Leer = automatisch", "Type a hex value like #FFE66D. Empty = automatic" },
            { "Achtung: Diese Schrift ist auf der gewählten Panelfarbe schlecht lesbar.", "Warning: this text color is hard to read on the chosen panel color." },
            { "Fenster-Transparenz", "Window transparency" },
            { "Hintergrundbild", "Background image" },
            { "Bild wählen…", "Choose image…" },
            { "Bild-Transparenz (Deckkraft des Bildes)", "Image transparency (opacity of the image)" },
            { "Panel-Deckkraft (niedriger = Bild scheint durch)", "Panel opacity (lower = image shows through)" },
            { "Standardfarben", "Default colors" },
            { "Änderungen sind sofort sichtbar. Bei „A“ passt sich die Schrift automatisch an (z. B. dunkel bei Weiß).", "Changes are visible immediately. With “A” the text color adapts automatically (e.g. dark on white)." },
            { "© 2027 Taltelio Calnovel. Alle Rechte vorbehalten. Weitergabe und Veröffentlichung sind nicht gestattet.", "© 2027 Taltelio Calnovel. All rights reserved. Sharing and publishing are not permitted." },
            // Hilfe
            { "Sprache", "Language" },
            { "Hilfe und Kontakt", "Help and contact" },
            { "Hilfe", "Help" },
            { "Anleitung", "Manual" },
            { "Das Benutzerhandbuch mit Bildern und Schritt-für-Schritt-Erklärungen öffnet sich als PDF.", "The user manual with pictures and step-by-step instructions opens as a PDF (currently available in German only)." },
            { "📖  Anleitung öffnen", "📖  Open manual" },
            { "Kontakt", "Contact" },
            { "E-Mail:", "Email:" },
            { "✉  E-Mail schreiben", "✉  Write an email" },
            { "Adresse kopieren", "Copy address" },
            { "Bei Problemen", "If you have problems" },
            { "Gab es eine Fehlermeldung? Öffne den Datenordner und hänge die Datei crash.log an deine E-Mail, falls sie dort liegt.", "Was there an error message? Open the data folder and attach the file crash.log to your email, if it is there." },
            { "📁  Datenordner öffnen", "📁  Open data folder" },
            { "Game Explorer by Taltelio.Calnovel@2027 · Version 4.0\n© 2027 Taltelio Calnovel. Alle Rechte vorbehalten.", "Game Explorer by Taltelio.Calnovel@2027 · Version 4.0\n© 2027 Taltelio Calnovel. All rights reserved." },
            { "Schließen", "Close" },
            // Aktivierung
            { "Game Explorer – Aktivierung", "Game Explorer – Activation" },
            { "Version", "Version" },
            { "🔑  Seriencode eingeben …", "🔑  Enter serial code …" },
            { "Registrierte Version", "Registered version" },
            { "Testversion abgelaufen", "Trial expired" },
            { "Testversion", "Trial version" },
            { "Nur in der registrierten Version. Seriencode im Menü Hilfe eingeben.", "Registered version only. Enter your serial code in the Help menu." },
            { "Die Sicherung gibt es nur in der registrierten Version.\n\nDen Seriencode gibst du im Menü Hilfe ein.", "Backup is available in the registered version only.\n\nEnter your serial code in the Help menu." },
            { "1 Tag", "1 day" },
            { "{0} Tage", "{0} days" },
            { "{0} Std.", "{0} h" },
            { "Testversion – noch {0}", "Trial version – {0} left" },
            { "Willkommen! Du kannst Game Explorer {0} Tage lang voll testen.\n\nDen Seriencode gibst du später im Menü Hilfe ein.", "Welcome! You can test Game Explorer with all features for {0} days.\n\nYou can enter your serial code later in the Help menu." },
            { "Die {0} Tage Testzeit sind abgelaufen. Bitte gib deinen Seriencode ein, um Game Explorer weiter zu nutzen.", "The {0}-day trial has ended. Please enter your serial code to keep using Game Explorer." },
            { "Gib hier deinen Seriencode ein, um die Vollversion freizuschalten.", "Enter your serial code here to unlock the full version." },
            { "Button-Farbe (A = Standard)", "Button color (A = default)" },
            { "Hex-Wert wie #3B6EA8 eintippen. Leer = Standard", "Type a hex value like #3B6EA8. Empty = default" },
            { "Willkommen!", "Welcome!" },
            { "Bitte gib beim ersten Start deinen Seriencode ein, um Game Explorer zu aktivieren.", "Please enter your serial code on first start to activate Game Explorer." },
            { "Beispiel: GAME-ABCD-EFGH-JKLM", "Example: GAME-ABCD-EFGH-JKLM" },
            { "© 2027 Taltelio Calnovel – Eigentum des Urhebers. Weitergabe und Veröffentlichung sind nicht gestattet.", "© 2027 Taltelio Calnovel – property of the author. Sharing and publishing are not permitted." },
            { "Aktivieren", "Activate" },
            { "Beenden", "Exit" },
            { "Cover suchen", "Find cover" },
            { "🔍 Suchen", "🔍 Search" },
            { "Tipp: Mit dem englischen Namen findet man oft mehr.", "Tip: searching with the English name often finds more." },
            { "Übernehmen", "Apply" },
            { "🌐 Google-Bildersuche", "🌐 Google image search" },
            { "📋 Aus Zwischenablage", "📋 From clipboard" },
            { "Spiele automatisch suchen", "Find games automatically" },
            { "🎮 Steam-Spiele suchen", "🎮 Find Steam games" },
            { "📁 Ordner durchsuchen …", "📁 Search folder …" },
            { "Wähle eine Quelle. Bei „Ordner“ gilt jeder Unterordner als ein Spiel (z. B. D:\\Games).", "Choose a source. With “Folder”, every subfolder counts as one game (e.g. D:\\Games)." },
            { "Hinzufügen", "Add" },
            { "Alle", "All" },
            { "Keine", "None" },

            // ---------- Meldungen & Fenstertitel ----------
            { "Keine Spiele in den gewählten Rubriken", "No games in the selected categories" },
            { "Spiel aus der Liste auswählen", "Select a game from the list" },
            { "{0} Spiel(e)", "{0} game(s)" },
            { "{0} Stern(e)", "{0} star(s)" },
            { "Sicherung", "Backup" },
            { "Sicherung erstellen", "Create backup" },
            { "Sicherung (*.zip)|*.zip", "Backup (*.zip)|*.zip" },
            { "GameExplorer_Sicherung_{0:yyyy-MM-dd}.zip", "GameExplorer_Backup_{0:yyyy-MM-dd}.zip" },
            { "Sicherung gespeichert:\n{0}\n\nEnthalten: {1} Spiel(e), Einstellungen und Bilder.", "Backup saved:\n{0}\n\nContains: {1} game(s), settings and images." },
            { "Die Sicherung ist fehlgeschlagen:\n", "The backup failed:\n" },
            { "Sicherung auswählen", "Choose backup" },
            { "Die aktuelle Spieleliste und die Einstellungen werden durch die Sicherung ersetzt.\n\nFortfahren?", "The current game list and settings will be replaced by the backup.\n\nContinue?" },
            { "Sicherung wiederherstellen", "Restore backup" },
            { "Wiederhergestellt: {0} Spiel(e).", "Restored: {0} game(s)." },
            { "Die Wiederherstellung ist fehlgeschlagen:\n", "The restore failed:\n" },
            { "Keine Beschreibung vorhanden.", "No description available." },
            { "Spiel oder Anwendung auswählen", "Choose game or application" },
            { "Programme (*.exe)|*.exe|Alle Dateien (*.*)|*.*", "Programs (*.exe)|*.exe|All files (*.*)|*.*" },
            { "Die Programmdatei wurde nicht gefunden.", "The program file was not found." },
            { "Startfehler", "Launch error" },
            { "„{0}“ aus der Liste entfernen?", "Remove “{0}” from the list?" },
            { "Bitte zuerst ein Spiel auswählen.", "Please select a game first." },
            { "Vorschaubild auswählen", "Choose preview image" },
            { "Bilder|*.jpg;*.jpeg;*.png;*.bmp;*.webp|Alle Dateien|*.*", "Images|*.jpg;*.jpeg;*.png;*.bmp;*.webp|All files|*.*" },
            { "Bilder-Ordner", "Images folder" },
            { "Noch nie gespielt", "Never played" },
            { "Gespielt: {0} Mal", "Played: {0} time(s)" },
            { "  ·  Zuletzt: {0:dd.MM.yyyy}", "  ·  Last: {0:yyyy-MM-dd}" },
            { "Spielzeit: ", "Play time: " },
            { "{0} Std {1} Min", "{0} h {1} min" },
            { "{0} Min", "{0} min" },
            { "Ego-Shooter", "First-person shooter" },
            { "Strategie", "Strategy" },
            { "Rennspiele", "Racing" },
            { "Ohne Rubrik", "No category" },
            { "(kein Bild)", "(no image)" },
            { "Hintergrundbild auswählen", "Choose background image" },
            { "Die Anleitung ({0}) wurde im Programmordner nicht gefunden.\n\nBitte installiere das Programm neu oder schreibe an {1}.", "The manual ({0}) was not found in the program folder.\n\nPlease reinstall the program or write to {1}." },
            { "Die Anleitung konnte nicht geöffnet werden:\n", "The manual could not be opened:\n" },
            { "\n\nTipp: Du brauchst ein Programm, das PDF-Dateien öffnet (z. B. Microsoft Edge).", "\n\nTip: you need a program that opens PDF files (e.g. Microsoft Edge)." },
            { "Es ist kein E-Mail-Programm eingerichtet. Kopiere die Adresse und schreibe in deinem Postfach.", "No email program is set up. Copy the address and write from your mailbox." },
            { "E-Mail-Adresse kopiert.", "Email address copied." },
            { "Kopieren nicht möglich. Markiere die Adresse und kopiere sie mit Strg + C.", "Copying failed. Select the address and copy it with Ctrl + C." },
            { "Datenordner", "Data folder" },
            { "Dieser Seriencode ist ungültig. Bitte prüfe die Eingabe.", "This serial code is invalid. Please check your input." },
            { "Der Code konnte nicht gespeichert werden: ", "The code could not be saved: " },
            { "Suche läuft …", "Searching …" },
            { "Nichts gefunden. Versuche den englischen Namen, oder nutze die Google-Bildersuche bzw. die Zwischenablage.", "Nothing found. Try the English name, or use the Google image search or the clipboard." },
            { "{0} Treffer – Cover anklicken und „Übernehmen“ (oder Doppelklick).", "{0} result(s) – click a cover and press “Apply” (or double-click)." },
            { "Die Suche ist fehlgeschlagen (Internetverbindung?). Du kannst stattdessen die Google-Bildersuche nutzen.", "The search failed (internet connection?). You can use the Google image search instead." },
            { "Bitte zuerst ein Cover aus der Liste anklicken.", "Please click a cover in the list first." },
            { "Speichern fehlgeschlagen: ", "Saving failed: " },
            { "Im Browser: Bild mit Rechtsklick → „Bild kopieren“, dann hier auf „Aus Zwischenablage“ klicken.", "In the browser: right-click the image → “Copy image”, then click “From clipboard” here." },
            { "Browser konnte nicht geöffnet werden: ", "The browser could not be opened: " },
            { "Bild wird geladen …", "Loading image …" },
            { "Unter dieser Adresse wurde kein Bild gefunden.", "No image was found at this address." },
            { "In der Zwischenablage ist kein Bild. Kopiere ein Bild (Rechtsklick → „Bild kopieren“) und versuche es erneut.", "There is no image on the clipboard. Copy an image (right-click → “Copy image”) and try again." },
            { "Zwischenablage konnte nicht gelesen werden: ", "The clipboard could not be read: " },
            { "Steam-Spiele werden gesucht …", "Searching for Steam games …" },
            { "Es wurden keine (neuen) Steam-Spiele gefunden. Ist Steam installiert?", "No (new) Steam games were found. Is Steam installed?" },
            { "Suche fehlgeschlagen: ", "Search failed: " },
            { "Ordner mit Spielen auswählen", "Choose folder with games" },
            { "Ordner wird durchsucht … (kann bei großen Ordnern etwas dauern)", "Searching folder … (can take a while for large folders)" },
            { "In diesem Ordner wurden keine (neuen) Spiele gefunden.", "No (new) games were found in this folder." },
            { "{0} neue(s) Spiel(e) gefunden. Haken entfernen, was nicht dazu soll, dann „Hinzufügen“.", "{0} new game(s) found. Untick what should not be added, then press “Add”." },
            { "Es ist nichts ausgewählt.", "Nothing is selected." },
            { "Unerwarteter Fehler:\n\n{0}\n\nDetails: {1}", "Unexpected error:\n\n{0}\n\nDetails: {1}" }
        };
    }

    /// <summary>Übersetzt Rubrikennamen für die Anzeige; die Dateien bleiben deutsch.</summary>
    public class CategoryNameConverter : IValueConverter
    {
        /// <summary>
        /// Null and non-string values become an empty string before the lookup, so T never receives
        /// null. The empty string has no entry and comes back empty. Category names with an entry,
        /// such as "Strategie" or "Ohne Rubrik", show as "Strategy" or "No category" in English.
        /// User-made names without an entry appear unchanged in both languages. The language is
        /// read when the conversion runs, so a binding shows a new language only after it converts
        /// again.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => Loc.T(value as string ?? "");
        /// <summary>
        /// Conversion works in one direction only: a displayed English name is never mapped back to
        /// the stored German name. A binding that tries to write a value back gets
        /// NotSupportedException, so the converter suits one-way bindings only.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotSupportedException();
    }
}
