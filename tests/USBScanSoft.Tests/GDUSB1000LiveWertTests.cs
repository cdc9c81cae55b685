/*
 * Tests that clGDUSBEinlesen keeps polling the measured value when no recording is running, using
 * a GeraetStandIn device on COM55. Every transfer is logged through GDUSB1000Tests.Mitschreiben,
 * and only the measurement queries are inspected. The test unplugs and replugs the sensor,
 * expecting the error and then the recovery to show up in the polled answers. After ThreadsBeenden
 * it expects the polling to stop.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GDUSB1000.GDUSBBackgroundWorker;
using ManagedEASYBus.EASYBusBefehle;
using ManagedEASYBus.EASYBusFehlerMeldungen;
using Xunit;

namespace USBScanSoft.Tests
{
    /// <summary>clGDUSBEinlesen fragt ohne Aufzeichnung den Messwert laufend ab (gegen den Geräte-Stand-in).</summary>
    public class GDUSB1000LiveWertTests
    {
        /// <summary>
        /// Returns a snapshot of the measurement queries only. It locks the same list that the
        /// Mitschreiben handler locks while adding, so the filter never runs during an append.
        /// </summary>
        private static GDUSB1000Tests.Uebertragung[] Messwerte(List<GDUSB1000Tests.Uebertragung> inlst)
        {
            lock (inlst)
            {
                return inlst.Where(u => u.Befehl == eEASYBusBefehl.ACHTUNG_NUR_TEST_Messe_in_V_A).ToArray();
            }
        }

        [Fact]
        public void OhneAufzeichnungWerdenAbUndAnsteckenDesSensorsGemeldetBisThreadsBeenden()
        {
            using (GeraetStandIn standIn = new GeraetStandIn(55, 55000001))
            {
                clGDUSBEinlesen gdusb = new clGDUSBEinlesen(55);
                List<GDUSB1000Tests.Uebertragung> lst = GDUSB1000Tests.Mitschreiben(gdusb);
                GDUSB1000Tests.EinstellungenEinlesen(gdusb);

                standIn.SensorAbgesteckt = true;
                GDUSB1000Tests.Warten(() => Messwerte(lst).Last().Fehler == eEASYBusFehlerMeldungen.Sensor_nicht_vorhanden);
                // While the sensor is missing, the answer's float carries 100000001.
                // ManagedEASYBusTests shows that FehlerText maps this extended code to "Kein
                // Sensor" for Sensor_nicht_vorhanden.
                Assert.Equal(100000001.0, Messwerte(lst).Last().Float);
                standIn.SensorAbgesteckt = false;
                GDUSB1000Tests.Warten(() => Messwerte(lst).Last().Fehler == eEASYBusFehlerMeldungen.OK);

                gdusb.ThreadsBeenden(true);
                // The count is taken right after ThreadsBeenden(true). If it is unchanged 1.5 s
                // later, no further query finished, so polling has really stopped.
                int i32Anzahl = Messwerte(lst).Length;
                Thread.Sleep(1500);
                Assert.Equal(i32Anzahl, Messwerte(lst).Length);
            }
        }
    }
}
