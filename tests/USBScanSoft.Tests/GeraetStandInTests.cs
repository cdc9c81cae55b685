/*
 * Tests clEASYBusKommunikation directly against GeraetStandIn devices over the pseudo-terminal,
 * each on its own COM number. Each test opens the port at 4800 baud, sends one or more requests,
 * closes the port and then checks the answers. The tests cover reading the serial number, writing
 * and reading back a value, the 0xFD address after enabling internal programming, and the reply
 * for an unplugged sensor.
 */
using ManagedEASYBus;
using ManagedEASYBus.EASYBusBefehle;
using ManagedEASYBus.EASYBusFehlerMeldungen;
using ManagedEASYBus.EASYBusPegelWandler;
using Xunit;

namespace USBScanSoft.Tests
{
    /// <summary>clEASYBusKommunikation gegen den Geräte-Stand-in (stubs/EASYBusGeraet) auf einem Pseudoterminal.</summary>
    public class GeraetStandInTests
    {
        /// <summary>
        /// Sending must return OK. The same packet is then passed to HoleDatenPaketVonSchnittstelle
        /// by ref to get the answer.
        /// </summary>
        private static clEASYBusDatenPaket Anfrage(clEASYBusKommunikation inKommunikation, clEASYBusDatenPaket inPaket)
        {
            Assert.Equal(eEASYBusFehlerMeldungen.OK, inKommunikation.SendeDatenPaketUeberSchnittstelle(ref inPaket));
            return inKommunikation.HoleDatenPaketVonSchnittstelle(ref inPaket);
        }

        /// <summary>
        /// Builds a plain query without values for the given address and command, using the EASYBus
        /// level converter.
        /// </summary>
        private static clEASYBusDatenPaket Anfrage(clEASYBusKommunikation inKommunikation, byte inAdresse, eEASYBusBefehl inBefehl)
        {
            clEASYBusDatenPaket paket = new clEASYBusDatenPaket();
            paket.EASYBusDatenPaket(inAdresse, inBefehl, ePegelWandler.EASYBusPegelWandlerEASYBus);
            return Anfrage(inKommunikation, paket);
        }

        private static clEASYBusKommunikation Oeffnen(short inComNr)
        {
            clEASYBusKommunikation kommunikation = new clEASYBusKommunikation(inComNr, 4800);
            Assert.Equal(eEASYBusFehlerMeldungen.OK, kommunikation.PortOeffnen(4800));
            return kommunikation;
        }

        [Fact]
        public void SeriennummerKommtVomGeraet()
        {
            using (new GeraetStandIn(41, 3000000001))
            {
                clEASYBusKommunikation kommunikation = Oeffnen(41);
                clEASYBusDatenPaket antwort = Anfrage(kommunikation, 1, eEASYBusBefehl.EASYBusBefehlSerienNummerBefehl);
                kommunikation.PortSchliessen();

                Assert.Equal(eEASYBusFehlerMeldungen.OK, antwort.FehlerCode());
                // 3000000001 exceeds the int range, so IntegerWert's result is reinterpreted as
                // uint without an overflow check.
                Assert.Equal(3000000001u, unchecked((uint)antwort.IntegerWert()));
            }
        }

        [Fact]
        public void GesetzterWertWirdZurueckgelesen()
        {
            using (new GeraetStandIn(42, 4711))
            {
                clEASYBusKommunikation kommunikation = Oeffnen(42);
                clEASYBusDatenPaket setzen = new clEASYBusDatenPaket();
                // Both the float 1234.5 and the integer 1 are written, and both must come back
                // from the query.
                setzen.EASYBusDatenPaket(1, eEASYBusBefehl.EASYBusBefehlAnzeigeBereichMaxSetzen, 1234.5, 1, ePegelWandler.EASYBusPegelWandlerEASYBus);
                Assert.Equal(eEASYBusFehlerMeldungen.OK, Anfrage(kommunikation, setzen).FehlerCode());
                clEASYBusDatenPaket antwort = Anfrage(kommunikation, 1, eEASYBusBefehl.EASYBusBefehlAnzeigeBereichMaxAbfragen);
                kommunikation.PortSchliessen();

                Assert.Equal(eEASYBusFehlerMeldungen.OK, antwort.FehlerCode());
                Assert.Equal(1234.5, antwort.FloatWert());
                Assert.Equal(1, antwort.IntegerWert());
            }
        }

        [Fact]
        public void NachDerFreigabeAntwortetAdresse0xFD()
        {
            using (new GeraetStandIn(43, 4711))
            {
                clEASYBusKommunikation kommunikation = Oeffnen(43);
                // Before InterneProgrammierungFreigeben, address 0xFD gets no answer. Afterwards
                // the device answers at that address with its serial number.
                Assert.Equal(eEASYBusFehlerMeldungen.SensormodulAntwortetNicht, Anfrage(kommunikation, 0xFD, eEASYBusBefehl.EASYBusBefehlSerienNummerBefehl).FehlerCode());
                Assert.Equal(eEASYBusFehlerMeldungen.OK, kommunikation.InterneProgrammierungFreigeben(1, 0xFFFFFFFD));
                clEASYBusDatenPaket antwort = Anfrage(kommunikation, 0xFD, eEASYBusBefehl.EASYBusBefehlSerienNummerBefehl);
                kommunikation.PortSchliessen();

                Assert.Equal(eEASYBusFehlerMeldungen.OK, antwort.FehlerCode());
                Assert.Equal(0xFD, antwort.Adresse());
                Assert.Equal(4711, antwort.IntegerWert());
            }
        }

        [Fact]
        public void AbgesteckterSensorMeldetSensorNichtVorhanden()
        {
            using (GeraetStandIn geraet = new GeraetStandIn(44, 4711))
            {
                // The marker is set before the port is opened, so the very first measurement
                // already reports the missing sensor.
                geraet.SensorAbgesteckt = true;
                clEASYBusKommunikation kommunikation = Oeffnen(44);
                clEASYBusDatenPaket antwort = Anfrage(kommunikation, 1, eEASYBusBefehl.ACHTUNG_NUR_TEST_Messe_in_V_A);
                kommunikation.PortSchliessen();

                Assert.Equal(eEASYBusFehlerMeldungen.Sensor_nicht_vorhanden, antwort.FehlerCode());
                Assert.Equal("Kein Sensor", antwort.Text());
            }
        }
    }
}
