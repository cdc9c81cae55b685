using System;
using ManagedEASYBus;
using ManagedEASYBus.GDUSB.GeraeetespezifischeFunktion;
using EASYBusEigenschaften;
using EASYBusBefehle = ManagedEASYBus.EASYBusBefehle;
using EASYBusFehlerMeldungen = ManagedEASYBus.EASYBusFehlerMeldungen;
using EASYBusPegelWandler = ManagedEASYBus.EASYBusPegelWandler;

namespace GDUSB1000
{
    /// <summary>
    /// Ein GDUSB1000 an einer COM-Schnittstelle mit seinem EASYBus-Sensormodul.
    /// Liest zusätzlich zu den Standard-Eigenschaften, was nur ein GDUSB1000 hat.
    /// </summary>
    public class clGDUSB1000Abstrahierung : StandardEASYBusGerätAbstrahierung
    {
        /// <summary>
        /// This is a separate event for the GDUSB1000-specific requests, raised only from
        /// AnfrageSendenUndMelden.
        /// </summary>
        private event EASYBusEventArgsEventHandler privGDUSB1000DatenÜbertragungBeendet;

        /// <summary>
        /// Meldet jede Anfrage mit ihrer Antwort: die der Standard-Eigenschaften und die des GDUSB1000.
        /// </summary>
        public new event EASYBusEventArgsEventHandler onEASYBusDatenÜbertragungBeendet
        {
            // Every subscriber is attached to both events. It therefore hears the standard
            // requests and the GDUSB1000 requests alike.
            add
            {
                base.onEASYBusDatenÜbertragungBeendet += value;
                this.privGDUSB1000DatenÜbertragungBeendet += value;
            }
            // This must mirror add, or a handler would keep receiving one of the two streams.
            remove
            {
                base.onEASYBusDatenÜbertragungBeendet -= value;
                this.privGDUSB1000DatenÜbertragungBeendet -= value;
            }
        }

        public clGDUSB1000Abstrahierung(short i16ComPortNummer)
            : base(i16ComPortNummer)
        {
        }

        /// <summary>
        /// Liest die Eigenschaften des Sensormoduls wie jedes EASYBus-Gerät, danach (bei gelesener Seriennummer)
        /// Höhenkorrektur, die gerätespezifischen Funktionen des GDUSB1000 (Befehl 0xFF8) und zuletzt den Messwert
        /// (zuletzt, weil MainWindow.GeräteKommunikation nach "Sensor abgesteckt" bei jeder weiteren Antwort neu einlesen lässt).
        /// Nach jeder Abfrage wird onEASYBusDatenÜbertragungBeendet ausgelöst.
        /// </summary>
        /// <param name="inui8Adresse">Adresse des angeschlossen EASYBus-Gerätes</param>
        public override void LeseDatenÜberEASYBus(byte inui8Adresse)
        {
            UInt32 ui32SerienNummer;

            // The standard properties come first. The extra requests below only run once the
            // serial number can be read.
            base.LeseDatenÜberEASYBus(inui8Adresse);

            // If the serial number is missing or the port at 4800 baud fails to open, no extra
            // request is sent and the port is not closed here.
            if (EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.OK == this.SerienNummer(out ui32SerienNummer)
                && EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.OK == this.privKommunikation.PortOeffnen(4800))
            {
                // Ob die Höhenkorrektur aktiv ist (FloatWert 32), danach die Höhe über Normalnull
                // (das UserControl übernimmt die Höhe erst, wenn es die Höhenkorrektur kennt)
                privAusgehendesDatenPaket.EASYBusDatenPaket(inui8Adresse, EASYBusBefehle.eEASYBusBefehl.ACHTUNG_NUR_TEST_GibKorrekturVonNullAus, 32.0, 0, EASYBusPegelWandler.ePegelWandler.EASYBusPegelWandlerEASYBus);
                AnfrageSendenUndMelden(inui8Adresse);
                privAusgehendesDatenPaket.EASYBusDatenPaket(inui8Adresse, EASYBusBefehle.eEASYBusBefehl.ACHTUNG_NUR_TEST_GibAusNormalNull, EASYBusPegelWandler.ePegelWandler.EASYBusPegelWandlerEASYBus);
                AnfrageSendenUndMelden(inui8Adresse);

                // Gerätespezifische Funktionen lesen: Funktionsnummer im FloatWert
                foreach (eGeraeetespezifischeFunktion eFunktion in new eGeraeetespezifischeFunktion[] {
                    eGeraeetespezifischeFunktion.ObserverModus,
                    eGeraeetespezifischeFunktion.ObserverModusTiefpassfilterZeitkonstante,
                    eGeraeetespezifischeFunktion.ObserverModusSchwellWert1TriggerBei,
                    eGeraeetespezifischeFunktion.ObserverModusSchwellWert2TriggerBei,
                    eGeraeetespezifischeFunktion.ObserverModusSchwellWert3TriggerBei,
                    eGeraeetespezifischeFunktion.ObserverModusSchwellWert4TriggerBei,
                    eGeraeetespezifischeFunktion.ObserverModusZielZeitSetzen,
                    eGeraeetespezifischeFunktion.ObserverModusStartBedingung,
                    eGeraeetespezifischeFunktion.ObserverModusStoppBedingung,
                    eGeraeetespezifischeFunktion.ObserverModusJSON })
                {
                    // The function number travels as the float value of the request, taken from
                    // the numeric value of the enum member.
                    privAusgehendesDatenPaket.EASYBusDatenPaket(inui8Adresse, EASYBusBefehle.eEASYBusBefehl.ACHTUNG_NUR_TEST_Messe_in_A_GeraeetespezifischeFunktion, (double)eFunktion, 0, EASYBusPegelWandler.ePegelWandler.EASYBusPegelWandlerEASYBus);
                    AnfrageSendenUndMelden(inui8Adresse);
                }

                // Zuletzt den Messwert (zeigt auch, ob der Sensor abgesteckt ist)
                privAusgehendesDatenPaket.EASYBusDatenPaket(inui8Adresse, EASYBusBefehle.eEASYBusBefehl.ACHTUNG_NUR_TEST_Messe_in_V_A, EASYBusPegelWandler.ePegelWandler.EASYBusPegelWandlerEASYBus);
                AnfrageSendenUndMelden(inui8Adresse);

                // The port is closed only after the last request, so all requests of one pass
                // share a single open port.
                this.privKommunikation.PortSchliessen();
            }
        }

        /// <summary>
        /// Fragt nur den Messwert ab (zeigt auch, ob der Sensor abgesteckt ist); danach wird onEASYBusDatenÜbertragungBeendet ausgelöst.
        /// </summary>
        /// <param name="inui8Adresse">Adresse des angeschlossen EASYBus-Gerätes</param>
        public void LeseMessWertÜberEASYBus(byte inui8Adresse)
        {
            // If opening fails, nothing is sent and no event is raised.
            if (EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.OK == this.privKommunikation.PortOeffnen(4800))
            {
                privAusgehendesDatenPaket.EASYBusDatenPaket(inui8Adresse, EASYBusBefehle.eEASYBusBefehl.ACHTUNG_NUR_TEST_Messe_in_V_A, EASYBusPegelWandler.ePegelWandler.EASYBusPegelWandlerEASYBus);
                AnfrageSendenUndMelden(inui8Adresse);
                this.privKommunikation.PortSchliessen();
            }
        }

        private void AnfrageSendenUndMelden(byte inui8Adresse)
        {
            privKommunikation.SendeDatenPaketUeberSchnittstelle(ref privAusgehendesDatenPaket);
            // Each reply replaces the previous one. Only the latest incoming packet is kept in
            // privEingehendesDatenPaket.
            this.privEingehendesDatenPaket = privKommunikation.HoleDatenPaketVonSchnittstelle(ref privAusgehendesDatenPaket);

            if (this.privGDUSB1000DatenÜbertragungBeendet != null)
            {
                EASYBusEventArgs e = new EASYBusEventArgs(this.privKommunikation.ComPortNummer(), inui8Adresse, this.privAusgehendesDatenPaket, this.privEingehendesDatenPaket);
                // Handlers run synchronously on this thread while the port is still open, and the
                // sender is always null.
                this.privGDUSB1000DatenÜbertragungBeendet(null, e);
                // The arguments are disposed right after the handlers return. A handler must
                // therefore not keep e or use it later.
                e.Dispose();
            }
        }
    }
}
