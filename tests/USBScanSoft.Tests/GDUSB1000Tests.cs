/*
 * Drives clGDUSBEinlesen, clGDUSB1000Abstrahierung and GDUSB1000Eigenschaften against
 * GeraetStandIn devices and shares helpers with the other test classes. Mitschreiben logs each
 * finished EASYBus transfer into a locked list, and Warten polls a condition.
 * EinstellungenEinlesen starts reading the settings and blocks until the worker thread is done, so
 * the callers see the complete list. Aufzeichnung bundles a device, a reader and a temporary
 * folder for a 100 ms recording and collects its measurement events. Its Beenden stops the
 * recording and checks the final event, and its Dispose releases everything in reverse order.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using EASYBusEigenschaften;
using GDUSB1000;
using GDUSB1000.GDUSBBackgroundWorker;
using GDUSB1000.Signale;
using GDUSB1000.StartBedingungen;
using GDUSB1000.StoppBedingungen;
using ManagedEASYBus;
using ManagedEASYBus.EASYBusBefehle;
using ManagedEASYBus.EASYBusEinheiten;
using ManagedEASYBus.EASYBusFehlerMeldungen;
using ManagedEASYBus.EASYBusPegelWandler;
using ManagedEASYBus.EASYBusSerienNummern;
using ManagedEASYBus.GDUSB.GeraeetespezifischeFunktion;
using Xunit;

namespace USBScanSoft.Tests
{
    /// <summary>GDUSB1000 (clGDUSBEinlesen, GDUSB1000Eigenschaften) gegen den Geräte-Stand-in.</summary>
    public class GDUSB1000Tests
    {
        /// <summary>Anfrage und Antwort eines onEASYBusDatenÜbertragungBeendet, beim Event ausgelesen.</summary>
        internal class Uebertragung
        {
            public eEASYBusBefehl Befehl;
            public double AnfrageFloat;
            public eEASYBusFehlerMeldungen Fehler;
            public double Float;
            public int Integer;
        }

        /// <summary>
        /// Subscribes before any reading starts and returns the list at once. The list keeps
        /// growing as transfers finish, and readers running while work is in progress lock it as
        /// well.
        /// </summary>
        internal static List<Uebertragung> Mitschreiben(clGDUSBEinlesen inGDUSB)
        {
            List<Uebertragung> lst = new List<Uebertragung>();
            inGDUSB.onEASYBusDatenÜbertragungBeendet += (s, e) =>
            {
                lock (lst)
                {
                    lst.Add(new Uebertragung
                    {
                        Befehl = e.AusgehendesDatenPaket.EASYBusBefehl(),
                        AnfrageFloat = e.AusgehendesDatenPaket.FloatWert(),
                        Fehler = e.EingehendesDatenPaket.FehlerCode(),
                        Float = e.EingehendesDatenPaket.FloatWert(),
                        Integer = e.EingehendesDatenPaket.IntegerWert()
                    });
                }
            };
            return lst;
        }

        internal static void Warten(Func<bool> inBedingung)
        {
            // Polls at most 600 times with 50 ms pauses, about 30 s. The final Assert turns a
            // timeout into a test failure instead of a hang.
            for (int i = 0; i < 600 && !inBedingung(); i++)
            {
                Thread.Sleep(50);
            }
            Assert.True(inBedingung());
        }

        internal static void EinstellungenEinlesen(clGDUSBEinlesen inGDUSB)
        {
            // Address 1 is queried. ThreadLäuft must be true directly after the call, so the
            // worker is started synchronously before the method returns.
            inGDUSB.EinstellungenEinlesen(1);
            Assert.True(inGDUSB.ThreadLäuft);
            Warten(() => !inGDUSB.ThreadLäuft);
        }

        [Fact]
        public void EinstellungenEinlesenMeldetJedeAntwortUndEigenschaftenZeigenSieImJSON()
        {
            using (new GeraetStandIn(51, 51000001))
            {
                clGDUSBEinlesen gdusb = new clGDUSBEinlesen(51);
                List<Uebertragung> lst = Mitschreiben(gdusb);
                EinstellungenEinlesen(gdusb);

                Uebertragung serie = lst.Single(u => u.Befehl == eEASYBusBefehl.SerienNummerEinlesen);
                Assert.Equal(51000001, serie.Integer);
                Uebertragung min = lst.Single(u => u.Befehl == eEASYBusBefehl.ACHTUNG_NUR_TEST_Messe_in_V_Min);
                Assert.Equal(Tuple.Create(-1000.0, 1), Tuple.Create(min.Float, min.Integer));
                Assert.Equal(2000.0, lst.Single(u => u.Befehl == eEASYBusBefehl.ACHTUNG_NUR_TEST_Messe_in_V_Max).Float);
                Assert.Equal((int)eEASYBusEinheiten.mbar, lst.Single(u => u.Befehl == eEASYBusBefehl.ACHTUNG_NUR_TEST_MesseEinheiten).Integer);
                // Several device-specific-function queries can occur, so the one for the observer
                // mode is picked by the float value sent in the request.
                Uebertragung zyklus = lst.Single(u => u.Befehl == eEASYBusBefehl.ACHTUNG_NUR_TEST_Messe_in_A_GeraeetespezifischeFunktion
                                                   && u.AnfrageFloat == (double)eGeraeetespezifischeFunktion.ObserverModus);
                Assert.Equal(eEASYBusFehlerMeldungen.OK, zyklus.Fehler);
                Assert.Equal(1000, zyklus.Integer);

                // Wie MainWindow.GeräteKommunikation die Antworten ablegt; die Stoppbedingung bleibt ungelesen
                GDUSB1000Eigenschaften eigenschaften = new GDUSB1000Eigenschaften("COM51");
                // Feeds the answers into GDUSB1000Eigenschaften the same way the application does.
                eigenschaften.ZyklusZeitSetzen(zyklus.Fehler, zyklus.Integer);
                // Storing an error code instead of OK makes the JSON show a null Value next to
                // that code.
                eigenschaften.SchwellWert1Setzen(eEASYBusFehlerMeldungen.WertAusserhalbDesGueltigenBereichs, 12.5);
                string strJSON = eigenschaften.JSON;
                Assert.Contains("\"ZyklusZeit\": { \"Value\": 1000, \"ErrorCode\": 0 }", strJSON);
                Assert.Contains(string.Format("\"SchwellWert1\": {{ \"Value\": null, \"ErrorCode\": {0} }}", (int)eEASYBusFehlerMeldungen.WertAusserhalbDesGueltigenBereichs), strJSON);
                Assert.Contains(string.Format("\"StoppBedingung\": {{ \"Value\": null, \"ErrorCode\": {0} }}", (int)eEASYBusFehlerMeldungen.NichtInitialisiert), strJSON);
                // die Gruppen MessBereich und AnzeigeBereich enden ohne Komma vor der schliessenden Klammer
                Assert.DoesNotMatch(@",\s*\}", strJSON);

                // Programmkennung: Gerätetyp im oberen Wort, Version in Zehnteln im unteren Byte
                eigenschaften.ProgrammKennungSetzen(eEASYBusFehlerMeldungen.OK, (0x1234 << 16) | 12);
                short i16Typ;
                double dblVersion;
                Assert.Equal(eEASYBusFehlerMeldungen.OK, eigenschaften.ProgrammKennungLesen(out i16Typ, out dblVersion));
                Assert.Equal(Tuple.Create((short)0x1234, 1.2), Tuple.Create(i16Typ, dblVersion));
            }
        }

        [Fact]
        public void BezeichnerMitAnfuehrungszeichenUndNullBytesBleibtImJSONEinGueltigerString()
        {
            GDUSB1000Eigenschaften eigenschaften = new GDUSB1000Eigenschaften("COM1");
            // Bezeichner: Anführungszeichen und Backslash, die übrigen Paare gelesen, aber leer (Null-Bytes)
            eigenschaften.Bezeichner01Setzen(eEASYBusFehlerMeldungen.OK, '"' | '\\' << 8);
            foreach (Action<eEASYBusFehlerMeldungen, int> setzen in new Action<eEASYBusFehlerMeldungen, int>[] {
                eigenschaften.Bezeichner23Setzen, eigenschaften.Bezeichner45Setzen, eigenschaften.Bezeichner67Setzen, eigenschaften.Bezeichner89Setzen,
                eigenschaften.BezeichnerABSetzen, eigenschaften.BezeichnerCDSetzen, eigenschaften.BezeichnerEFSetzen })
            {
                // The seven remaining pairs are set with OK but value 0, so they contribute null
                // bytes.
                setzen(eEASYBusFehlerMeldungen.OK, 0);
            }

            Assert.Matches(@"""Bezeichner"": \{ ""Value"": ""(?:[^""\\\x00-\x1F]|\\u[0-9a-fA-F]{4}|\\[""\\/bfnrt])*"", ""ErrorCode"": 0\}", eigenschaften.JSON);
        }

        [Fact]
        public void WertSetzenAendertWasDasGeraetDanachAntwortet()
        {
            using (new GeraetStandIn(52, 52000001))
            {
                clGDUSBEinlesen gdusb = new clGDUSBEinlesen(52);
                List<Uebertragung> lst = Mitschreiben(gdusb);
                clEASYBusDatenPaket paket = new clEASYBusDatenPaket();
                // The request carries address 1, offset 100.0, integer 0 and no level converter.
                paket.EASYBusDatenPaket(1, eEASYBusBefehl.AnzeigeWertOffset, 100.0, 0, ePegelWandler.Nicht_Vorhanden);

                gdusb.GDUSB1000WertSetzen(paket);
                // Single proves that writing the value produced exactly one transfer.
                Assert.Equal(eEASYBusBefehl.AnzeigeWertOffset, lst.Single().Befehl);
                EinstellungenEinlesen(gdusb);

                // The offset just written is what the device reports for the zero-line offset
                // query during the next settings read.
                Assert.Equal(100.0, lst.Single(u => u.Befehl == eEASYBusBefehl.EASYBusBefehlNullLinieOffsetAbfragen).Float);
            }
        }

        [Fact]
        public void ZweiAbonnentenDerAbstrahierungErhaltenJedeAntwort()
        {
            using (new GeraetStandIn(56, 56000001))
            {
                // COM56 is passed as 56, the same number used by the GeraetStandIn device.
                clGDUSB1000Abstrahierung abstrahierung = new clGDUSB1000Abstrahierung(56);
                List<eEASYBusBefehl> lstBefehle = new List<eEASYBusBefehl>();
                int i32Zweiter = 0;
                abstrahierung.onEASYBusDatenÜbertragungBeendet += (s, e) => lstBefehle.Add(e.AusgehendesDatenPaket.EASYBusBefehl());
                abstrahierung.onEASYBusDatenÜbertragungBeendet += (s, e) => i32Zweiter++;

                abstrahierung.LeseDatenÜberEASYBus(1);

                // zuletzt fragt die GDUSB1000-Abstrahierung den Messwert ab
                Assert.Equal(eEASYBusBefehl.ACHTUNG_NUR_TEST_Messe_in_V_A, lstBefehle.Last());
                // Both handlers are called for every transfer, so the second counter equals the
                // number of commands logged by the first.
                Assert.Equal(lstBefehle.Count, i32Zweiter);
            }
        }

        /// <summary>Eine Aufzeichnung mit 100 ms Zyklus im Ordner eines Stand-ins; liefert die Messwert-Events.</summary>
        internal sealed class Aufzeichnung : IDisposable
        {
            public readonly GeraetStandIn StandIn;
            public readonly clGDUSBEinlesen GDUSB;
            /// <summary>
            /// Every onEASYBusDatenEingegangen event, including the final end-of-recording event.
            /// It is filled from the event handler, so readers running during recording must lock
            /// it, as Kopie does.
            /// </summary>
            public readonly List<MessDatenEventArgs> Werte = new List<MessDatenEventArgs>();
            public readonly ManualResetEvent Beendet = new ManualResetEvent(false);
            /// <summary>
            /// Starts as true, so Beenden fails unless onMessungBeendet ran and saw that the
            /// recording was no longer running.
            /// </summary>
            public bool LaeuftBeimEnde = true;
            /// <summary>
            /// A fresh GUID folder per recording keeps the database files of parallel recordings
            /// apart.
            /// </summary>
            public readonly string Ordner = Path.Combine(Path.GetTempPath(), "GDUSB1000Tests." + Guid.NewGuid().ToString("N"));

            public Aufzeichnung(short inComNr, uint inSerienNummer, eStartBedingungen inStartBedingung, double inSchwellWert1)
            {
                StandIn = new GeraetStandIn(inComNr, inSerienNummer);
                GDUSB = new clGDUSBEinlesen(inComNr);
                // Settings are read before the folder is set and the recording starts. This call
                // waits until the reader's thread has finished.
                EinstellungenEinlesen(GDUSB);
                Directory.CreateDirectory(Ordner);
                GDUSB.DateiPfad = Ordner;
                GDUSB.onEASYBusDatenEingegangen += (s, e) => { lock (Werte) { Werte.Add(e); } };
                GDUSB.onMessungBeendet += (s, e) => { LaeuftBeimEnde = GDUSB.AufzeichnungLäuft; Beendet.Set(); };
                // The cycle is 100 ms on the display value, and start condition and threshold come
                // from the caller. No stop condition is used, and "Test" is the comment later
                // found in the kommentar column.
                GDUSB.StarteSchnelleDatenAufzeichnung(DateTime.UtcNow, 100, eGDUSBSignale.AnzeigeWert, inStartBedingung, inSchwellWert1, 0.0,
                                                      eGDUSBSignale.AnzeigeWert, eStoppBedingung.kein, 0.0, 0.0, 0, "Test", false);
            }

            public MessDatenEventArgs[] Kopie()
            {
                lock (Werte) { return Werte.ToArray(); }
            }

            public void Beenden()
            {
                // Stops the recording and waits up to 10 s for onMessungBeendet. The last event
                // must carry the end-of-recording code with extended value 100000019.
                GDUSB.AufzeichnungManuellBeenden();
                Assert.True(Beendet.WaitOne(10000));
                Assert.False(LaeuftBeimEnde);
                MessDatenEventArgs letzter = Werte.Last();
                Assert.Equal(eEASYBusFehlerMeldungen.FEHLER_ROSEN_AUFZEICHNUNG_BEENDET, letzter.FehlerCode);
                Assert.Equal(100000019.0, letzter.ErweiterterFehlerCode);
            }

            public void Dispose()
            {
                // Stops the reader's threads before removing the device and the folder, so nothing
                // still uses the port or the files.
                GDUSB.ThreadsBeenden(true);
                StandIn.Dispose();
                Directory.Delete(Ordner, true);
            }
        }

        [Fact]
        public void AufzeichnungOhneStartbedingungSpeichertWerteUndFehlerInDieDatenbank()
        {
            const uint ui32SerienNummer = 0xA0900053;
            // The .db3 and .se3 files are named after the serial number in string form.
            string strSerienNummer = clEASYBusSerienNummern.SerienNummerAlsString(ui32SerienNummer);
            using (Aufzeichnung auf = new Aufzeichnung(53, ui32SerienNummer, eStartBedingungen.kein, 0.0))
            {
                string strDb3 = Path.Combine(auf.Ordner, strSerienNummer + ".db3");
                // Both database files must exist right after StarteSchnelleDatenAufzeichnung.
                Assert.True(File.Exists(strDb3) && File.Exists(Path.Combine(auf.Ordner, strSerienNummer + ".se3")));
                Warten(() => auf.Kopie().Length >= 3);
                auf.StandIn.SensorAbgesteckt = true;
                // After unplugging, waits until at least one event reports the missing sensor, so
                // the last stored row is an error row.
                Warten(() => auf.Kopie().Any(w => w.FehlerCode == eEASYBusFehlerMeldungen.Sensor_nicht_vorhanden));
                auf.Beenden();

                // Drops the final end-of-recording event, leaving only the values that should be
                // stored.
                MessDatenEventArgs[] werte = auf.Werte.Take(auf.Werte.Count - 1).ToArray();
                MessDatenEventArgs erster = werte[0];
                Assert.Equal(ui32SerienNummer, erster.SerienNummer);
                Assert.Equal(eEASYBusFehlerMeldungen.OK, erster.FehlerCode);
                Assert.InRange(erster.MessWert, erster.MinWert, erster.MaxWert);
                // The device's first value lies within 100 to 900, well below the 1900 threshold
                // used in the start-condition test.
                Assert.InRange(erster.MessWert, 100.0, 900.0);
                Assert.Equal(100000001.0, werte.Last().ErweiterterFehlerCode);
                // DatenIndex and the count of records to save both equal the number of measured
                // events.
                Assert.Equal((ulong)werte.Length, auf.GDUSB.DatenIndex);
                Assert.Equal(werte.Length, auf.GDUSB.AnzahlDerZuSpeicherndenDatensäte);

                ManualResetEvent gespeichert = new ManualResetEvent(false);
                auf.GDUSB.onDatenSpeichernBeendet += (s, e) => gespeichert.Set();
                // Reading the property triggers the save and returns true. The event confirms that
                // the writing finished.
                Assert.True(auf.GDUSB.SchreibeMessWerteInDatei);
                Assert.True(gespeichert.WaitOne(10000));

                using (SQLiteConnection con = new SQLiteConnection("Data Source=" + strDb3))
                {
                    con.Open();
                    using (SQLiteCommand cmd = new SQLiteCommand("SELECT zeit, messwert, messwertfehlercode, kommentar FROM messwerte ORDER BY id", con))
                    using (SQLiteDataReader r = cmd.ExecuteReader())
                    {
                        List<object[]> zeilen = new List<object[]>();
                        while (r.Read())
                        {
                            object[] zeile = new object[4];
                            r.GetValues(zeile);
                            zeilen.Add(zeile);
                        }
                        Assert.Equal(werte.Length, zeilen.Count);
                        // Times are stored as invariant text with milliseconds.
                        Assert.Equal(erster.ZeitPunkt.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture), zeilen[0][0]);
                        Assert.Equal(erster.MessWert, (double)zeilen[0][1]);
                        Assert.Equal(0L, (long)zeilen[0][2]);
                        Assert.Equal("Test", zeilen[0][3]);
                        // For an error row, the value column holds the extended code and the error
                        // column holds the error code.
                        Assert.Equal(100000001.0, (double)zeilen.Last()[1]);
                        Assert.Equal((long)eEASYBusFehlerMeldungen.Sensor_nicht_vorhanden, (long)zeilen.Last()[2]);
                    }
                }
                using (SQLiteConnection con = new SQLiteConnection("Data Source=" + Path.Combine(auf.Ordner, strSerienNummer + ".se3")))
                {
                    con.Open();
                    using (SQLiteCommand cmd = new SQLiteCommand("SELECT COUNT(*), MAX(kurvenbezeichnung) FROM einstellungen", con))
                    using (SQLiteDataReader r = cmd.ExecuteReader())
                    {
                        Assert.True(r.Read());
                        // The settings database holds one row, labeled with the serial string.
                        Assert.Equal(1L, r.GetInt64(0));
                        Assert.Equal(strSerienNummer, r.GetString(1));
                    }
                }
            }
        }

        [Fact]
        public void StartbedingungGroesserAlsUeberDemMesswertZeichnetNichtsAuf()
        {
            // A threshold of 1900 is above every value the device delivers, so the start condition
            // is never met.
            using (Aufzeichnung auf = new Aufzeichnung(54, 0xA0900054, eStartBedingungen.GößerAls, 1900.0))
            {
                Thread.Sleep(600);
                auf.Beenden();

                // Only the end-of-recording event arrives. No value was indexed or queued for
                // saving.
                Assert.Single(auf.Werte);
                Assert.Equal(0UL, auf.GDUSB.DatenIndex);
                Assert.Equal(0, auf.GDUSB.AnzahlDerZuSpeicherndenDatensäte);
            }
        }
    }
}
