/*
 * Holds single readings from the bus together with the error code that came with them. Each holder
 * starts as NichtInitialisiert with value 0, WertSetzen replaces code and value together, and the
 * readers hand both back; the unit class only adds a text form of its code.
 */
using ManagedEASYBus.EASYBusFehlerMeldungen;
using ManagedEASYBus.EASYBusEinheiten;

namespace ManagedEASYBus
{
    /// <summary>
    /// Ganzzahliger EASYBus-Wert mit seiner Fehlermeldung; vor dem ersten WertSetzen NichtInitialisiert.
    /// </summary>
    public class clEASYBusIntegerWert
    {
        /// <summary>
        /// Protected so that clEASYBusEinheit can turn the stored code into text.
        /// </summary>
        protected eEASYBusFehlerMeldungen privFehlerMeldung = eEASYBusFehlerMeldungen.NichtInitialisiert;
        protected int privi32Wert;

        public void WertSetzen(eEASYBusFehlerMeldungen inFehlerMeldung, int ini32Wert)
        {
            // The value is kept even when the code is not OK, so a reader has to check the code
            // before using the value.
            privFehlerMeldung = inFehlerMeldung;
            privi32Wert = ini32Wert;
        }

        public void WertLesen(out eEASYBusFehlerMeldungen outFehlerMeldung, out int outi32Wert)
        {
            outFehlerMeldung = privFehlerMeldung;
            outi32Wert = privi32Wert;
        }
    }

    /// <summary>Programmkennung (Version) eines Sensormoduls.</summary>
    public class clGeräteVersion : clEASYBusIntegerWert
    {
    }

    /// <summary>Einheitencode; ToString() liefert den Einheitentext.</summary>
    public class clEASYBusEinheit : clEASYBusIntegerWert
    {
        public override string ToString()
        {
            // Uses only the value, not the error code: before the first WertSetzen this gives the
            // text for unit code 0.
            return EASYBusEinheiten.SprachAusgabe.Texte((eEASYBusEinheiten)privi32Wert);
        }
    }

    /// <summary>Messartcode.</summary>
    public class clEASYBusMessart : clEASYBusIntegerWert
    {
    }

    /// <summary>
    /// Fließkommawert mit seiner Fehlermeldung.
    /// </summary>
    public class clEASYBusFloatWert
    {
        private eEASYBusFehlerMeldungen privFehlerMeldung = eEASYBusFehlerMeldungen.NichtInitialisiert;
        private double privdblWert;

        public void WertSetzen(eEASYBusFehlerMeldungen inFehlerMeldung, double indblWert)
        {
            privFehlerMeldung = inFehlerMeldung;
            privdblWert = indblWert;
        }

        public void WertLesen(out eEASYBusFehlerMeldungen outFehlerMeldung, out double outdblWert)
        {
            outFehlerMeldung = privFehlerMeldung;
            outdblWert = privdblWert;
        }
    }

    /// <summary>
    /// Anzeigewert: Fließkommawert mit Dezimalpunktposition und Fehlermeldung.
    /// </summary>
    public class clEASYBusAnzeigeWert
    {
        private eEASYBusFehlerMeldungen privFehlerMeldung = eEASYBusFehlerMeldungen.NichtInitialisiert;
        private double privdblWert;
        private int privi32DezimalPunktPosition;

        public void WertSetzen(eEASYBusFehlerMeldungen inFehlerMeldung, double indblWert, int ini32DezimalPunktPosition)
        {
            privFehlerMeldung = inFehlerMeldung;
            privdblWert = indblWert;
            // The position suits EASYBusHilfsFunktionen.FloatAlsTextGenerieren, which prints that
            // many decimals in the current culture: 3.14159 with 2 gives "3.14" or "3,14".
            privi32DezimalPunktPosition = ini32DezimalPunktPosition;
        }

        public void WertLesen(out eEASYBusFehlerMeldungen outFehlerMeldung, out double outdblWert, out int outi32DezimalPunktPosition)
        {
            outFehlerMeldung = privFehlerMeldung;
            outdblWert = privdblWert;
            outi32DezimalPunktPosition = privi32DezimalPunktPosition;
        }

        /// <summary>
        /// Returns the error code and hands out the value, so a caller can test the result and take
        /// the value in one step.
        /// </summary>
        public eEASYBusFehlerMeldungen Wert(out double outdblWert)
        {
            outdblWert = privdblWert;
            return privFehlerMeldung;
        }

        public eEASYBusFehlerMeldungen DezimalPunktPosition(out int outi32DezimalPunktPosition)
        {
            outi32DezimalPunktPosition = privi32DezimalPunktPosition;
            return privFehlerMeldung;
        }
    }
}
