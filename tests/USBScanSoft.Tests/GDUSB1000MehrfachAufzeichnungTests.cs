/*
 * Runs two recordings at once on COM61 and COM62 through GDUSB1000Tests.Aufzeichnung, each in its
 * own folder. Both are stopped together, and each Beenden then waits for that recording's end
 * event. Afterwards each recording's save is triggered by reading SchreibeMessWerteInDatei several
 * times. The test checks that onDatenSpeichernBeendet fires exactly once and that the database
 * holds each row once.
 */
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Threading;
using GDUSB1000.StartBedingungen;
using Xunit;

namespace USBScanSoft.Tests
{
    /// <summary>Zwei GDUSB1000 zeichnen zugleich auf und werden zugleich gestoppt, wie im Programm.</summary>
    public class GDUSB1000MehrfachAufzeichnungTests
    {
        [Fact]
        public void ZweiGestoppteAufzeichnungenSpeichernJedeZeileEinmalAuchBeiMehrfachemLesen()
        {
            using (GDUSB1000Tests.Aufzeichnung auf1 = new GDUSB1000Tests.Aufzeichnung(61, 0xA0900061, eStartBedingungen.kein, 0.0))
            using (GDUSB1000Tests.Aufzeichnung auf2 = new GDUSB1000Tests.Aufzeichnung(62, 0xA0900062, eStartBedingungen.kein, 0.0))
            {
                // Both recordings must have at least three events before they are stopped, so each
                // database has rows to write.
                GDUSB1000Tests.Warten(() => auf1.Kopie().Length >= 3 && auf2.Kopie().Length >= 3);
                // Stopp wie privbtnAufzeichnungBeenden_Click: alle zugleich
                auf1.GDUSB.AufzeichnungManuellBeenden();
                auf2.GDUSB.AufzeichnungManuellBeenden();
                auf1.Beenden();
                auf2.Beenden();

                foreach (GDUSB1000Tests.Aufzeichnung auf in new[] { auf1, auf2 })
                {
                    int i32Gespeichert = 0;
                    // The handler is attached before the first read of SchreibeMessWerteInDatei,
                    // so the save's completion cannot be missed. Interlocked keeps the count
                    // correct if the event is raised on another thread.
                    auf.GDUSB.onDatenSpeichernBeendet += (s, e) => Interlocked.Increment(ref i32Gespeichert);
                    // gelesen während und nach dem Schreiben
                    Assert.True(auf.GDUSB.SchreibeMessWerteInDatei);
                    Assert.True(auf.GDUSB.SchreibeMessWerteInDatei);
                    // Waits for exactly one completion. The read after it, and the assertion of 1
                    // at the end, show that extra reads started no second save.
                    GDUSB1000Tests.Warten(() => 1 == i32Gespeichert);
                    Assert.True(auf.GDUSB.SchreibeMessWerteInDatei);
                    Assert.False(auf.GDUSB.SchreibeThreadLäuft);

                    using (SQLiteConnection con = new SQLiteConnection("Data Source=" + Directory.GetFiles(auf.Ordner, "*.db3").Single()))
                    using (SQLiteCommand cmd = new SQLiteCommand("SELECT COUNT(*) FROM messwerte", con))
                    {
                        con.Open();
                        // The last event is the end-of-recording message checked in Beenden, which
                        // is not a stored row, hence Count - 1.
                        Assert.Equal((long)auf.Werte.Count - 1, (long)cmd.ExecuteScalar());
                    }
                    Assert.Equal(1, i32Gespeichert);
                }
            }
        }
    }
}
