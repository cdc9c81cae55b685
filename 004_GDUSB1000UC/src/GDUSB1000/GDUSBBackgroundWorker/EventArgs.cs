using System;
using ManagedEASYBus.EASYBusFehlerMeldungen;

namespace GDUSB1000.GDUSBBackgroundWorker
{
    /// <summary>
    /// Ein Messwert einer Aufzeichnung: Mittelwert, Minimum und Maximum eines Zyklus oder ein Fehler
    /// (dann steht der erweiterte Fehlercode auch im Messwert).
    /// </summary>
    public class MessDatenEventArgs : EventArgs
    {
        public UInt32 SerienNummer { get; private set; }
        public DateTime ZeitPunkt { get; private set; }     // UTC
        public double MessWert { get; private set; }
        public double MinWert { get; private set; }
        public double MaxWert { get; private set; }
        public eEASYBusFehlerMeldungen FehlerCode { get; private set; }
        /// <summary>
        /// When FehlerCode is not OK, this holds the same number as MessWert, MinWert and MaxWert.
        /// Values reported as OK carry 0.0 here.
        /// </summary>
        public double ErweiterterFehlerCode { get; private set; }

        public MessDatenEventArgs(UInt32 inui32SerienNummer, DateTime indtZeitPunkt, double indblMessWert, double indblMinWert, double indblMaxWert, eEASYBusFehlerMeldungen inFehlerCode, double indblErweiterterFehlerCode)
        {
            SerienNummer = inui32SerienNummer;
            ZeitPunkt = indtZeitPunkt;
            MessWert = indblMessWert;
            MinWert = indblMinWert;
            MaxWert = indblMaxWert;
            FehlerCode = inFehlerCode;
            ErweiterterFehlerCode = indblErweiterterFehlerCode;
        }
    }

    /// <summary>
    /// Die Aufzeichnung eines GDUSB1000 ist beendet.
    /// </summary>
    public class MessungBeendetEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Die Messwerte einer beendeten Aufzeichnung werden jetzt gespeichert.
    /// </summary>
    public class MessungBeendetSpeichereMessdatenEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Die Messwerte sind in der Datei.
    /// </summary>
    public class DatenSpeichernBeendetEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Eine Atemperiode ist abgeschlossen (Tracheostoma-Betrieb).
    /// </summary>
    public class AtemPeriodeAbgeschlossenEventArgs : EventArgs
    {
        /// <summary>
        /// The period length is passed through unchanged from the sender.
        /// </summary>
        public TimeSpan AtemPeriode { get; private set; }

        public AtemPeriodeAbgeschlossenEventArgs(TimeSpan intsAtemPeriode)
        {
            AtemPeriode = intsAtemPeriode;
        }
    }
}
