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
            Paket.BytesHinzufuegen(arrRahmen, 9);

            Assert.Equal(eEASYBusFehlerMeldungen.OK, Paket.AntwortErmitteln());
            Assert.Equal(1, Paket.Adresse());
            Assert.Equal((eEASYBusBefehl)0x71, Paket.EASYBusBefehl());
            Assert.Equal(28406, Paket.IntegerWert());
            Assert.Equal(0.0, Paket.FloatWert());

            arrRahmen[5] ^= 0x01;
            Paket.EASYBusDatenPaket(arrRahmen, 9);
            Assert.Equal(eEASYBusFehlerMeldungen.CRCCodeFalsch, Paket.FehlerCode());
        }

        [Fact]
        public void AnfrageRahmenHatKopfblockBefehlWerteUndPruefbytes()
        {
            clEASYBusDatenPaket Paket = new clEASYBusDatenPaket();

            Paket.EASYBusDatenPaket(1, eEASYBusBefehl.EASYBusBefehlSerienNummerBefehl, ePegelWandler.EASYBusPegelWandlerEASYBus);
            Assert.Equal(new byte[] { 0xFE, 0x03, 0x34, 0x01, 0x00, 0xEA }, Paket.DatenBytes());

            Paket.EASYBusDatenPaket(1, eEASYBusBefehl.EASYBusBefehlNullLinieOffsetSetzen, 1.5, -3, ePegelWandler.EASYBusPegelWandlerEASYBus);
            Assert.Equal(new byte[] { 0xFE, 0x0F, 0x10, 0x2C, 0x00, 0xAD, 0x00, 0x00, 0xFF, 0x00, 0x00, 0xFF,
                                      0x00, 0x00, 0xFF, 0xF8, 0x3F, 0xFE, 0xFD, 0xFF, 0xF1, 0xFF, 0xFF, 0xDB }, Paket.DatenBytes());
        }

        [Fact]
        public void FehlerTextFuerEinfachenUndErweitertenCode()
        {
            Assert.Equal("CRC-Code falsch", FehlerText.Text(eEASYBusFehlerMeldungen.CRCCodeFalsch));
            Assert.Equal("Aufzeichnung beendet", FehlerText.Text(eEASYBusFehlerMeldungen.RueckgabewertIstFehlercode, 100000019));
            Assert.Equal("Kein Sensor", FehlerText.Text(eEASYBusFehlerMeldungen.Sensor_nicht_vorhanden, 100000001));
        }

        [Fact]
        public void EinheitUndIhreAndereSchreibweiseHabenTextUndMessart()
        {
            Assert.Equal("V", EinheitenText.Texte(eEASYBusEinheiten.Volt));
            Assert.Equal("V", EinheitenText.Texte(eEASYBusEinheiten.V));
            Assert.Equal(eEASYBusMessArten.Spannung, EinheitenText.ZugehörigeMessart(eEASYBusEinheiten.V));
            Assert.Equal(eEASYBusMessArten.PPM, EinheitenText.ZugehörigeMessart(eEASYBusEinheiten.PartsPerMillion));
        }

        [Fact]
        public void PortOhneGeraetLiefertFehlercode()
        {
            clEASYBusKommunikation Kommunikation = new clEASYBusKommunikation(249, 4800);

            Assert.Equal(eEASYBusFehlerMeldungen.UngueltigeOderNichtUnterstuetztePortnummer, Kommunikation.PortOeffnen(4800));
            Assert.False(Kommunikation.ComPortIstGeoeffnet());
        }
    }
}
