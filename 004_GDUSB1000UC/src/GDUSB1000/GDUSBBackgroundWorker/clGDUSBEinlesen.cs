/*
 * Runs all traffic with one GDUSB1000 on worker threads, around a clGDUSB1000Abstrahierung for the
 * port. Reading settings, the once-per-second value poll, setting values and a recording all take
 * the privSchnittstelle lock, so only one of them uses the port at a time; a recording holds that
 * lock from its start to its end. Within each cycle a recording samples as often as it can. Once
 * the start condition holds, it reports mean, minimum and maximum per cycle and buffers them.
 * SchreibeMessWerteInDatei then copies the buffer into the database that
 * StarteSchnelleDatenAufzeichnung set up. The volatile flags privbAufzeichnungLäuft and
 * privbThreadsBeenden are how callers tell the threads to stop.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Threading;

using ManagedEASYBus;
using EASYBusEigenschaften;
using GDUSB1000.Signale;
using GDUSB1000.StartBedingungen;
using GDUSB1000.StoppBedingungen;
using EASYBusBefehle = ManagedEASYBus.EASYBusBefehle;
using EASYBusFehlerMeldungen = ManagedEASYBus.EASYBusFehlerMeldungen;
using EASYBusPegelWandler = ManagedEASYBus.EASYBusPegelWandler;

namespace GDUSB1000.GDUSBBackgroundWorker
{
    /// <summary>
    /// Liest ein GDUSB1000 an einer COM-Schnittstelle in eigenen Threads: Einstellungen, Werte setzen,
    /// Aufzeichnung der Messwerte und deren Speichern in die SQLite-Dateien &lt;Seriennummer&gt;.db3/.se3.
    /// Alle Events kommen aus diesen Threads.
    /// </summary>
    public class clGDUSBEinlesen
    {
        /// <summary>
        /// Every event passes this object as source. Its handlers run on the worker thread that
        /// raises it, so a handler that touches UI elements has to marshal the call itself.
        /// </summary>
        public delegate void EASYBusEventArgsEventHandler(object source, EASYBusEventArgs e);
        public delegate void MessDatenEventArgsEventHandler(object source, MessDatenEventArgs e);
        public delegate void MessungBeendetEventHandler(object source, MessungBeendetEventArgs e);
        public delegate void MessungWirdGespeichertEventHandler(object source, MessungBeendetSpeichereMessdatenEventArgs e);
        public delegate void DatenSpeichernBeendetEventHandler(object source, DatenSpeichernBeendetEventArgs e);
        public delegate void AtemPeriodeAbgeschlossenEventHandler(object source, AtemPeriodeAbgeschlossenEventArgs e);

        public event EASYBusEventArgsEventHandler onEASYBusDatenÜbertragungBeendet;        // jede Anfrage mit Antwort
        public event MessDatenEventArgsEventHandler onEASYBusDatenEingegangen;             // je Zyklus der Aufzeichnung
        public event MessungBeendetEventHandler onMessungBeendet;
        public event MessungWirdGespeichertEventHandler onMessungWirdGespeichert;
        public event DatenSpeichernBeendetEventHandler onDatenSpeichernBeendet;
        public event AtemPeriodeAbgeschlossenEventHandler onAtemPeriodeAbgeschlossen;      // Tracheostoma-Betrieb (abgeschaltet)

        /// <summary>
        /// Ein gespeicherter Messwert; bei einem Fehler steht der erweiterte Fehlercode im Messwert.
        /// </summary>
        private class clMessWert
        {
            /// <summary>
            /// Only time, value and status go into the file; the cycle's minimum and maximum travel
            /// with the event but are not kept.
            /// </summary>
            public DateTime ZeitPunkt;
            public double MessWert;
            public EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen FehlerCode;
        }

        /// <summary>
        /// The extended code for "recording ended", held as a double because the final event
        /// carries it in every numeric field.
        /// </summary>
        private const double dblAufzeichnungBeendet = (double)EASYBusFehlerMeldungen.eEASYBusFliessPunktFehlerMeldungen.AufzeichnungBeendet;   // erweiterter Fehlercode
        /// <summary>
        /// Eight curve colours; StarteSchnelleDatenAufzeichnung picks one by the port number modulo
        /// this length.
        /// </summary>
        private static readonly string[] privarrKurvenFarben = { "Blue", "Red", "Green", "DarkOrange", "Magenta", "Brown", "DarkCyan", "Black" };

        private short privi16ComPort;
        private clGDUSB1000Abstrahierung privGDUSB1000Abstrahierung;
        /// <summary>
        /// Besides the locks around port use, ThreadsBeenden takes an empty lock on this object
        /// just to wait until the current holder has left.
        /// </summary>
        private readonly object privSchnittstelle = new object();                          // nur ein Thread an der Schnittstelle
        /// <summary>
        /// Shared between the recording thread, which appends, and the writer thread, which copies
        /// and removes; every access locks the list itself.
        /// </summary>
        private readonly List<clMessWert> privlstMessWerte = new List<clMessWert>();

        /// <summary>
        /// Counts settings-reading threads that have started and not yet finished. It is changed
        /// only through Interlocked and read with VolatileRead, so overlapping
        /// EinstellungenEinlesen calls are counted correctly.
        /// </summary>
        private int privi32LaufendeEinleseThreads;
        /// <summary>
        /// These flags are volatile because one thread sets them while others poll them in tight
        /// loops; without that, a loop could keep a cached value and never see a stop.
        /// </summary>
        private volatile bool privbAufzeichnungLäuft;
        private volatile bool privbSchreibeThreadLäuft;
        private volatile bool privbThreadsBeenden;
        private Thread privthAufzeichnung;
        private Thread privthSchreiben;
        /// <summary>
        /// Compared by reference with privthAufzeichnung in SchreibeMessWerteInDatei; when they are
        /// equal, the current recording already has its writer.
        /// </summary>
        private Thread privthGespeicherteAufzeichnung;                                     // Aufzeichnung, deren Schreib-Thread gestartet ist
        private Thread privthMessWertAbfrage;
        /// <summary>
        /// Counts every reported cycle, error cycles included. It is reset only when a recording
        /// starts, not when values are written to the file.
        /// </summary>
        private ulong privui64DatenIndex;

        private string privstrDateiPfad = "";
        private string privstrDatenBankDatei;
        private bool privbTracheostomaGUI;

        // Parameter der Aufzeichnung
        private DateTime privdtStartZeit;
        /// <summary>
        /// Cycle length in milliseconds. It sets each cycle's end and the step used to skip missed
        /// cycles.
        /// </summary>
        private ulong privui64ZyklusZeit;
        private eStartBedingungen privStartBedingung;
        private eStoppBedingung privStoppBedingung;
        private double privdblSchwellWert1;
        private double privdblSchwellWert2;
        private double privdblSchwellWert3;
        private double privdblSchwellWert4;
        private UInt32 privui32StoppZeit;
        private string privstrKommentar;
        private bool privbVerwendeSoftwareStartZeit;

        public clGDUSBEinlesen(short ini16ComPort)
        {
            this.privi16ComPort = ini16ComPort;
            this.privGDUSB1000Abstrahierung = new clGDUSB1000Abstrahierung(ini16ComPort);
            this.privGDUSB1000Abstrahierung.onEASYBusDatenÜbertragungBeendet += GDUSB1000Abstrahierung_onEASYBusDatenÜbertragungBeendet;
        }

        public short ComPort
        {
            get { return this.privi16ComPort; }
        }

        public clGDUSB1000Abstrahierung GDUSB1000Abstrahierung
        {
            get { return this.privGDUSB1000Abstrahierung; }
        }

        /// <summary>
        /// Verzeichnis der Dateien der nächsten Aufzeichnung
        /// </summary>
        public string DateiPfad
        {
            set { this.privstrDateiPfad = value; }
        }

        public bool TracheostomaGUI
        {
            set { this.privbTracheostomaGUI = value; }
        }

        /// <summary>
        /// true, solange ein Thread die Einstellungen einliest
        /// </summary>
        public bool ThreadLäuft
        {
            // VolatileRead makes sure the latest count written by the worker threads is seen, not
            // a cached one.
            get { return 0 < Thread.VolatileRead(ref this.privi32LaufendeEinleseThreads); }
        }

        public bool AufzeichnungLäuft
        {
            get { return this.privbAufzeichnungLäuft; }
        }

        public bool SchreibeThreadLäuft
        {
            get { return this.privbSchreibeThreadLäuft; }
        }

        /// <summary>
        /// Anzahl der bisher aufgezeichneten Messwerte
        /// </summary>
        public ulong DatenIndex
        {
            get { return this.privui64DatenIndex; }
        }

        public int AnzahlDerZuSpeicherndenDatensäte
        {
            get
            {
                // Locked because the recording and writer threads change the list concurrently.
                lock (this.privlstMessWerte)
                {
                    return this.privlstMessWerte.Count;
                }
            }
        }

        /// <summary>
        /// Startet den Thread, der die aufgezeichneten Messwerte in die Datei schreibt (danach onDatenSpeichernBeendet).
        /// </summary>
        public bool SchreibeMessWerteInDatei
        {
            get
            {
                // je Aufzeichnung ein Schreib-Thread: ein weiteres Lesen während oder nach dem Schreiben startet keinen
                if (this.privthGespeicherteAufzeichnung == this.privthAufzeichnung)
                {
                    // Either way the getter returns true, so the result does not tell whether a
                    // thread was started. Before any recording both fields are null, so nothing is
                    // started.
                    return true;
                }
                this.privthGespeicherteAufzeichnung = this.privthAufzeichnung;
                // Set before Start, so SchreibeThreadLäuft is already true when the getter
                // returns; MessWerteSchreiben clears it when done.
                this.privbSchreibeThreadLäuft = true;
                this.privthSchreiben = new Thread(MessWerteSchreiben);
                // A background thread lets the process exit while it runs; ThreadsBeenden(true)
                // joins it.
                this.privthSchreiben.IsBackground = true;
                this.privthSchreiben.Name = String.Format("GDUSB1000 COM{0} Schreiben", this.privi16ComPort);
                this.privthSchreiben.Start();
                return true;
            }
        }

        /// <summary>
        /// Liest alle Einstellungen des Sensormoduls in einem eigenen Thread; jede Antwort kommt über onEASYBusDatenÜbertragungBeendet.
        /// </summary>
        public void EinstellungenEinlesen(byte inui8Adresse)
        {
            // Counted before the thread starts, so ThreadLäuft is true as soon as this method
            // returns and the poll thread backs off at once.
            Interlocked.Increment(ref this.privi32LaufendeEinleseThreads);
            Thread thEinlesen = new Thread(() =>
            {
                try
                {
                    // Waits here for any poll, set or recording holding the port; during a
                    // recording that means until the recording ends.
                    lock (this.privSchnittstelle)
                    {
                        this.privGDUSB1000Abstrahierung.LeseDatenÜberEASYBus(inui8Adresse);
                    }
                }
                finally
                {
                    // Lowered in finally so an exception during the read still drops the count;
                    // otherwise ThreadLäuft would stay true and the poll would pause for good.
                    Interlocked.Decrement(ref this.privi32LaufendeEinleseThreads);
                }
            });
            thEinlesen.IsBackground = true;
            thEinlesen.Name = String.Format("GDUSB1000 COM{0} Einstellungen", this.privi16ComPort);
            thEinlesen.Start();

            // Ab dem ersten Einlesen den Messwert etwa jede Sekunde abfragen (zeigt den aktuellen Wert und Ab-/Anstecken des Sensors)
            if (null == this.privthMessWertAbfrage)
            {
                // Created only once per object, with the address of the first call; later calls
                // with another address do not change the polled address.
                this.privthMessWertAbfrage = new Thread(() => MessWertAbfragen(inui8Adresse));
                this.privthMessWertAbfrage.IsBackground = true;
                this.privthMessWertAbfrage.Name = String.Format("GDUSB1000 COM{0} Messwert", this.privi16ComPort);
                this.privthMessWertAbfrage.Start();
            }
        }

        /// <summary>
        /// Fragt eine Sekunde nach der letzten Abfrage den Messwert ab, solange an der Schnittstelle weder Einlesen noch
        /// Aufzeichnung läuft; die Antwort kommt über onEASYBusDatenÜbertragungBeendet. Endet mit ThreadsBeenden.
        /// </summary>
        private void MessWertAbfragen(byte inui8Adresse)
        {
            // The first query is due one second after start, which also leaves the port to the
            // read just started.
            DateTime dtAbfrage = DateTime.UtcNow.AddSeconds(1);

            while (!this.privbThreadsBeenden)
            {
                // The 10 ms sleep keeps the loop from spinning; a stop request is therefore
                // noticed within about 10 ms or after the current query.
                Thread.Sleep(10);
                if (this.ThreadLäuft || this.privbAufzeichnungLäuft)
                {
                    // While another user is busy, the due time keeps moving forward, so a query
                    // only happens after one full idle second.
                    dtAbfrage = DateTime.UtcNow.AddSeconds(1);
                }
                else if (dtAbfrage <= DateTime.UtcNow)
                {
                    lock (this.privSchnittstelle)
                    {
                        // The flags may have changed while this thread waited for the lock, for
                        // example a recording took and released the port or ThreadsBeenden was
                        // called, so they are tested again before the port is used.
                        if (!this.privbThreadsBeenden && !this.ThreadLäuft && !this.privbAufzeichnungLäuft)
                        {
                            this.privGDUSB1000Abstrahierung.LeseMessWertÜberEASYBus(inui8Adresse);
                        }
                    }
                    dtAbfrage = DateTime.UtcNow.AddSeconds(1);
                }
            }
        }

        /// <summary>
        /// Sendet ein vom UserControl erstelltes Datenpaket; die Antwort kommt über onEASYBusDatenÜbertragungBeendet.
        /// </summary>
        public void GDUSB1000WertSetzen(clEASYBusDatenPaket inDatenPaket)
        {
            lock (this.privSchnittstelle)
            {
                // The address is narrowed to byte, and command, float and integer value are taken
                // out of the packet and passed on separately.
                this.privGDUSB1000Abstrahierung.ÄndereWertÜberEASYBus(this.privi16ComPort, (byte)inDatenPaket.Adresse(), inDatenPaket.EASYBusBefehl(),
                                                                      inDatenPaket.FloatWert(), inDatenPaket.IntegerWert());
            }
        }

        /// <summary>
        /// Legt &lt;Seriennummer&gt;.db3 und .se3 im DateiPfad an und zeichnet ab der Startzeit (UTC) in jedem Zyklus
        /// Mittelwert, Minimum und Maximum des Messwertes auf, sobald die Startbedingung erfüllt ist,
        /// bis die Stoppbedingung erfüllt ist oder AufzeichnungManuellBeenden() gerufen wird.
        /// </summary>
        public void StarteSchnelleDatenAufzeichnung(DateTime indtStartZeit, ulong inui64ZyklusZeitInMilliSekunden,
                                                    eGDUSBSignale inStartSignal, eStartBedingungen inStartBedingung, double indblSchwellWert1, double indblSchwellWert2,
                                                    eGDUSBSignale inStoppSignal, eStoppBedingung inStoppBedingung, double indblSchwellWert3, double indblSchwellWert4,
                                                    UInt32 inui32StoppZeitInSekunden, string instrKommentar, bool inbVerwendeSoftwareStartZeit)
        {
            string strSerienNummer;

            // Aufzeichnen reads all of these from the fields, so they are stored before its thread
            // is started below.
            this.privdtStartZeit = indtStartZeit;
            this.privui64ZyklusZeit = inui64ZyklusZeitInMilliSekunden;
            this.privStartBedingung = inStartBedingung;
            this.privStoppBedingung = inStoppBedingung;
            this.privdblSchwellWert1 = indblSchwellWert1;
            this.privdblSchwellWert2 = indblSchwellWert2;
            this.privdblSchwellWert3 = indblSchwellWert3;
            this.privdblSchwellWert4 = indblSchwellWert4;
            this.privui32StoppZeit = inui32StoppZeitInSekunden;
            this.privstrKommentar = instrKommentar;
            this.privbVerwendeSoftwareStartZeit = inbVerwendeSoftwareStartZeit;

            // Dateien gleich anlegen: sie werden gelöscht, wenn nichts aufgezeichnet wurde
            this.privGDUSB1000Abstrahierung.SerienNummer(out strSerienNummer);
            // The path is kept in a field because MessWerteSchreiben later inserts into this same
            // file.
            this.privstrDatenBankDatei = Path.Combine(this.privstrDateiPfad, strSerienNummer + ".db3");
            using (SQLiteConnection con = new SQLiteConnection(String.Format("Data Source={0};Version=3", this.privstrDatenBankDatei)))
            {
                con.Open();
                // IF NOT EXISTS keeps the rows already in a file for the same serial number, and
                // the new values are appended to them.
                using (SQLiteCommand cmd = new SQLiteCommand("CREATE TABLE IF NOT EXISTS messwerte (id INTEGER PRIMARY KEY, zeit TEXT, messwert REAL, messwertfehlercode INTEGER, kommentar TEXT, kommentarpositionx REAL, kommentarpositiony REAL);", con))
                {
                    cmd.ExecuteNonQuery();
                }
            }
            using (SQLiteConnection con = new SQLiteConnection(String.Format("Data Source={0};Version=3", Path.Combine(this.privstrDateiPfad, strSerienNummer + ".se3"))))
            {
                con.Open();
                // Deleting before inserting leaves exactly one settings row, even when the file
                // already existed.
                using (SQLiteCommand cmd = new SQLiteCommand("CREATE TABLE IF NOT EXISTS einstellungen (kurvenfarbe TEXT, kurvenbezeichnung TEXT); DELETE FROM einstellungen; INSERT INTO einstellungen (kurvenfarbe, kurvenbezeichnung) VALUES (@kurvenfarbe, @kurvenbezeichnung);", con))
                {
                    // For example, COM10 gives 10 % 8 = 2, which is "Green", and COM8 wraps to
                    // index 0, which is "Blue".
                    cmd.Parameters.AddWithValue("@kurvenfarbe", privarrKurvenFarben[this.privi16ComPort % privarrKurvenFarben.Length]);
                    cmd.Parameters.AddWithValue("@kurvenbezeichnung", strSerienNummer);
                    cmd.ExecuteNonQuery();
                }
            }

            // Values left from an earlier recording are dropped here, whether they were written or
            // not.
            lock (this.privlstMessWerte)
            {
                this.privlstMessWerte.Clear();
            }
            this.privui64DatenIndex = 0;
            // Cleared so that a recording can run after an earlier ThreadsBeenden.
            this.privbThreadsBeenden = false;
            // Set before the thread starts, so AufzeichnungLäuft is true on return and the poll
            // thread stays off the port.
            this.privbAufzeichnungLäuft = true;

            this.privthAufzeichnung = new Thread(Aufzeichnen);
            this.privthAufzeichnung.IsBackground = true;
            this.privthAufzeichnung.Name = String.Format("GDUSB1000 COM{0} Aufzeichnung", this.privi16ComPort);
            this.privthAufzeichnung.Start();
        }

        public void AufzeichnungManuellBeenden()
        {
            // This only ends the sampling loop. Aufzeichnen still reports the current partial
            // cycle if the recording has started, then the end-of-recording event and
            // onMessungBeendet.
            this.privbAufzeichnungLäuft = false;
        }

        /// <summary>
        /// Beendet alle Threads dieses Objekts (ohne weitere Events); bei inbWarten wird auf ihr Ende gewartet.
        /// </summary>
        public void ThreadsBeenden(bool inbWarten)
        {
            // Both flags are set before any join; every worker loop tests them, which is what lets
            // the joins return.
            this.privbThreadsBeenden = true;
            this.privbAufzeichnungLäuft = false;
            if (inbWarten)
            {
                // Entries stay null for threads that were never started and are skipped.
                foreach (Thread th in new Thread[] { this.privthAufzeichnung, this.privthSchreiben, this.privthMessWertAbfrage })
                {
                    if (null != th)
                    {
                        th.Join();
                    }
                }
                // The empty block returns only once any read or set holding the lock has left it.
                lock (this.privSchnittstelle)
                {
                    // wartet auf laufendes Einlesen/Setzen
                }
            }
        }

        private void GDUSB1000Abstrahierung_onEASYBusDatenÜbertragungBeendet(object source, EASYBusEventArgs e)
        {
            if (this.onEASYBusDatenÜbertragungBeendet != null)
            {
                // Kopien weitergeben: die Abstrahierung verwendet ihre Pakete für die nächste Anfrage weiter
                this.onEASYBusDatenÜbertragungBeendet(this, new EASYBusEventArgs(e.ComPortNummer, (byte)e.AusgehendesDatenPaket.Adresse(),
                                                                                  DatenPaketKopieren(e.AusgehendesDatenPaket), DatenPaketKopieren(e.EingehendesDatenPaket)));
            }
        }

        /// <summary>
        /// Only the data bytes and the error code are copied; a packet without data bytes gives a
        /// fresh packet carrying just the error code.
        /// </summary>
        private static clEASYBusDatenPaket DatenPaketKopieren(clEASYBusDatenPaket inDatenPaket)
        {
            clEASYBusDatenPaket Kopie = new clEASYBusDatenPaket();
            if (0 < inDatenPaket.AnzahlDerVorhandeneDatenBytes())
            {
                Kopie.EASYBusDatenPaket(inDatenPaket.DatenBytes(), (sbyte)inDatenPaket.AnzahlDerVorhandeneDatenBytes());
            }
            Kopie.FehlerCode(inDatenPaket.FehlerCode());
            return Kopie;
        }

        #region Aufzeichnung

        private void Aufzeichnen()
        {
            UInt32 ui32SerienNummer;
            bool bGestartet = false;
            DateTime dtGestartet = DateTime.MinValue;
            // With the software start time, the first cycle begins now; otherwise it begins at the
            // given time, which may lie in the future.
            DateTime dtZyklus = this.privbVerwendeSoftwareStartZeit ? DateTime.UtcNow : this.privdtStartZeit;
            clEASYBusKommunikation Kommunikation = this.privGDUSB1000Abstrahierung.Kommunikation;
            clEASYBusDatenPaket AusgehendesDatenPaket = new clEASYBusDatenPaket();

            this.privGDUSB1000Abstrahierung.SerienNummer(out ui32SerienNummer);

            // The lock is held for the whole recording, including the wait for the start time, so
            // every other port user waits until it ends.
            lock (this.privSchnittstelle)
            {
                Kommunikation.PortOeffnen(4800);

                // Auf den gemeinsamen Startzeitpunkt warten
                while (this.privbAufzeichnungLäuft && DateTime.UtcNow < dtZyklus)
                {
                    Thread.Sleep(1);
                }

                while (this.privbAufzeichnungLäuft)
                {
                    // The cycle end comes from the cycle start, not from the current time, so
                    // cycles stay on a fixed grid. For example, a start at x.000 s with 250 ms
                    // gives ends at x.250, x.500 and so on.
                    DateTime dtZyklusEnde = dtZyklus.AddMilliseconds(this.privui64ZyklusZeit);
                    int i32Anzahl = 0;
                    double dblSumme = 0.0;
                    // Extreme starting values, so that the first valid sample replaces both.
                    double dblMin = double.MaxValue;
                    double dblMax = double.MinValue;
                    EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen eFehler = EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.OK;
                    double dblErweiterterFehlerCode = 0.0;

                    // Innerhalb des Zyklus so oft wie möglich abfragen
                    do
                    {
                        // The recording always queries address 1.
                        AusgehendesDatenPaket.EASYBusDatenPaket(1, EASYBusBefehle.eEASYBusBefehl.ACHTUNG_NUR_TEST_Messe_in_V_A, EASYBusPegelWandler.ePegelWandler.EASYBusPegelWandlerEASYBus);
                        Kommunikation.SendeDatenPaketUeberSchnittstelle(ref AusgehendesDatenPaket);
                        clEASYBusDatenPaket EingehendesDatenPaket = Kommunikation.HoleDatenPaketVonSchnittstelle(ref AusgehendesDatenPaket);
                        // Only OK replies enter the mean. A failed reply keeps just its error and
                        // extended code, overwriting those of earlier failures in the same cycle.
                        if (EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.OK == EingehendesDatenPaket.FehlerCode())
                        {
                            double dblWert = EingehendesDatenPaket.FloatWert();
                            i32Anzahl++;
                            dblSumme += dblWert;
                            dblMin = Math.Min(dblMin, dblWert);
                            dblMax = Math.Max(dblMax, dblWert);
                        }
                        else
                        {
                            eFehler = EingehendesDatenPaket.FehlerCode();
                            dblErweiterterFehlerCode = EingehendesDatenPaket.FloatWert();
                        }
                    }
                    while (this.privbAufzeichnungLäuft && DateTime.UtcNow < dtZyklusEnde);

                    // A stop through ThreadsBeenden drops this cycle unreported, whereas a manual
                    // stop falls through and reports it.
                    if (this.privbThreadsBeenden)
                    {
                        break;
                    }

                    // With no valid reply, i32Anzahl is 0 and the double division gives NaN; the
                    // mean is only used on the branches that require at least one counted reply.
                    double dblMittel = dblSumme / i32Anzahl;
                    // The condition is tested once per cycle on the mean. The start time is that
                    // cycle's beginning, so the cycle that met the condition is the first one
                    // reported.
                    if (!bGestartet && 0 < i32Anzahl && StartBedingungErfüllt(dblMittel))
                    {
                        bGestartet = true;
                        dtGestartet = dtZyklus;
                    }

                    if (bGestartet)
                    {
                        if (0 < i32Anzahl)
                        {
                            MessWertMelden(ui32SerienNummer, dtZyklus, dblMittel, dblMin, dblMax, EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.OK, 0.0);
                            // The duration runs from the start cycle's beginning to this cycle's
                            // end. For example, with 1000 ms cycles, the fifth reported cycle ends
                            // 5 s after the start, so a StoppZeit of 5 stops there.
                            if (StoppBedingungErfüllt(dblMittel, dtZyklusEnde - dtGestartet))
                            {
                                // Cleared here so the loop ends after this cycle; the end events
                                // follow after the lock is released.
                                this.privbAufzeichnungLäuft = false;
                            }
                        }
                        else
                        {
                            // Fehler (z. B. Sensor abgesteckt): der erweiterte Fehlercode steht im Messwert
                            MessWertMelden(ui32SerienNummer, dtZyklus, dblErweiterterFehlerCode, dblErweiterterFehlerCode, dblErweiterterFehlerCode, eFehler, dblErweiterterFehlerCode);
                        }
                    }

                    // Verpasste Zyklen (z. B. nach einer Zeitüberschreitung) überspringen
                    dtZyklus = dtZyklusEnde;
                    // For example, with 500 ms cycles, a cycle end of 10.0 s and the time now at
                    // 11.2 s, the loop moves to 10.5 and then 11.0 and stops, because 11.5 is
                    // still ahead. The next cycle therefore runs from 11.0 to 11.5.
                    while (dtZyklus.AddMilliseconds(this.privui64ZyklusZeit) <= DateTime.UtcNow)
                    {
                        dtZyklus = dtZyklus.AddMilliseconds(this.privui64ZyklusZeit);
                    }
                }

                // The port is closed while the lock is still held, so the next user finds it
                // closed and opens it again.
                Kommunikation.PortSchliessen();
            }

            // After ThreadsBeenden no end events are raised.
            if (!this.privbThreadsBeenden)
            {
                this.privbAufzeichnungLäuft = false;
                if (this.onEASYBusDatenEingegangen != null)
                {
                    // The last event carries the final cycle start and the end code in every
                    // numeric field, so listeners can tell it from a measurement. It is not added
                    // to privlstMessWerte, so it never reaches the file.
                    this.onEASYBusDatenEingegangen(this, new MessDatenEventArgs(ui32SerienNummer, dtZyklus, dblAufzeichnungBeendet, dblAufzeichnungBeendet, dblAufzeichnungBeendet,
                                                                                EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.FEHLER_ROSEN_AUFZEICHNUNG_BEENDET, dblAufzeichnungBeendet));
                }
                if (this.onMessungBeendet != null)
                {
                    this.onMessungBeendet(this, new MessungBeendetEventArgs());
                }
            }
        }

        private void MessWertMelden(UInt32 inui32SerienNummer, DateTime indtZeitPunkt, double indblMessWert, double indblMinWert, double indblMaxWert,
                                    EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen inFehlerCode, double indblErweiterterFehlerCode)
        {
            lock (this.privlstMessWerte)
            {
                this.privlstMessWerte.Add(new clMessWert { ZeitPunkt = indtZeitPunkt, MessWert = indblMessWert, FehlerCode = inFehlerCode });
            }
            // Only the recording thread writes this counter, so it is increased without a lock.
            this.privui64DatenIndex++;

            // Raised on the recording thread while it still holds the port lock, so a slow handler
            // delays the next cycle's queries.
            if (this.onEASYBusDatenEingegangen != null)
            {
                this.onEASYBusDatenEingegangen(this, new MessDatenEventArgs(inui32SerienNummer, indtZeitPunkt, indblMessWert, indblMinWert, indblMaxWert, inFehlerCode, indblErweiterterFehlerCode));
            }
        }

        /// <summary>
        /// All comparisons are strict. For example, GößerAls with SchwellWert1 = 20.0 does not
        /// start on a mean of exactly 20.0. Zwischen uses SchwellWert1 as the lower and
        /// SchwellWert2 as the upper bound, and Außerhalb is its complement except for the bounds
        /// themselves.
        /// </summary>
        private bool StartBedingungErfüllt(double indblWert)
        {
            switch (this.privStartBedingung)
            {
                case eStartBedingungen.GößerAls:
                    return indblWert > this.privdblSchwellWert1;
                case eStartBedingungen.KleinerAls:
                    return indblWert < this.privdblSchwellWert2;
                case eStartBedingungen.Zwischen:
                    return indblWert > this.privdblSchwellWert1 && indblWert < this.privdblSchwellWert2;
                case eStartBedingungen.Außerhalb:
                    return indblWert < this.privdblSchwellWert1 || indblWert > this.privdblSchwellWert2;
                case eStartBedingungen.NichtStarten:
                default:
                    // Values not listed also start at once.
                    return true;    // keine Bedingung: sofort
            }
        }

        /// <summary>
        /// The stop conditions use SchwellWert3 and SchwellWert4 in the same way as the start
        /// conditions use 1 and 2, again with strict comparisons.
        /// </summary>
        private bool StoppBedingungErfüllt(double indblWert, TimeSpan intsDauer)
        {
            switch (this.privStoppBedingung)
            {
                case eStoppBedingung.NichtStoppen_manuellerStopp:
                case eStoppBedingung.LaengeNach5Sekunden:
                    // These two stop by duration only; with a StoppZeit of 0 they never stop on
                    // their own, which leaves a manual stop.
                    return 0 < this.privui32StoppZeit && intsDauer.TotalSeconds >= this.privui32StoppZeit;
                case eStoppBedingung.GößerAls:
                    return indblWert > this.privdblSchwellWert3;
                case eStoppBedingung.KleinerAls:
                    return indblWert < this.privdblSchwellWert4;
                case eStoppBedingung.Zwischen:
                    return indblWert > this.privdblSchwellWert3 && indblWert < this.privdblSchwellWert4;
                case eStoppBedingung.Außerhalb:
                    return indblWert < this.privdblSchwellWert3 || indblWert > this.privdblSchwellWert4;
                case eStoppBedingung.NichtStoppen:
                default:
                    return false;   // nur manueller Stopp
            }
        }

        #endregion

        #region Speichern

        private void MessWerteSchreiben()
        {
            List<clMessWert> lstMessWerte;

            // Raised on the writer thread before the buffer is copied.
            if (this.onMessungWirdGespeichert != null)
            {
                this.onMessungWirdGespeichert(this, new MessungBeendetSpeichereMessdatenEventArgs());
            }

            lock (this.privlstMessWerte)
            {
                // A snapshot lets the recording keep appending while the database is written,
                // without waiting for the slow disk work.
                lstMessWerte = new List<clMessWert>(this.privlstMessWerte);
            }

            using (SQLiteConnection con = new SQLiteConnection(String.Format("Data Source={0};Version=3", this.privstrDatenBankDatei)))
            {
                con.Open();
                // One transaction for all rows makes SQLite commit once instead of once per row,
                // and the rows become visible together at Commit.
                using (SQLiteTransaction tr = con.BeginTransaction())
                using (SQLiteCommand cmd = new SQLiteCommand("INSERT INTO messwerte (zeit, messwert, messwertfehlercode, kommentar, kommentarpositionx, kommentarpositiony) VALUES (@zeit, @messwert, @messwertfehlercode, @kommentar, @kommentarpositionx, @kommentarpositiony);", con, tr))
                {
                    // ThreadsBeenden is checked on every row so shutdown can cut a long write
                    // short; rows already inserted are still committed below.
                    for (int i32Lauf = 0; i32Lauf < lstMessWerte.Count && !this.privbThreadsBeenden; i32Lauf++)
                    {
                        clMessWert MessWert = lstMessWerte[i32Lauf];
                        // Der Kommentar der Aufzeichnung steht am ersten Messwert
                        bool bKommentar = 0 == i32Lauf && !String.IsNullOrEmpty(this.privstrKommentar);

                        // The command text stays the same, and only the parameters are rebuilt for
                        // each row.
                        cmd.Parameters.Clear();
                        // The text has millisecond precision and no zone marker; ZeitPunkt is the
                        // UTC cycle start. The fixed-width format sorts as text in time order.
                        cmd.Parameters.AddWithValue("@zeit", MessWert.ZeitPunkt.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture));
                        cmd.Parameters.AddWithValue("@messwert", MessWert.MessWert);
                        cmd.Parameters.AddWithValue("@messwertfehlercode", (Int32)MessWert.FehlerCode);
                        cmd.Parameters.AddWithValue("@kommentar", bKommentar ? (object)this.privstrKommentar : DBNull.Value);
                        // X is the timestamp as an OLE Automation date number and Y is the value,
                        // which places the comment at the first recorded point.
                        cmd.Parameters.AddWithValue("@kommentarpositionx", bKommentar ? (object)MessWert.ZeitPunkt.ToOADate() : DBNull.Value);
                        cmd.Parameters.AddWithValue("@kommentarpositiony", bKommentar ? (object)MessWert.MessWert : DBNull.Value);
                        cmd.ExecuteNonQuery();
                    }
                    // Commit also runs when the loop was cut short, keeping the rows inserted so
                    // far.
                    tr.Commit();
                }
            }

            lock (this.privlstMessWerte)
            {
                // Removes by count from the front, so values appended after the snapshot stay in
                // the list.
                this.privlstMessWerte.RemoveRange(0, lstMessWerte.Count);
            }

            // Cleared before the event, so a handler already sees the writer as finished.
            this.privbSchreibeThreadLäuft = false;
            if (this.onDatenSpeichernBeendet != null && !this.privbThreadsBeenden)
            {
                this.onDatenSpeichernBeendet(this, new DatenSpeichernBeendetEventArgs());
            }
        }

        #endregion
    }
}
