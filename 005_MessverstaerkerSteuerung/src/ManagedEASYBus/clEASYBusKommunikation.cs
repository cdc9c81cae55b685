/*
 * Drives one serial connection to EASYBus sensor modules. Port number and baud rate are only
 * stored until PortOeffnen builds and opens the SerialPort from them; then
 * SendeDatenPaketUeberSchnittstelle writes a packet's bytes and HoleDatenPaketVonSchnittstelle
 * reads the reply in three-byte blocks into a new clEASYBusDatenPaket, which decides when the
 * frame is complete and whether its CRC fits. InterneProgrammierungFreigeben runs that
 * send-and-receive pair itself, so it too needs the port opened first.
 */
using System;
using System.Diagnostics;
using System.IO.Ports;
using System.Threading;
using ManagedEASYBus.EASYBusBefehle;
using ManagedEASYBus.EASYBusFehlerMeldungen;
using ManagedEASYBus.EASYBusPegelWandler;

namespace ManagedEASYBus
{
    /// <summary>
    /// Serielle Verbindung zu EASYBus-Sensormodulen über den Port "COM" + Nummer (8N1).
    /// Fehler werden als eEASYBusFehlerMeldungen geliefert, nicht als Ausnahmen.
    /// </summary>
    public class clEASYBusKommunikation
    {
        /// <summary>
        /// One budget for a whole reply, counted from the start of HoleDatenPaketVonSchnittstelle;
        /// it also bounds a single Write.
        /// </summary>
        private const int privi32AntwortZeitInMs = 1000;

        private SerialPort privSerialPort;
        private short privi16ComPortNummer;
        /// <summary>
        /// Used when no baud rate is given; the port number then stays 0, so PortOeffnen would try
        /// "COM0".
        /// </summary>
        private int privi32BaudRate = 4800;

        public clEASYBusKommunikation()
        {
        }

        public clEASYBusKommunikation(short ini16ComPortNummer, int ini32BaudRate)
        {
            privi16ComPortNummer = ini16ComPortNummer;
            privi32BaudRate = ini32BaudRate;
        }

        /// <summary>
        /// Only stored: an open port keeps its old rate until it is closed and PortOeffnen creates
        /// a new SerialPort; the same holds for the port number below.
        /// </summary>
        public void BaudRate(int ini32BaudRate)
        {
            privi32BaudRate = ini32BaudRate;
        }

        public void InitialisiereSerielleSchnittstelle(short ini16ComPortNummer)
        {
            privi16ComPortNummer = ini16ComPortNummer;
        }

        public short ComPortNummer()
        {
            return privi16ComPortNummer;
        }

        public eEASYBusFehlerMeldungen PortOeffnen()
        {
            return PortOeffnen(privi32BaudRate);
        }

        public eEASYBusFehlerMeldungen PortOeffnen(int ini32BaudRate)
        {
            // An open port is left untouched, and the requested baud rate is not stored.
            if (ComPortIstGeoeffnet())
            {
                return eEASYBusFehlerMeldungen.PortBereitsGeoeffnet;
            }
            // Stored before the attempt, so even a failed open makes this rate the default for
            // PortOeffnen().
            privi32BaudRate = ini32BaudRate;
            try
            {
                privSerialPort = new SerialPort("COM" + privi16ComPortNummer, ini32BaudRate, Parity.None, 8, StopBits.One);
                privSerialPort.WriteTimeout = privi32AntwortZeitInMs;
                privSerialPort.Open();
            }
            catch (UnauthorizedAccessException)
            {
                return eEASYBusFehlerMeldungen.PortBereitsGeoeffnet; // von einem anderen Programm belegt
            }
            catch (ArgumentOutOfRangeException)
            {
                // SerialPort rejects a baud rate of zero or less with this exception.
                return eEASYBusFehlerMeldungen.NichtUnterstuetzteBaudrate;
            }
            catch (Exception)
            {
                // Any other failure, such as a port that does not exist, is reported as an invalid
                // port number.
                return eEASYBusFehlerMeldungen.UngueltigeOderNichtUnterstuetztePortnummer;
            }
            return eEASYBusFehlerMeldungen.OK;
        }

        public eEASYBusFehlerMeldungen PortSchliessen()
        {
            try
            {
                // Closing before any open is not an error; the closed SerialPort stays referenced
                // until a later PortOeffnen replaces it.
                if (privSerialPort != null)
                {
                    privSerialPort.Close();
                }
            }
            catch (Exception)
            {
                return eEASYBusFehlerMeldungen.KonntePortNichtSchliessen;
            }
            return eEASYBusFehlerMeldungen.OK;
        }

        public bool ComPortIstGeoeffnet()
        {
            return privSerialPort != null && privSerialPort.IsOpen;
        }

        /// <summary>Löscht den Eingangspuffer.</summary>
        public void PufferLeeren()
        {
            if (ComPortIstGeoeffnet())
            {
                // Bytes still waiting would otherwise be taken by HoleDatenPaketVonSchnittstelle
                // as the first blocks of the next reply, since it reads whatever arrives first.
                privSerialPort.DiscardInBuffer();
            }
        }

        public void Schlafen(int ini32MilliSekunden)
        {
            Thread.Sleep(ini32MilliSekunden);
        }

        public eEASYBusFehlerMeldungen SendeDatenPaketUeberSchnittstelle(ref clEASYBusDatenPaket inDatenPaket)
        {
            if (!ComPortIstGeoeffnet())
            {
                return eEASYBusFehlerMeldungen.PortNichtBereit;
            }
            try
            {
                // Only the filled part of the packet buffer is sent; a Write that blocks longer
                // than WriteTimeout throws and is reported as KonnteNachrichtNichtSenden.
                privSerialPort.Write(inDatenPaket.DatenBytes(), 0, inDatenPaket.AnzahlDerVorhandeneDatenBytes());
            }
            catch (Exception)
            {
                return eEASYBusFehlerMeldungen.KonnteNachrichtNichtSenden;
            }
            return eEASYBusFehlerMeldungen.OK;
        }

        /// <summary>
        /// Liest die Antwort auf das gesendete Paket Block für Block, bis der Rahmen nach seinem Kopf vollständig ist.
        /// Keine vollständige Antwort in 1000 ms: SensormodulAntwortetNicht; andere Adresse als die
        /// angefragte (außer an alle, 255): RueckgeleseneAdresseFalsch.
        /// </summary>
        public clEASYBusDatenPaket HoleDatenPaketVonSchnittstelle(ref clEASYBusDatenPaket inGesendetesDatenPaket)
        {
            clEASYBusDatenPaket Antwort = new clEASYBusDatenPaket();
            if (!ComPortIstGeoeffnet())
            {
                Antwort.FehlerCode(eEASYBusFehlerMeldungen.PortNichtBereit);
                return Antwort;
            }
            // Started once, so all blocks together must arrive within 1000 ms, not each block on
            // its own.
            Stopwatch swZeit = Stopwatch.StartNew();
            byte[] arrBlock = new byte[3];
            while (Antwort.FehlendeBloecke() > 0)
            {
                if (!BytesLesen(arrBlock, swZeit))
                {
                    Antwort.FehlerCode(eEASYBusFehlerMeldungen.SensormodulAntwortetNicht);
                    return Antwort;
                }
                Antwort.BytesHinzufuegen(arrBlock, 3);
                // A CRC error ends reading at once and returns the partial packet carrying that
                // result; any other result keeps reading until the packet reports no missing
                // blocks.
                if (Antwort.AntwortErmitteln() == eEASYBusFehlerMeldungen.CRCCodeFalsch)
                {
                    return Antwort;
                }
            }
            // Checked only after a complete frame: a request to 5 answered from 7 keeps its data
            // but gets RueckgeleseneAdresseFalsch, while a request to 255 accepts any responding
            // address.
            if (inGesendetesDatenPaket.Adresse() != 255 && Antwort.Adresse() != inGesendetesDatenPaket.Adresse())
            {
                Antwort.FehlerCode(eEASYBusFehlerMeldungen.RueckgeleseneAdresseFalsch);
            }
            return Antwort;
        }

        /// <summary>
        /// Gibt die interne Programmierung frei: sendet den Code an die Adresse (1..254, sonst an Adresse 1)
        /// und liefert den FehlerCode der Antwort. Danach antwortet das Modul auch unter Adresse 0xFD.
        /// </summary>
        public eEASYBusFehlerMeldungen InterneProgrammierungFreigeben(int ini32Adresse, uint inui32Code)
        {
            clEASYBusDatenPaket Anfrage = new clEASYBusDatenPaket();
            // Out-of-range addresses fall back to 1: 0, 255 and 300 all go to address 1.
            byte ui8Adresse = (ini32Adresse >= 1 && ini32Adresse <= 254) ? (byte)ini32Adresse : (byte)1;
            // The uint code travels as its int bit pattern (0xFFFFFFFF as -1), with 0.0 in the
            // float part.
            Anfrage.EASYBusDatenPaket(ui8Adresse, eEASYBusBefehl.InterneProgrammierungFreigeben, 0.0, unchecked((int)inui32Code), ePegelWandler.EASYBusPegelWandlerEASYBus);
            eEASYBusFehlerMeldungen eFehler = SendeDatenPaketUeberSchnittstelle(ref Anfrage);
            if (eFehler != eEASYBusFehlerMeldungen.OK)
            {
                return eFehler;
            }
            return HoleDatenPaketVonSchnittstelle(ref Anfrage).FehlerCode();
        }

        /// <summary>Füllt den Puffer, solange die Antwortzeit nicht abgelaufen ist.</summary>
        private bool BytesLesen(byte[] outarrPuffer, Stopwatch inZeit)
        {
            // Read may return fewer bytes than asked for, so this loops until the buffer is full.
            int i32Gelesen = 0;
            while (i32Gelesen < outarrPuffer.Length)
            {
                long i64Rest = privi32AntwortZeitInMs - inZeit.ElapsedMilliseconds;
                if (i64Rest <= 0)
                {
                    return false;
                }
                try
                {
                    // Each read may wait only for what is left of the shared budget: with 850 ms
                    // already spent the ReadTimeout is 150 ms, and the TimeoutException that
                    // follows ends with false.
                    privSerialPort.ReadTimeout = (int)i64Rest;
                    i32Gelesen += privSerialPort.Read(outarrPuffer, i32Gelesen, outarrPuffer.Length - i32Gelesen);
                }
                catch (Exception)
                {
                    return false; // Zeit abgelaufen oder Port nicht mehr lesbar
                }
            }
            return true;
        }
    }
}
