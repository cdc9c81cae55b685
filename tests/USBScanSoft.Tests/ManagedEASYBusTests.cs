/*
 * Checks clEASYBusDatenPaket without any device: decoding answer frames, detecting corrupted or
 * short frames, encoding queries, and reading back the values of set-requests. It also checks the
 * error and unit texts and that opening a port with no device returns an error code. Packets are
 * reused between steps, and each EASYBusDatenPaket call replaces the content.
 */
using ManagedEASYBus;
using ManagedEASYBus.EASYBusBefehle;
using ManagedEASYBus.EASYBusEinheiten;
using ManagedEASYBus.EASYBusFehlerMeldungen;
using ManagedEASYBus.EASYBusMessArten;
using ManagedEASYBus.EASYBusPegelWandler;
using Xunit;
using EinheitenText = ManagedEASYBus.EASYBusEinheiten.SprachAusgabe;
using FehlerText = ManagedEASYBus.EASYBusFehlerMeldungen.SprachAusgabe;

namespace USBScanSoft.Tests
{
    public class ManagedEASYBusTests
    {
        [Fact]
        public void BeispielRahmenWirdDekodiertUndFalschesPruefbyteErkannt()
        {
            byte[] arrRahmen = { 0xFE, 0x05, 0x26, 0x71, 0x00, 0x48, 0xF6, 0x6E, 0x98 };
            clEASYBusDatenPaket Paket = new clEASYBusDatenPaket();
            // Raw bytes are added first. AntwortErmitteln then parses them and returns the result
            // code.
            Paket.BytesHinzufuegen(arrRahmen, 9);

            Assert.Equal(eEASYBusFehlerMeldungen.OK, Paket.AntwortErmitteln());
            Assert.Equal(1, Paket.Adresse());
            Assert.Equal(eEASYBusBefehl.ACHTUNG_NUR_TEST_Messe_in_V_A, Paket.EASYBusBefehl());
            Assert.Equal(24.14, Paket.FloatWert());
            Assert.Equal(2, Paket.IntegerWert());
            // The decimal separator follows the current culture, so a comma is normalized before
            // comparing.
            Assert.Equal("24.14", Paket.Text().Replace(',', '.'));

            // Flipping one bit in a data byte must make the check fail. The byte-array overload
            // parses at once and reports the error through FehlerCode.
            arrRahmen[5] ^= 0x01;
            Paket.EASYBusDatenPaket(arrRahmen, 9);
            Assert.Equal(eEASYBusFehlerMeldungen.CRCCodeFalsch, Paket.FehlerCode());
        }

        [Fact]
        public void AnfragenWerdenImRahmenDesBussesGebildetUndIhreWerteZurueckgelesen()
        {
            clEASYBusDatenPaket Paket = new clEASYBusDatenPaket();

            Paket.EASYBusDatenPaket(1, eEASYBusBefehl.ACHTUNG_NUR_TEST_Messe_in_V_A, ePegelWandler.EASYBusPegelWandlerEASYBus);
            // A query without values is encoded into exactly these bytes for address 1.
            Assert.Equal(new byte[] { 0xFE, 0x00, 0x3D }, Paket.DatenBytes());

            Paket.EASYBusDatenPaket(1, eEASYBusBefehl.EASYBusBefehlAnzeigeBereichEinheitAbfragen, ePegelWandler.EASYBusPegelWandlerEASYBus);
            Assert.Equal(new byte[] { 0xFE, 0xF2, 0xED, 0x35, 0x00, 0x47 }, Paket.DatenBytes());

            // Wie GDUSB1000WertSetzen eine Anfrage des UserControls liest: Befehl, FloatWert und IntegerWert
            Paket.EASYBusDatenPaket(1, eEASYBusBefehl.TiefPassfilterWert, 346.0, -3, ePegelWandler.Nicht_Vorhanden);
            // A set-request with values is stored as 18 bytes and still returns the command, float
            // and integer it was built from.
            Assert.Equal(18, Paket.AnzahlDerVorhandeneDatenBytes());
            Assert.Equal(eEASYBusBefehl.TiefPassfilterWert, Paket.EASYBusBefehl());
            Assert.Equal(346.0, Paket.FloatWert());
            Assert.Equal(-3, Paket.IntegerWert());
            Paket.EASYBusDatenPaket(1, eEASYBusBefehl.AnzeigeWertOffset, -1.25, 0, ePegelWandler.Nicht_Vorhanden);
            Assert.Equal(-1.25, Paket.FloatWert());
        }

        [Fact]
        public void FehlerStattWertGibtErweitertenCode()
        {
            // 16 Bit: 32755 = Dezimalstellen 1, untere 14 Bits 16371 = Fehler 19 (Aufzeichnung beendet)
            clEASYBusDatenPaket Paket = new clEASYBusDatenPaket();
            Paket.EASYBusDatenPaket(new byte[] { 0xFE, 0x03, 0x34, 0x80, 0xF3, 0x9E }, 6);
            // When the device returns an error instead of a value, FehlerCode says so, and
            // FloatWert and Text give the extended code and its message.
            Assert.Equal(eEASYBusFehlerMeldungen.RueckgabewertIstFehlercode, Paket.FehlerCode());
            Assert.Equal(100000019.0, Paket.FloatWert());
            Assert.Equal("Aufzeichnung beendet", Paket.Text());

            // Ein Rahmen, dem Blöcke fehlen, hat die falsche Länge
            Paket.EASYBusDatenPaket(new byte[] { 0xFE, 0x05, 0x26, 0x71, 0x00, 0x48 }, 6);
            Assert.Equal(eEASYBusFehlerMeldungen.FalscheNachrichtenLaenge, Paket.FehlerCode());
        }

        [Fact]
        public void FehlerTextFuerEinfachenUndErweitertenCode()
        {
            Assert.Equal("CRC-Code falsch", FehlerText.Text(eEASYBusFehlerMeldungen.CRCCodeFalsch));
            // Extended codes need the two-argument overload to get their own text.
            Assert.Equal("Aufzeichnung beendet", FehlerText.Text(eEASYBusFehlerMeldungen.RueckgabewertIstFehlercode, 100000019));
            Assert.Equal("Kein Sensor", FehlerText.Text(eEASYBusFehlerMeldungen.Sensor_nicht_vorhanden, 100000001));
        }

        [Fact]
        public void EinheitUndIhreAndereSchreibweiseHabenTextUndMessart()
        {
            Assert.Equal("V", EinheitenText.Texte(eEASYBusEinheiten.Volt));
            // Volt and V share the text "V" and the measurement type Spannung.
            Assert.Equal("V", EinheitenText.Texte(eEASYBusEinheiten.V));
            Assert.Equal(eEASYBusMessArten.Spannung, EinheitenText.ZugehörigeMessart(eEASYBusEinheiten.V));
            Assert.Equal(eEASYBusMessArten.PPM, EinheitenText.ZugehörigeMessart(eEASYBusEinheiten.PartsPerMillion));
        }

        [Fact]
        public void PortOhneGeraetLiefertFehlercode()
        {
            // Port 249 has no device. PortOeffnen reports an unsupported port and leaves it
            // closed.
            clEASYBusKommunikation Kommunikation = new clEASYBusKommunikation(249, 4800);

            Assert.Equal(eEASYBusFehlerMeldungen.UngueltigeOderNichtUnterstuetztePortnummer, Kommunikation.PortOeffnen(4800));
            Assert.False(Kommunikation.ComPortIstGeoeffnet());
        }
    }
}
