using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Maui.Storage;
using SQLite;
using System.IO;
using zaldeTec.Data;

namespace zaldeTec.Models
{
	public static class Constants
	{
		// String
		public static string ValteDorVersion = "4.0";
		public static string ValteDorBuild = "1";

		// Datenbankname für welche der Nutzer die Nutzungsrechte hat!!!
		// ----------------------------------------------------------
		public const string DatabaseFilename = "valtedor_btr.sdf";
		// ----------------------------------------------------------


		// Datenbankname auf dem Handy (z.B. aufs Handy kopiert und von dort importiert)
		public const string DataBaseSettingsFilename = "valtedor.sdf";

		// Datenpfad der SQLite-Datei
		public static string DatabasePath =>
			Path.Combine(FileSystem.AppDataDirectory, DatabaseFilename);

		// Datenpfad der Settings-SQLite-Datei (von wo sie ins Applikationsverzeichnis des Androiden kopiert werden soll)
		public static string DatabaseSettingsPath =>
			Path.Combine(FileSystem.AppDataDirectory, DataBaseSettingsFilename);

		// Nach dem Login wird die DatabasePRF eingelesen und die BtrNr bekommt einen Wert
		public static string BtrNr = "";
		public static string BtrName = "";

		/// <summary>
		/// Initialised from CSVFilename; this works only because that member is a const, which is
		/// not subject to static field ordering.
		/// </summary>
		public static string pfadVorgaengeCSV = Path.Combine(FileSystem.AppDataDirectory, CSVFilename);

		// SQLite constants
		public const string CSVFilename = "valtedor_vorgaenge.csv";
		/// <summary>
		/// Create makes SQLite produce an empty file when none exists, so a missing database does
		/// not fail on open.
		/// </summary>
		public const SQLiteOpenFlags Flags = SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create;
		public const SQLiteOpenFlags FlagsSettings = SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create;

		/// <summary>
		/// Loads the farm number and name from the Betrieb table into the static fields.
		/// </summary>
		public static void setBtrData()
		{
			BetriebDatabase db = new BetriebDatabase();

			List<valtedor_Betrieb> betriebList;

			// get data from Betrieb
			betriebList = db.GetItemsAsync<valtedor_Betrieb>();
			// With a null or empty list both fields keep their previous values, which start as
			// empty strings.
			if (betriebList != null)
			{
				if (betriebList.Count > 0)
				{
					// With several rows the last one wins, e.g. rows 100 and 200 leave BtrNr as
					// "200".
					foreach (var betrieb in betriebList)
					{
						BtrNr = betrieb.Btrnr.ToString();
						BtrName = betrieb.Name;
					}
				}
			}
		}

			// Sortierungs-Auswahl
			public static string Sort_Auswahl_Tierinformation = "11111";
		public static string Sort_Auswahl_Belegen = "11100";
		public static string Sort_Auswahl_Belegen_Alle = "11100";
		public static string Sort_Auswahl_Belegen_Zucht = "10000";
		public static string Sort_Auswahl_Belegen_Alt = "01000";
		public static string Sort_Auswahl_Absetzen = "00011";
		public static string Sort_Auswahl_Abferkeln = "00100";
		public static string Sort_Auswahl_Versetzen = "00111";
		public static string Sort_Auswahl_TK_Kontrolle = "00100";
		public static string Sort_Auswahl_Arzneibuch = "11110";
		public static string Sort_Auswahl_Rauschekontrolle = "00100";		

		/// <summary>
		/// Values of valtedor_StammSau.Status_aktuell: 1 Zuchtläufer, 2 abgesetzt, 3 belegt, 5 Abgang
		/// (4 is ferkelführend). Beruecksichtigung and Deckbereit have no code of their own.
		/// </summary>
		public enum Status
		{
			Zuchtlaeufer = 1,
			abgesetzt = 2,
			traechtig = 3,
			Abgang = 5,
			Beruecksichtigung = 6,
			Deckbereit = 7
		}
	}
}
