// Stand-in for the farm database valtedor_btr.sdf that the transfer server hands out: writes a small sample farm
// from the app's models (src/Models), for the tests and for the start script to put on the server stand-in.
// Opened like src/Data/Database.cs (DateTime columns as ticks). Dates relative to today: the litter dates in
// valtedor_skProd/bel/abf and GebDat are ISO text (DateTime.TryParse reads them, and the report's JULIANDAY(DATETIME(x))
// needs them), valtedor_AfETier.WurfDat is dd.MM.yyyy (Tier.GetTierListZucht rebuilds ISO from it with SUBSTR),
// valtedor_SaKond.SauKoDat is dd.MM.yyyy (matched against the entered date). Open litter dates are NULL, not "".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using SQLite;
using zaldeTec.Models;

namespace zaldeTec.Host;

public static class SampleFarm
{
    public const int Btrnr = 276001;
    public const string BtrName = "Musterhof Sommer";

    // DSaID, Sau, Status_aktuell (1 Zuchtläufer, 2 abgesetzt, 3 belegt, 4 ferkelführend, 5 Abgang),
    // litters including the current one, days since the status event (birth for a Zuchtläufer), nurse sow
    static readonly (int Id, string Sau, int Status, int Litters, int Days, bool Amme)[] Sows =
    {
        (1, "1101", 1, 0, 240, false), (2, "1102", 1, 0, 215, false),
        (3, "1201", 2, 3, 5, false), (4, "1202", 2, 1, 1, false),
        (5, "1301", 3, 3, 40, false), (6, "1302", 3, 2, 25, false), (7, "1303", 3, 2, 2, false), (8, "1304", 3, 1, 112, false),
        (9, "1401", 4, 4, 25, false), (10, "1402", 4, 2, 8, false), (11, "1403", 4, 3, 30, true),
        (12, "1501", 5, 5, 60, false),
    };

    static readonly string[] StatusText = { "", "Zuchtläufer", "abgesetzt", "belegt", "ferkelführend", "Abgang" };

    // code list Ident -> "code text|code text|..."
    static readonly (string Ident, string Rows)[] CodeLists =
    {
        ("K_20", "1 Gute Duldung|2 Schlechte Duldung|3 Nachbelegung"),
        ("K_30", "1 Geburtshilfe|2 Oxytocin gegeben|3 MMA"),
        ("K_40", "1 Gute Kondition|2 Mager|3 Lahm"),
        ("T_KA", "1 Ohne Befund|2 Nachkontrolle"),
        ("V_01", "1 Erdrückt|2 Kümmerer|3 Durchfall|4 Sonstige"),
        ("A_01", "1 Spreizer|2 Binneneber|3 Bruch"),
        ("B_01", "1 Station Nord|2 Station Süd|3 Betrieb"),
        ("B_02", "1 Bucht 1|2 Bucht 2|3 Bucht 3"),
        ("B_03", "1 Müller|2 Schmidt|3 Tierarzt Weber"),
        ("X_BA", "1 KB|2 Natursprung"),
        ("E_01", "6 DL|8 DE|12 Pi|20 DLxDE"),
        ("B_CS", "1 sehr mager|2 mager|3 ideal|4 fett|5 sehr fett"),
        ("A__K", "1 Schlachthof Nord|2 Viehhandel Meier|3 Zuchtverband Süd"),
        ("T_01", "1 Beinschwäche|2 Zu leicht|3 Zitzenfehler"),
        ("S_05", "1 Fruchtbarkeit|2 Fundament|3 Alter|4 Verendet"),
        ("T_03", "1 Hofmann|2 Becker"),
        ("B_BX", "1 Deckstall|2 Wartestall|3 Abferkelstall|4 Eingliederung"),
        ("B_08", "1 ml|2 g|3 Stück"),
        ("B_07", "1 i.m.|2 oral|3 s.c."),
        ("T_11", "10 Verkauf Mast|20 Schlachtung|96 Verk.als Zucht"),
    };

    public static void Write(string path, bool withZucht = true)
    {
        if (File.Exists(path))
            File.Delete(path);
        using var db = new SQLiteConnection(path, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create, true);
        DateTime today = DateTime.Today;
        string Iso(DateTime d) => d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        string De(DateTime d) => d.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture);
        // a new row with every string column "" (the screens call Trim/Length on them), then filled in
        T Row<T>(Action<T> fill) where T : new()
        {
            var row = new T();
            foreach (var p in typeof(T).GetProperties().Where(p => p.PropertyType == typeof(string) && p.CanWrite))
                p.SetValue(row, "");
            fill(row);
            return row;
        }
        void Table<T>(IEnumerable<T> rows) where T : new()
        {
            db.CreateTable<T>();
            db.InsertAll(rows.ToList(), typeof(T));
        }

        var skSauen = new List<valtedor_skSauen>();
        var stamm = new List<valtedor_StammSau>();
        var prod = new List<valtedor_skProd>();
        var bel = new List<valtedor_bel>();
        var abf = new List<valtedor_abf>();
        var abs = new List<valtedor_abs>();
        string[] boars = { "40123", "701", "40456", "702" };
        foreach (var s in Sows)
        {
            DateTime evt = today.AddDays(-s.Days);
            // BelDat of the current litter; earlier litters are one 148-day cycle apart
            DateTime bel0 = s.Status switch { 3 => evt, 4 => evt.AddDays(-115), _ => evt.AddDays(-143) };
            DateTime geb = s.Status == 1 ? evt : bel0.AddDays(-(s.Litters - 1) * 148 - 240);
            int farrowed = s.Status == 3 ? s.Litters - 1 : s.Litters;
            valtedor_skProd last = null;
            for (int j = 1; j <= s.Litters; j++)
            {
                DateTime b = bel0.AddDays(-(s.Litters - j) * 148);
                bool current = j == s.Litters;
                bool born = !(current && s.Status == 3), weaned = !(current && (s.Status == 3 || s.Status == 4));
                DateTime w = b.AddDays(114 + j % 3), a = w.AddDays(26 + j % 3);
                if (current && s.Status == 4) w = evt;
                if (current && (s.Status == 2 || s.Status == 5)) { a = evt; w = evt.AddDays(-28); }
                int leb = born ? 11 + (s.Id + j) % 5 : 0, verl = born ? 1 + j % 2 : 0;
                last = Row<valtedor_skProd>(p =>
                {
                    p.DSaID = s.Id; p.BelNr = j; p.BelDat = Iso(b);
                    p.Eber1Nr = boars[(s.Id + j) % 4]; p.Eber1Herk = p.Eber1Nr == "701" ? "8" : "12";
                    if (j % 2 == 0 && born) { p.Eber2Nr = p.Eber1Nr == "40456" ? "40123" : "40456"; p.Eber2Herk = "12"; }
                    p.Gruppe = $"{b:yyyy}{ISOWeek.GetWeekOfYear(b)}"; p.KbTech = "1";
                    p.TKErg_Akt = born || s.Days >= 21 ? "1" : "";
                    p.WurfDat = born ? Iso(w) : null; p.AbsDat = weaned ? Iso(a) : null;
                    p.leb = leb; p.tot = born ? (s.Id + j) % 3 : 0; p.Verl = verl; p.Anom = born ? "0" : "";
                    p.zuges = weaned ? "0" : ""; p.wegges = weaned ? "0" : "";
                    p.abg = weaned ? (leb - verl).ToString() : ""; p.ABT_URT = weaned ? (a - w).Days.ToString() : "";
                    p.Belkom1 = j == 1 ? "1" : ""; p.Abfkom1 = born && j % 2 == 0 ? "1" : ""; p.Abskom1 = weaned && j == 1 ? "1" : "";
                });
                prod.Add(last);
            }
            skSauen.Add(Row<valtedor_skSauen>(x =>
            {
                x.DSaID = s.Id; x.Sau = s.Sau; x.Trp = "8" + s.Sau.Substring(1); x.IdentNr = "2760912" + s.Sau; x.Ohrm = "5" + s.Sau;
                x.Herk = "DLxDE"; x.WurfNr = farrowed; x.Ampelwert = s.Id % 7 + 1; x.IndexSK = 100 + s.Id * 1.5f;
                x.PRT_W = 2.3f; x.leb_W = farrowed > 0 ? 13.1f : 0; x.leb_J = farrowed > 0 ? 30.2f : 0; x.abg_J = farrowed > 0 ? 28.4f : 0;
                x.Status = StatusText[s.Status]; x.StatTag = s.Status == 1 ? 30 : s.Days; x.GebDat = Iso(geb);
                x.ZitzenLinks = 7; x.ZitzenRechts = 7; x.ZWAktuell = (100 + s.Id * 2).ToString();
            }));
            stamm.Add(Row<valtedor_StammSau>(x =>
            {
                x.DSaID = s.Id; x.Sau = s.Sau; x.Trp = "8" + s.Sau.Substring(1); x.Identnr = "2760912" + s.Sau; x.Herk = 20;
                x.WurfNr = farrowed; x.Status = s.Status; x.BelNr = s.Litters; x.Status_aktuell = s.Status;
                x.Status_davor = new[] { 0, 0, 4, s.Litters > 1 ? 2 : 1, 3, 2 }[s.Status];
                x.ProdDat_davor = s.Status == 1 ? geb : bel0; x.Kennz_kue_Amme = s.Amme ? 1 : 0;
                x.Standort_CodeNr = new[] { 0, s.Id == 1 ? 4 : 1, 1, 2, 3, 0 }[s.Status];
            }));
            if (s.Status == 3 || s.Status == 4)
                bel.Add(Row<valtedor_bel>(x =>
                {
                    x.DSaID = s.Id; x.BelDat = last.BelDat; x.Eber1Nr = last.Eber1Nr; x.Eber1BesSt = last.Eber1Nr.StartsWith("70") ? "3" : "1";
                    x.Eber1BesArt = last.Eber1Nr.StartsWith("70") ? 2 : 1; x.Eber1Herk = last.Eber1Herk; x.Eber1Anz = 1;
                    if (last.Eber2Nr.Length > 0) { x.Eber2Nr = last.Eber2Nr; x.Eber2BesSt = "1"; x.Eber2BesArt = 1; x.Eber2Herk = last.Eber2Herk; x.Eber2Anz = 1; }
                    x.Gruppe = last.Gruppe; x.KbTech = "1"; x.Bucht = "2";
                    if (s.Id == 7) { x.Eber2Nr = "40456"; x.Eber2BesSt = "2"; x.Eber2BesArt = 1; x.Eber2Herk = "12"; x.Eber2Anz = 1; x.Eber3Nr = "40123"; x.Eber3BesSt = "1"; x.Eber3BesArt = 1; x.Eber3Herk = "12"; x.Eber3Anz = 1; } // sow 1303: three services
                    if (s.Status == 4 || s.Days >= 21) { x.TK1Dat = bel0.AddDays(21); x.TK1Erg = 1; }
                    x.DatDavor = bel0.AddDays(-5); x.StatDavor = "2";
                }));
            if (s.Status == 4)
                abf.Add(Row<valtedor_abf>(x =>
                {
                    x.DSaID = s.Id; x.WurfDat = last.WurfDat; x.leb = last.leb; x.tot = last.tot; x.Mumien = s.Id % 2;
                    x.DatDavor = bel0; x.Startdavor = "3";
                }));
            if (s.Status == 2)
                abs.Add(Row<valtedor_abs>(x =>
                {
                    x.DSaID = s.Id; x.AbsDat = evt; x.abs = int.Parse(last.abg); x.absw = int.Parse(last.abg) / 2;
                    x.DatDavor = evt.AddDays(-28); x.StartDavor = 4;
                }));
        }

        // sow 1601 (DSaID 13): only in valtedor_skSauen, its number stored with spaces around it
        skSauen.Add(Row<valtedor_skSauen>(x => { x.DSaID = 13; x.Sau = " 1601 "; x.IdentNr = "27609121601"; }));

        Table(new[] { Row<valtedor_Betrieb>(b => { b.Btrnr = Btrnr; b.Name = BtrName; }) });
        Table(skSauen);
        Table(stamm);
        Table(prod);
        Table(bel);
        Table(abf);
        Table(abs);
        // sow 1401 (DSaID 9): losses, a transfer to sow 1402 (DSaID 10) and an anomaly in the downloaded tables
        Table(new[] { Row<valtedor_verl>(x => { x.DSaID = 9; x.Verl1Anz = 1; x.Verl1Code = 1; x.Verl2Anz = 1; x.Verl2Code = 3; }) });
        Table(new[] { Row<valtedor_vers>(x => { x.DSaID = 9; x.Vers1Anz = 2; x.Vers1SauIntern = 10; }) });
        // sow 1403 (DSaID 11): all ten anomaly slots filled
        Table(new[]
        {
            Row<valtedor_anom>(x => { x.DSaID = 9; x.Anom1Anz = 1; x.Anom1Code = 1; }),
            Row<valtedor_anom>(x =>
            {
                x.DSaID = 11; x.Anom1Anz = 1; x.Anom1Code = 1; x.Anom2Anz = 1; x.Anom2Code = 2; x.Anom3Anz = 1; x.Anom3Code = 3;
                x.Anom4Anz = 2; x.Anom4Code = 1; x.Anom5Anz = 2; x.Anom5Code = 2; x.Anom6Anz = 2; x.Anom6Code = 3; x.Anom7Anz = 3; x.Anom7Code = 1;
                x.Anom8Anz = 3; x.Anom8Code = 2; x.Anom9Anz = 3; x.Anom9Code = 3; x.Anom10Anz = 4; x.Anom10Code = 2;
            }),
        });
        Table(new[]
        {
            Row<valtedor_SaKond>(x => { x.DSaID = 3; x.SauKoDat = De(today); x.Gewicht = "235"; x.BCS = 3; x.Speck1 = "17"; x.Speck2 = "18"; x.ZiLi = 7; x.ZiRe = 7; x.KTemperatur1 = "38,6"; }),
            Row<valtedor_SaKond>(x => { x.DSaID = 5; x.SauKoDat = De(today.AddDays(-30)); x.Gewicht = "250"; x.BCS = 4; x.Speck1 = "21"; x.Speck2 = "22"; }),
        });
        Table(CodeLists.SelectMany(l => l.Rows.Split('|').Select(r => Row<valtedor_Codes>(c =>
        {
            c.Ident = l.Ident; c.Code = int.Parse(r.Split(' ')[0]); c.Text = r.Substring(r.IndexOf(' ') + 1); c.DaCode = c.Code.ToString();
        }))));
        Table(new[]
        {
            Row<valtedor_StammEber>(x => { x.Eber = "701"; x.Herk = 8; x.BesArt = 2; }),
            Row<valtedor_StammEber>(x => { x.Eber = "702"; x.Herk = 12; x.BesArt = 2; }),
        });
        // Scancode_valtedor = the whole 16-digit scan code the boar field reads (BarcodeEberStelligkeit 16)
        Table(new[]
        {
            Row<valtedor_kbeber>(x => { x.Eber = "40123"; x.Herk = "12"; x.BesStation = "1"; x.Scancode = "4012345678901234"; x.Scancode_valtedor = "4012345678901234"; }),
            Row<valtedor_kbeber>(x => { x.Eber = "40456"; x.Herk = "12"; x.BesStation = "2"; x.Scancode = "4045678901234567"; x.Scancode_valtedor = "4045678901234567"; }),
            Row<valtedor_kbeber>(x => { x.Eber = "50789"; x.Herk = "20"; x.BesStation = "1"; }),
        });
        Table(new[]
        {
            Row<valtedor_arz1>(x => { x.Kuerzel = "AMOX"; x.Text = "Amoxicillin 15%"; x.Wartezeit = 28; x.MengenEinh = 1; x.VerabrArt = 1; }),
            Row<valtedor_arz1>(x => { x.Kuerzel = "OXY"; x.Text = "Oxytocin"; x.Wartezeit = 0; x.MengenEinh = 1; x.VerabrArt = 1; }),
            Row<valtedor_arz1>(x => { x.Kuerzel = "META"; x.Text = "Metacam 20 mg/ml"; x.Wartezeit = 5; x.MengenEinh = 1; x.VerabrArt = 3; }),
            Row<valtedor_arz1>(x => { x.Kuerzel = "ELEK"; x.Text = "Elektrolyt Pulver"; x.Wartezeit = 0; x.MengenEinh = 2; x.VerabrArt = 2; }),
        });
        Table(new[]
        {
            Row<valtedor_arz2>(x => { x.Kuerzel = "MMA"; x.Text = "MMA Behandlung"; x.Wartezeit = 28;
                x.Arz1_Kuerzel = "AMOX"; x.Arz1_MengeT = 10; x.Arz1_MengenEinh = 1; x.Arz1_VerabrArt = 1;
                x.Arz2_Kuerzel = "OXY"; x.Arz2_MengeT = 2; x.Arz2_MengenEinh = 1; x.Arz2_VerabrArt = 1; }),
            Row<valtedor_arz2>(x => { x.Kuerzel = "LAHM"; x.Text = "Lahmheit"; x.Wartezeit = 5;
                x.Arz1_Kuerzel = "META"; x.Arz1_MengeT = 5; x.Arz1_MengenEinh = 1; x.Arz1_VerabrArt = 3; }),
        });
        Table(new[]
        {
            Row<valtedor_arz3>(x => { x.BelegNr = "R1001"; x.BelegDat = today.AddDays(-30); x.LfdNr = 1; x.ArzKuerzel = "AMOX"; x.MengenEinh = 1; x.Menge = 250; x.Verbrauch = 60; }),
            Row<valtedor_arz3>(x => { x.BelegNr = "R1001"; x.BelegDat = today.AddDays(-30); x.LfdNr = 2; x.ArzKuerzel = "OXY"; x.MengenEinh = 1; x.Menge = 100; x.Verbrauch = 14; }),
            Row<valtedor_arz3>(x => { x.BelegNr = "R1002"; x.BelegDat = today.AddDays(-10); x.LfdNr = 1; x.ArzKuerzel = "META"; x.MengenEinh = 1; x.Menge = 100; x.Verbrauch = 25; }),
        });
        Table(new[]
        {
            Row<valtedor_LZuchtArtikel>(x => { x.ArtikelNr = "100"; x.Name = "Jungsau DLxDE"; }),
            Row<valtedor_LZuchtArtikel>(x => { x.ArtikelNr = "200"; x.Name = "Jungeber Pi"; }),
        });
        if (withZucht)
        {
            // ETierIntern, sex, age in days; inside the default age window 140-170 (and 150-180): 7001-7004, 7008, 7009
            var young = new (int Id, string Sex, int Age)[]
            {
                (7001, "W", 155), (7002, "W", 160), (7003, "W", 165), (7004, "W", 157), (7005, "W", 158),
                (7006, "W", 120), (7007, "W", 200), (7008, "M", 152), (7009, "M", 162),
            };
            Table(young.Select(t => Row<valtedor_AfETier>(x =>
            {
                DateTime wurf = today.AddDays(-t.Age);
                x.ETierIntern = t.Id; x.Zuchtprogramm = "1"; x.MutterId = "2760912" + (t.Id % 2 == 0 ? "1201" : "1401");
                x.WurfDat = De(wurf); x.IdentNr = "27609" + t.Id; x.ManaOhrm = t.Id - 7000 + 800; x.Transponder = "97" + (t.Id - 7000).ToString("00");
                x.GebBetriebNr = Btrnr; x.Sex = t.Sex; x.HerkV = t.Id % 2 == 0 ? 6 : 8; x.HerkM = t.Id % 2 == 0 ? 8 : 6;
                x.GebGewKg = "1,4"; x.GebGewDT = De(wurf); x.AbsGewKg = "7,8"; x.AbsGewDT = De(wurf.AddDays(28));
                if (t.Id == 7003) { x.ZiLi = "7"; x.ZiRe = "7"; }
                if (t.Id == 7004) x.SfAnom = 1;                              // loads with the hint "Saugferkel-Anomalie"
                if (t.Id == 7005) x.RegTestDT = De(today.AddDays(-3));       // already tested: not in the list
            })));
        }
        db.CreateTable<valtedor_vorgaenge>();
    }

    /// <summary>Puts the sample farm on the server stand-in for the user: into its storage folder, under the user
    /// name as the app sends it (encrypted by Datentransfer), '/' written as '_' (stubs/Server); returns that folder.</summary>
    public static string Put(string storageDir, string user)
    {
        var keyphrase = (string)typeof(zaldeTec.Services.Datentransfer).GetField("keyphrase", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
        string dir = Path.Combine(storageDir, zaldeTec.Services.Datentransfer.Encrypt(user, keyphrase).Replace('/', '_'));
        Directory.CreateDirectory(dir);
        Write(Path.Combine(dir, Constants.DatabaseFilename));
        return dir;
    }
}
