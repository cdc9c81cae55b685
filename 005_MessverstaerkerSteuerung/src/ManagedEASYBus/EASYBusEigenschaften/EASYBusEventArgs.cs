/*
 * Hands one EASYBus exchange to event handlers: the COM port number plus the request and the reply
 * packet, fixed at construction and exposed only through getters.
 */
using System;
using ManagedEASYBus;

namespace EASYBusEigenschaften
{
    /// <summary>
    /// Ereignisdaten einer EASYBus-Übertragung: Com-Port, Adresse, gesendetes und empfangenes Datenpaket.
    /// Dispose gibt die Pakete nicht frei; der Absender verwendet sie weiter.
    /// </summary>
    public class EASYBusEventArgs : EventArgs, IDisposable
    {
        private short privi16ComPortNummer;
        private clEASYBusDatenPaket privAusgehendesDatenPaket;
        private clEASYBusDatenPaket privEingehendesDatenPaket;

        public EASYBusEventArgs(short ini16ComPortNummer, byte inui8Adresse, clEASYBusDatenPaket inAusgehendesDatenPaket, clEASYBusDatenPaket inEingehendesDatenPaket)
        {
            privi16ComPortNummer = ini16ComPortNummer;
            // Both packets are kept as references, not copies, so a handler sees any later change
            // the sender makes to them; neither is checked for null.
            privAusgehendesDatenPaket = inAusgehendesDatenPaket;
            privEingehendesDatenPaket = inEingehendesDatenPaket;
        }

        public short ComPortNummer
        {
            get { return privi16ComPortNummer; }
        }

        public clEASYBusDatenPaket AusgehendesDatenPaket
        {
            get { return privAusgehendesDatenPaket; }
        }

        public clEASYBusDatenPaket EingehendesDatenPaket
        {
            get { return privEingehendesDatenPaket; }
        }

        public void Dispose()
        {
        }
    }
}
