/*
 * Reads a device's properties over the EASYBus serial bus into cached value objects, writes single
 * values back, and turns the cached raw integers into a serial number, a status-flag list and a
 * text label. LeseDatenÜberEASYBus opens the port and broadcasts an information query. It then
 * retries the serial-number query, and only if that succeeds does it query version, status,
 * display and measuring ranges, offset, scale and identifier pairs. Each reply goes through the
 * same pair of shared packet fields, and onEASYBusDatenÜbertragungBeendet is raised after most
 * steps. The accessor methods only read what the last transfer cached, so LeseDatenÜberEASYBus
 * must run first, or they report the initial status of each value object.
 */
using System;
using ManagedEASYBus;
using EASYBusSerienNummern = ManagedEASYBus.EASYBusSerienNummern;
using EASYBusStatusFlags = ManagedEASYBus.EASYBusStatusFlags;
using EASYBusBefehle = ManagedEASYBus.EASYBusBefehle;
using EASYBusFehlerMeldungen = ManagedEASYBus.EASYBusFehlerMeldungen;
using EASYBusPegelWandler = ManagedEASYBus.EASYBusPegelWandler;

namespace EASYBusEigenschaften
{
    /// <summary>
    /// Base for concrete EASYBus device classes: it owns one communication object bound to one COM
    /// port and keeps the last answer for every queried property. LeseDatenÜberEASYBus and
    /// ÄndereWertÜberEASYBus are virtual so derived devices can change the query sequence. All
    /// other members only read state those two methods have filled.
    /// </summary>
    public abstract class StandardEASYBusGerätAbstrahierung
    {
        /// <summary>
        /// Handler signature for the transfer-finished event; every raise in this class passes null
        /// as source, so handlers must take port, address and packets from the event arguments.
        /// </summary>
        public delegate void EASYBusEventArgsEventHandler(object source, EASYBusEventArgs e);

        /// <summary>
        /// Raised after a request/reply exchange. It fires for the serial-number attempt, for
        /// version through scale when the serial number succeeded, and once in
        /// ÄndereWertÜberEASYBus. The identifier queries raise it in no case.
        /// </summary>
        public event EASYBusEventArgsEventHandler onEASYBusDatenÜbertragungBeendet;
        /// <summary>
        /// Created once in the constructor with the port number and 4800; every transfer in this
        /// class opens and closes the port through this single object.
        /// </summary>
        protected clEASYBusKommunikation privKommunikation;
        /// <summary>
        /// Reused for every request: each step rebuilds it with a new address and command before
        /// sending it. HoleDatenPaketVonSchnittstelle also receives it by ref to match the reply.
        /// </summary>
        protected clEASYBusDatenPaket privAusgehendesDatenPaket;
        /// <summary>
        /// Replaced by each reply, so after LeseDatenÜberEASYBus it holds the last answer received,
        /// not one per property.
        /// </summary>
        protected clEASYBusDatenPaket privEingehendesDatenPaket;
        /// <summary>
        /// Public, unlike the serial number and status, because callers read it directly; it is set
        /// from the version query's error code and integer value.
        /// </summary>
        public clGeräteVersion Version;
        /// <summary>
        /// Holds the error status and raw integer of the serial-number reply; the two SerienNummer
        /// overloads read it back. It is overwritten on every retry, so after LeseDatenÜberEASYBus
        /// it keeps the last attempt.
        /// </summary>
        protected clEASYBusIntegerWert privSerienNummer;
        /// <summary>
        /// Raw status word plus error code; SystemStatus splits it into individual flags.
        /// </summary>
        protected clEASYBusIntegerWert privSystemStatus;
        /// <summary>
        /// The eight Bezeichner fields each hold one 16-bit reply carrying two label characters.
        /// Bezeichner concatenates them in the order 01, 23, 45, 67, 89, AB, CD, EF into a
        /// 16-character text.
        /// </summary>
        protected clEASYBusIntegerWert privBezeichner01;
        protected clEASYBusIntegerWert privBezeichner23;
        protected clEASYBusIntegerWert privBezeichner45;
        protected clEASYBusIntegerWert privBezeichner67;
        protected clEASYBusIntegerWert privBezeichner89;
        protected clEASYBusIntegerWert privBezeichnerAB;
        protected clEASYBusIntegerWert privBezeichnerCD;
        protected clEASYBusIntegerWert privBezeichnerEF;
        /// <summary>
        /// Display range: unit and measuring type store an integer reply, while min and max store
        /// float and integer together.
        /// </summary>
        public clEASYBusEinheit AnzeigeBereichEinheit;
        public clEASYBusMessart AnzeigeBereichMessArt;
        public clEASYBusAnzeigeWert AnzeigeBereichMin;
        public clEASYBusAnzeigeWert AnzeigeBereichMax;
        /// <summary>
        /// Measuring range, filled the same way as the display range but from the MessBereich
        /// commands.
        /// </summary>
        public clEASYBusEinheit MessBereichEinheit;
        public clEASYBusMessart MessBereichMessArt;
        public clEASYBusAnzeigeWert MessBereichMin;
        public clEASYBusAnzeigeWert MessBereichMax;
        /// <summary>
        /// Offset and Scale are filled by the read sequence and can be changed through
        /// ÄndereWertÜberEASYBus with the NullLinieOffsetSetzen and SkalierungsFaktorSetzen
        /// commands.
        /// </summary>
        public clEASYBusAnzeigeWert Offset;
        public clEASYBusAnzeigeWert Scale;

        /// <summary>
        /// Only builds objects; it opens no port and sends nothing. Every value object therefore
        /// starts in whatever default state its own constructor gives until LeseDatenÜberEASYBus
        /// has run.
        /// </summary>
        public StandardEASYBusGerätAbstrahierung(short i16ComPortNummer)
        {
            this.Version = new clGeräteVersion();
            this.privSerienNummer = new clEASYBusIntegerWert();
            this.privSystemStatus = new clEASYBusIntegerWert();
            this.privBezeichner01 = new clEASYBusIntegerWert();
            this.privBezeichner23 = new clEASYBusIntegerWert();
            this.privBezeichner45 = new clEASYBusIntegerWert();
            this.privBezeichner67 = new clEASYBusIntegerWert();
            this.privBezeichner89 = new clEASYBusIntegerWert();
            this.privBezeichnerAB = new clEASYBusIntegerWert();
            this.privBezeichnerCD = new clEASYBusIntegerWert();
            this.privBezeichnerEF = new clEASYBusIntegerWert();
            this.MessBereichEinheit = new clEASYBusEinheit();
            this.MessBereichMessArt = new clEASYBusMessart();
            this.MessBereichMin = new clEASYBusAnzeigeWert();
            this.MessBereichMax = new clEASYBusAnzeigeWert();
            this.AnzeigeBereichEinheit = new clEASYBusEinheit();
            this.AnzeigeBereichMessArt = new clEASYBusMessart();
            this.AnzeigeBereichMin = new clEASYBusAnzeigeWert();
            this.AnzeigeBereichMax = new clEASYBusAnzeigeWert();
            this.Offset = new clEASYBusAnzeigeWert();
            this.Scale = new clEASYBusAnzeigeWert();
            // Binds the communication object to the given port at 4800; both transfer methods open
            // the port with 4800 again before each exchange.
            this.privKommunikation = new clEASYBusKommunikation(i16ComPortNummer, 4800);
            this.privAusgehendesDatenPaket = new clEASYBusDatenPaket();
            this.privEingehendesDatenPaket = new clEASYBusDatenPaket();
        }

        /// <summary>
        /// Liest die Eigenschaften eines EASYBus-Gerätes aus:
        /// 1.) Der Port wird geöffnet;
        /// 2.) der Eingangspuffer wird gelöscht;
        /// 3.) eine Informationsabfrage wird an alle Geräte (Adresse 255) gesendet,
        ///     danach wird 500 ms gewartet und die Antwort gelesen;
        /// 4.) die Seriennummer wird mit bis zu sechs Versuchen abgefragt;
        /// 5.) gelingt dies, werden Version, Systemstatus, Anzeigebereich, Messbereich,
        ///     Offset, Skalierung und Bezeichner abgefragt;
        ///     nach jeder Abfrage bis einschließlich der Skalierung wird onEASYBusDatenÜbertragungBeendet ausgelöst;
        /// 6.) zum Abschluß wird der Port geschlossen.
        /// </summary>
        /// <param name="inui8Adresse">Adresse des angeschlossen EASYBus-Gerätes</param>
        public virtual void LeseDatenÜberEASYBus(byte inui8Adresse)
        {
            EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen i8FehlerMeldung; //Fehlermeldung beim Port öffnen etc.
            // If the port cannot be opened, the whole sequence is skipped. No event fires and
            // every cached property keeps its previous content.
            i8FehlerMeldung = this.privKommunikation.PortOeffnen(4800);
            short i16Counter;

            if (i8FehlerMeldung == EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.EASYBusKeinFehlerOK)
            {
                // Discards stale bytes left in the receive buffer so the first reply read belongs
                // to the broadcast query.
                this.privKommunikation.PufferLeeren();

                /* Alle angeschlossenen EASYBus-Geräte anfragen */
                privAusgehendesDatenPaket.EASYBusDatenPaket(255, EASYBusBefehle.eEASYBusBefehl.EASYBusBefehlInformationAbfragen, EASYBusPegelWandler.ePegelWandler.EASYBusPegelWandlerEASYBus);
                // Address 255 addresses all devices on the bus; the reply is read into the
                // incoming packet but overwritten by the next step, so it feeds no property.
                privKommunikation.SendeDatenPaketUeberSchnittstelle(ref privAusgehendesDatenPaket);
                // The 500 ms pause gives the devices time to answer the broadcast before the read.
                this.privKommunikation.Schlafen(500);
                this.privEingehendesDatenPaket = privKommunikation.HoleDatenPaketVonSchnittstelle(ref privAusgehendesDatenPaket);

                // Clears any further replies to the broadcast so they cannot be taken as the
                // answer to the serial-number query.
                this.privKommunikation.PufferLeeren();
                // Starts with a non-OK code so the retry loop below runs at least once.
                i8FehlerMeldung = EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.EASYBusFehlerZB3ByteIntUnerwartetesFehlerbyte;
                // Counter runs 5, 4, … 0, giving at most six attempts; the loop also stops as soon
                // as a reply carries the OK code. Example: OK on the second attempt leaves the
                // loop with the counter at 4 after two requests. Six failures leave the last error
                // in i8FehlerMeldung.
                for (i16Counter = 5; i16Counter >= 0 && i8FehlerMeldung != EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.EASYBusKeinFehlerOK; i16Counter--)
                {
                    privAusgehendesDatenPaket.EASYBusDatenPaket(inui8Adresse, EASYBusBefehle.eEASYBusBefehl.EASYBusBefehlSerienNummerBefehl, EASYBusPegelWandler.ePegelWandler.EASYBusPegelWandlerEASYBus);
                    privKommunikation.SendeDatenPaketUeberSchnittstelle(ref privAusgehendesDatenPaket);
                    this.privEingehendesDatenPaket = privKommunikation.HoleDatenPaketVonSchnittstelle(ref privAusgehendesDatenPaket);
                    // Stores each attempt's result, so a failing last attempt leaves an error
                    // status in the cached serial number.
                    this.privSerienNummer.WertSetzen(this.privEingehendesDatenPaket.FehlerCode(), this.privEingehendesDatenPaket.IntegerWert());
                    i8FehlerMeldung = this.privEingehendesDatenPaket.FehlerCode();
                }

                // This event fires whether or not the serial number was read, so handlers also see
                // the failed final attempt.
                if (this.onEASYBusDatenÜbertragungBeendet != null)
                {
                    EASYBusEventArgs e = new EASYBusEventArgs(this.privKommunikation.ComPortNummer(), inui8Adresse, this.privAusgehendesDatenPaket, this.privEingehendesDatenPaket);
                    // The event args wrap the shared packet fields themselves, and they are
                    // disposed right after the handlers return.
                    this.onEASYBusDatenÜbertragungBeendet(null, e);
                    e.Dispose();
                }

                // A device that never answered the serial-number query gets no further queries;
                // the port is still closed below.
                if (i8FehlerMeldung == EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.EASYBusKeinFehlerOK)
                {
                    // Each following block repeats one pattern: build the request for this
                    // address, send it, read the reply into the incoming packet, then store error
                    // code and value. The next block reuses both packets, so a handler must copy
                    // anything it needs before returning.
                    privAusgehendesDatenPaket.EASYBusDatenPaket(inui8Adresse, EASYBusBefehle.eEASYBusBefehl.EASYBusBefehlVersionsNummer, EASYBusPegelWandler.ePegelWandler.EASYBusPegelWandlerEASYBus);
                    privKommunikation.SendeDatenPaketUeberSchnittstelle(ref privAusgehendesDatenPaket);
                    this.privEingehendesDatenPaket = privKommunikation.HoleDatenPaketVonSchnittstelle(ref privAusgehendesDatenPaket);
                    // The value object receives the error code together with the value, so a
                    // failed query is cached as an error instead of being silently skipped.
                    this.Version.WertSetzen(this.privEingehendesDatenPaket.FehlerCode(), this.privEingehendesDatenPaket.IntegerWert());

                    if (this.onEASYBusDatenÜbertragungBeendet != null)
                    {
                        EASYBusEventArgs e = new EASYBusEventArgs(this.privKommunikation.ComPortNummer(), inui8Adresse, this.privAusgehendesDatenPaket, this.privEingehendesDatenPaket);
                        this.onEASYBusDatenÜbertragungBeendet(null, e);
                        e.Dispose();
                    }

                    privAusgehendesDatenPaket.EASYBusDatenPaket(inui8Adresse, EASYBusBefehle.eEASYBusBefehl.EASYBusBefehlStatusAbfrage, EASYBusPegelWandler.ePegelWandler.EASYBusPegelWandlerEASYBus);
                    privKommunikation.SendeDatenPaketUeberSchnittstelle(ref privAusgehendesDatenPaket);
                    this.privEingehendesDatenPaket = privKommunikation.HoleDatenPaketVonSchnittstelle(ref privAusgehendesDatenPaket);
                    this.privSystemStatus.WertSetzen(this.privEingehendesDatenPaket.FehlerCode(), this.privEingehendesDatenPaket.IntegerWert());

                    if (this.onEASYBusDatenÜbertragungBeendet != null)
                    {
                        EASYBusEventArgs e = new EASYBusEventArgs(this.privKommunikation.ComPortNummer(), inui8Adresse, this.privAusgehendesDatenPaket, this.privEingehendesDatenPaket);
                        this.onEASYBusDatenÜbertragungBeendet(null, e);
                        e.Dispose();
                    }

                    privAusgehendesDatenPaket.EASYBusDatenPaket(inui8Adresse, EASYBusBefehle.eEASYBusBefehl.EASYBusBefehlAnzeigeBereichMinAbfragen, EASYBusPegelWandler.ePegelWandler.EASYBusPegelWandlerEASYBus);
                    privKommunikation.SendeDatenPaketUeberSchnittstelle(ref privAusgehendesDatenPaket);
                    this.privEingehendesDatenPaket = privKommunikation.HoleDatenPaketVonSchnittstelle(ref privAusgehendesDatenPaket);
                    // Range limits store float and integer from the same reply; which of the two
                    // is meaningful is decided inside the value object.
                    this.AnzeigeBereichMin.WertSetzen(this.privEingehendesDatenPaket.FehlerCode(), this.privEingehendesDatenPaket.FloatWert(), this.privEingehendesDatenPaket.IntegerWert());

                    if (this.onEASYBusDatenÜbertragungBeendet != null)
                    {
                        EASYBusEventArgs e = new EASYBusEventArgs(this.privKommunikation.ComPortNummer(), inui8Adresse, this.privAusgehendesDatenPaket, this.privEingehendesDatenPaket);
                        this.onEASYBusDatenÜbertragungBeendet(null, e);
                        e.Dispose();
                    }

                    privAusgehendesDatenPaket.EASYBusDatenPaket(inui8Adresse, EASYBusBefehle.eEASYBusBefehl.EASYBusBefehlAnzeigeBereichMaxAbfragen, EASYBusPegelWandler.ePegelWandler.EASYBusPegelWandlerEASYBus);
                    privKommunikation.SendeDatenPaketUeberSchnittstelle(ref privAusgehendesDatenPaket);
                    this.privEingehendesDatenPaket = privKommunikation.HoleDatenPaketVonSchnittstelle(ref privAusgehendesDatenPaket);
                    this.AnzeigeBereichMax.WertSetzen(this.privEingehendesDatenPaket.FehlerCode(), this.privEingehendesDatenPaket.FloatWert(), this.privEingehendesDatenPaket.IntegerWert());

                    if (this.onEASYBusDatenÜbertragungBeendet != null)
                    {
                        EASYBusEventArgs e = new EASYBusEventArgs(this.privKommunikation.ComPortNummer(), inui8Adresse, this.privAusgehendesDatenPaket, this.privEingehendesDatenPaket);
                        this.onEASYBusDatenÜbertragungBeendet(null, e);
                        e.Dispose();
                    }

                    privAusgehendesDatenPaket.EASYBusDatenPaket(inui8Adresse, EASYBusBefehle.eEASYBusBefehl.EASYBusBefehlAnzeigeBereichEinheitAbfragen, EASYBusPegelWandler.ePegelWandler.EASYBusPegelWandlerEASYBus);
                    privKommunikation.SendeDatenPaketUeberSchnittstelle(ref privAusgehendesDatenPaket);
                    this.privEingehendesDatenPaket = privKommunikation.HoleDatenPaketVonSchnittstelle(ref privAusgehendesDatenPaket);
                    // Unit and measuring type are cached from the integer part of the reply only.
                    this.AnzeigeBereichEinheit.WertSetzen(this.privEingehendesDatenPaket.FehlerCode(), this.privEingehendesDatenPaket.IntegerWert());

                    if (this.onEASYBusDatenÜbertragungBeendet != null)
                    {
                        EASYBusEventArgs e = new EASYBusEventArgs(this.privKommunikation.ComPortNummer(), inui8Adresse, this.privAusgehendesDatenPaket, this.privEingehendesDatenPaket);
                        this.onEASYBusDatenÜbertragungBeendet(null, e);
                        e.Dispose();
                    }

                    privAusgehendesDatenPaket.EASYBusDatenPaket(inui8Adresse, EASYBusBefehle.eEASYBusBefehl.EASYBusBefehlAnzeigeBereichMessArtAbfragen, EASYBusPegelWandler.ePegelWandler.EASYBusPegelWandlerEASYBus);
                    privKommunikation.SendeDatenPaketUeberSchnittstelle(ref privAusgehendesDatenPaket);
                    this.privEingehendesDatenPaket = privKommunikation.HoleDatenPaketVonSchnittstelle(ref privAusgehendesDatenPaket);
                    this.AnzeigeBereichMessArt.WertSetzen(this.privEingehendesDatenPaket.FehlerCode(), this.privEingehendesDatenPaket.IntegerWert());

                    if (this.onEASYBusDatenÜbertragungBeendet != null)
                    {
                        // From the display measuring type onward, handlers get fresh packet
                        // objects built from the shared packets' bytes instead of the shared
                        // fields. These copies are disposed after the handlers return, while the
                        // shared packets stay in use for the next query. The first six events
                        // still pass the shared fields directly.
                        clEASYBusDatenPaket clAusgehendesPaket = new clEASYBusDatenPaket();
                        clEASYBusDatenPaket clEingehendesPaket = new clEASYBusDatenPaket();
                        // Outgoing copy is filled by appending bytes, the incoming copy by the
                        // byte-array overload of EASYBusDatenPaket. The byte count is narrowed to
                        // sbyte for both calls.
                        clAusgehendesPaket.BytesHinzufuegen(privAusgehendesDatenPaket.DatenBytes(), (sbyte)privAusgehendesDatenPaket.AnzahlDerVorhandeneDatenBytes());
                        clEingehendesPaket.EASYBusDatenPaket(privEingehendesDatenPaket.DatenBytes(), (sbyte)privEingehendesDatenPaket.AnzahlDerVorhandeneDatenBytes());
                        EASYBusEventArgs e = new EASYBusEventArgs(this.privKommunikation.ComPortNummer(), inui8Adresse, clAusgehendesPaket, clEingehendesPaket);
                        this.onEASYBusDatenÜbertragungBeendet(null, e);
                        // Disposal order: the event args first, then both copies, so no
                        // handler-visible object outlives this block.
                        e.Dispose();
                        clAusgehendesPaket.Dispose();
                        clEingehendesPaket.Dispose();
                    }

                    privAusgehendesDatenPaket.EASYBusDatenPaket(inui8Adresse, EASYBusBefehle.eEASYBusBefehl.EASYBusBefehlMessBereichMinAbfragen, EASYBusPegelWandler.ePegelWandler.EASYBusPegelWandlerEASYBus);
                    privKommunikation.SendeDatenPaketUeberSchnittstelle(ref privAusgehendesDatenPaket);
                    this.privEingehendesDatenPaket = privKommunikation.HoleDatenPaketVonSchnittstelle(ref privAusgehendesDatenPaket);
                    this.MessBereichMin.WertSetzen(this.privEingehendesDatenPaket.FehlerCode(), this.privEingehendesDatenPaket.FloatWert(), this.privEingehendesDatenPaket.IntegerWert());

                    if (this.onEASYBusDatenÜbertragungBeendet != null)
                    {
                        clEASYBusDatenPaket clAusgehendesPaket = new clEASYBusDatenPaket();
                        clEASYBusDatenPaket clEingehendesPaket = new clEASYBusDatenPaket();
                        clAusgehendesPaket.BytesHinzufuegen(privAusgehendesDatenPaket.DatenBytes(), (sbyte)privAusgehendesDatenPaket.AnzahlDerVorhandeneDatenBytes());
                        clEingehendesPaket.EASYBusDatenPaket(privEingehendesDatenPaket.DatenBytes(), (sbyte)privEingehendesDatenPaket.AnzahlDerVorhandeneDatenBytes());
                        EASYBusEventArgs e = new EASYBusEventArgs(this.privKommunikation.ComPortNummer(), inui8Adresse, clAusgehendesPaket, clEingehendesPaket);
                        this.onEASYBusDatenÜbertragungBeendet(null, e);
                        e.Dispose();
                        clAusgehendesPaket.Dispose();
                        clEingehendesPaket.Dispose();
                    }

                    privAusgehendesDatenPaket.EASYBusDatenPaket(inui8Adresse, EASYBusBefehle.eEASYBusBefehl.EASYBusBefehlMessBereichMaxAbfragen, EASYBusPegelWandler.ePegelWandler.EASYBusPegelWandlerEASYBus);
                    privKommunikation.SendeDatenPaketUeberSchnittstelle(ref privAusgehendesDatenPaket);
                    this.privEingehendesDatenPaket = privKommunikation.HoleDatenPaketVonSchnittstelle(ref privAusgehendesDatenPaket);
                    this.MessBereichMax.WertSetzen(this.privEingehendesDatenPaket.FehlerCode(), this.privEingehendesDatenPaket.FloatWert(), this.privEingehendesDatenPaket.IntegerWert());

                    if (this.onEASYBusDatenÜbertragungBeendet != null)
                    {
                        clEASYBusDatenPaket clAusgehendesPaket = new clEASYBusDatenPaket();
                        clEASYBusDatenPaket clEingehendesPaket = new clEASYBusDatenPaket();
                        clAusgehendesPaket.BytesHinzufuegen(privAusgehendesDatenPaket.DatenBytes(), (sbyte)privAusgehendesDatenPaket.AnzahlDerVorhandeneDatenBytes());
                        clEingehendesPaket.EASYBusDatenPaket(privEingehendesDatenPaket.DatenBytes(), (sbyte)privEingehendesDatenPaket.AnzahlDerVorhandeneDatenBytes());
                        EASYBusEventArgs e = new EASYBusEventArgs(this.privKommunikation.ComPortNummer(), inui8Adresse, clAusgehendesPaket, clEingehendesPaket);
                        this.onEASYBusDatenÜbertragungBeendet(null, e);
                        e.Dispose();
                        clAusgehendesPaket.Dispose();
                        clEingehendesPaket.Dispose();
                    }

                    privAusgehendesDatenPaket.EASYBusDatenPaket(inui8Adresse, EASYBusBefehle.eEASYBusBefehl.EASYBusBefehlMessBereichEinheitAbfragen, EASYBusPegelWandler.ePegelWandler.EASYBusPegelWandlerEASYBus);
                    privKommunikation.SendeDatenPaketUeberSchnittstelle(ref privAusgehendesDatenPaket);
                    this.privEingehendesDatenPaket = privKommunikation.HoleDatenPaketVonSchnittstelle(ref privAusgehendesDatenPaket);
                    this.MessBereichEinheit.WertSetzen(this.privEingehendesDatenPaket.FehlerCode(), this.privEingehendesDatenPaket.IntegerWert());

                    if (this.onEASYBusDatenÜbertragungBeendet != null)
                    {
                        clEASYBusDatenPaket clAusgehendesPaket = new clEASYBusDatenPaket();
                        clEASYBusDatenPaket clEingehendesPaket = new clEASYBusDatenPaket();
                        clAusgehendesPaket.BytesHinzufuegen(privAusgehendesDatenPaket.DatenBytes(), (sbyte)privAusgehendesDatenPaket.AnzahlDerVorhandeneDatenBytes());
                        clEingehendesPaket.EASYBusDatenPaket(privEingehendesDatenPaket.DatenBytes(), (sbyte)privEingehendesDatenPaket.AnzahlDerVorhandeneDatenBytes());
                        EASYBusEventArgs e = new EASYBusEventArgs(this.privKommunikation.ComPortNummer(), inui8Adresse, clAusgehendesPaket, clEingehendesPaket);
                        this.onEASYBusDatenÜbertragungBeendet(null, e);
                        e.Dispose();
                        clAusgehendesPaket.Dispose();
                        clEingehendesPaket.Dispose();
                    }

                    privAusgehendesDatenPaket.EASYBusDatenPaket(inui8Adresse, EASYBusBefehle.eEASYBusBefehl.EASYBusBefehlMessBereichMessArtAbfragen, EASYBusPegelWandler.ePegelWandler.EASYBusPegelWandlerEASYBus);
                    privKommunikation.SendeDatenPaketUeberSchnittstelle(ref privAusgehendesDatenPaket);
                    this.privEingehendesDatenPaket = privKommunikation.HoleDatenPaketVonSchnittstelle(ref privAusgehendesDatenPaket);
                    this.MessBereichMessArt.WertSetzen(this.privEingehendesDatenPaket.FehlerCode(), this.privEingehendesDatenPaket.IntegerWert());

                    if (this.onEASYBusDatenÜbertragungBeendet != null)
                    {
                        clEASYBusDatenPaket clAusgehendesPaket = new clEASYBusDatenPaket();
                        clEASYBusDatenPaket clEingehendesPaket = new clEASYBusDatenPaket();
                        clAusgehendesPaket.BytesHinzufuegen(privAusgehendesDatenPaket.DatenBytes(), (sbyte)privAusgehendesDatenPaket.AnzahlDerVorhandeneDatenBytes());
                        clEingehendesPaket.EASYBusDatenPaket(privEingehendesDatenPaket.DatenBytes(), (sbyte)privEingehendesDatenPaket.AnzahlDerVorhandeneDatenBytes());
                        EASYBusEventArgs e = new EASYBusEventArgs(this.privKommunikation.ComPortNummer(), inui8Adresse, clAusgehendesPaket, clEingehendesPaket);
                        this.onEASYBusDatenÜbertragungBeendet(null, e);
                        e.Dispose();
                        clAusgehendesPaket.Dispose();
                        clEingehendesPaket.Dispose();
                    }

                    privAusgehendesDatenPaket.EASYBusDatenPaket(inui8Adresse, EASYBusBefehle.eEASYBusBefehl.EASYBusBefehlNullLinieOffsetAbfragen, EASYBusPegelWandler.ePegelWandler.EASYBusPegelWandlerEASYBus);
                    privKommunikation.SendeDatenPaketUeberSchnittstelle(ref privAusgehendesDatenPaket);
                    this.privEingehendesDatenPaket = privKommunikation.HoleDatenPaketVonSchnittstelle(ref privAusgehendesDatenPaket);
                    this.Offset.WertSetzen(this.privEingehendesDatenPaket.FehlerCode(), this.privEingehendesDatenPaket.FloatWert(), this.privEingehendesDatenPaket.IntegerWert());

                    if (this.onEASYBusDatenÜbertragungBeendet != null)
                    {
                        clEASYBusDatenPaket clAusgehendesPaket = new clEASYBusDatenPaket();
                        clEASYBusDatenPaket clEingehendesPaket = new clEASYBusDatenPaket();
                        clAusgehendesPaket.BytesHinzufuegen(privAusgehendesDatenPaket.DatenBytes(), (sbyte)privAusgehendesDatenPaket.AnzahlDerVorhandeneDatenBytes());
                        clEingehendesPaket.EASYBusDatenPaket(privEingehendesDatenPaket.DatenBytes(), (sbyte)privEingehendesDatenPaket.AnzahlDerVorhandeneDatenBytes());
                        EASYBusEventArgs e = new EASYBusEventArgs(this.privKommunikation.ComPortNummer(), inui8Adresse, clAusgehendesPaket, clEingehendesPaket);
                        this.onEASYBusDatenÜbertragungBeendet(null, e);
                        e.Dispose();
                        clAusgehendesPaket.Dispose();
                        clEingehendesPaket.Dispose();
                    }

                    privAusgehendesDatenPaket.EASYBusDatenPaket(inui8Adresse, EASYBusBefehle.eEASYBusBefehl.EASYBusBefehlSkalierungsFaktorAbfragen, EASYBusPegelWandler.ePegelWandler.EASYBusPegelWandlerEASYBus);
                    privKommunikation.SendeDatenPaketUeberSchnittstelle(ref privAusgehendesDatenPaket);
                    this.privEingehendesDatenPaket = privKommunikation.HoleDatenPaketVonSchnittstelle(ref privAusgehendesDatenPaket);
                    this.Scale.WertSetzen(this.privEingehendesDatenPaket.FehlerCode(), this.privEingehendesDatenPaket.FloatWert(), this.privEingehendesDatenPaket.IntegerWert());

                    if (this.onEASYBusDatenÜbertragungBeendet != null)
                    {
                        clEASYBusDatenPaket clAusgehendesPaket = new clEASYBusDatenPaket();
                        clEASYBusDatenPaket clEingehendesPaket = new clEASYBusDatenPaket();
                        clAusgehendesPaket.BytesHinzufuegen(privAusgehendesDatenPaket.DatenBytes(), (sbyte)privAusgehendesDatenPaket.AnzahlDerVorhandeneDatenBytes());
                        clEingehendesPaket.EASYBusDatenPaket(privEingehendesDatenPaket.DatenBytes(), (sbyte)privEingehendesDatenPaket.AnzahlDerVorhandeneDatenBytes());
                        EASYBusEventArgs e = new EASYBusEventArgs(this.privKommunikation.ComPortNummer(), inui8Adresse, clAusgehendesPaket, clEingehendesPaket);
                        this.onEASYBusDatenÜbertragungBeendet(null, e);
                        e.Dispose();
                        clAusgehendesPaket.Dispose();
                        clEingehendesPaket.Dispose();
                    }

                    // Label queries run without any event. The first reply decides whether the
                    // device supports identifiers at all.
                    privAusgehendesDatenPaket.EASYBusDatenPaket(inui8Adresse, EASYBusBefehle.eEASYBusBefehl.EASYBusBefehlBezeichnerBefehl1, EASYBusPegelWandler.ePegelWandler.EASYBusPegelWandlerEASYBus);
                    privKommunikation.SendeDatenPaketUeberSchnittstelle(ref privAusgehendesDatenPaket);
                    this.privEingehendesDatenPaket = privKommunikation.HoleDatenPaketVonSchnittstelle(ref privAusgehendesDatenPaket);
                    this.privBezeichner01.WertSetzen(this.privEingehendesDatenPaket.FehlerCode(), this.privEingehendesDatenPaket.IntegerWert());
                    // An "unknown command" reply to the first label query skips the other seven.
                    // The fields 23 to EF then keep whatever they held before, so Bezeichner may
                    // combine a failed first pair with older pairs.
                    if (this.privEingehendesDatenPaket.FehlerCode() != EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.EASYBusFehlerBefehlUnbekannt)
                    {
                        privAusgehendesDatenPaket.EASYBusDatenPaket(inui8Adresse, EASYBusBefehle.eEASYBusBefehl.EASYBusBefehlBezeichnerBefehl2, EASYBusPegelWandler.ePegelWandler.EASYBusPegelWandlerEASYBus);
                        privKommunikation.SendeDatenPaketUeberSchnittstelle(ref privAusgehendesDatenPaket);
                        this.privEingehendesDatenPaket = privKommunikation.HoleDatenPaketVonSchnittstelle(ref privAusgehendesDatenPaket);
                        this.privBezeichner23.WertSetzen(this.privEingehendesDatenPaket.FehlerCode(), this.privEingehendesDatenPaket.IntegerWert());

                        privAusgehendesDatenPaket.EASYBusDatenPaket(inui8Adresse, EASYBusBefehle.eEASYBusBefehl.EASYBusBefehlBezeichnerBefehl3, EASYBusPegelWandler.ePegelWandler.EASYBusPegelWandlerEASYBus);
                        privKommunikation.SendeDatenPaketUeberSchnittstelle(ref privAusgehendesDatenPaket);
                        this.privEingehendesDatenPaket = privKommunikation.HoleDatenPaketVonSchnittstelle(ref privAusgehendesDatenPaket);
                        this.privBezeichner45.WertSetzen(this.privEingehendesDatenPaket.FehlerCode(), this.privEingehendesDatenPaket.IntegerWert());

                        privAusgehendesDatenPaket.EASYBusDatenPaket(inui8Adresse, EASYBusBefehle.eEASYBusBefehl.EASYBusBefehlBezeichnerBefehl4, EASYBusPegelWandler.ePegelWandler.EASYBusPegelWandlerEASYBus);
                        privKommunikation.SendeDatenPaketUeberSchnittstelle(ref privAusgehendesDatenPaket);
                        this.privEingehendesDatenPaket = privKommunikation.HoleDatenPaketVonSchnittstelle(ref privAusgehendesDatenPaket);
                        this.privBezeichner67.WertSetzen(this.privEingehendesDatenPaket.FehlerCode(), this.privEingehendesDatenPaket.IntegerWert());

                        privAusgehendesDatenPaket.EASYBusDatenPaket(inui8Adresse, EASYBusBefehle.eEASYBusBefehl.EASYBusBefehlBezeichnerBefehl5, EASYBusPegelWandler.ePegelWandler.EASYBusPegelWandlerEASYBus);
                        privKommunikation.SendeDatenPaketUeberSchnittstelle(ref privAusgehendesDatenPaket);
                        this.privEingehendesDatenPaket = privKommunikation.HoleDatenPaketVonSchnittstelle(ref privAusgehendesDatenPaket);
                        this.privBezeichner89.WertSetzen(this.privEingehendesDatenPaket.FehlerCode(), this.privEingehendesDatenPaket.IntegerWert());

                        privAusgehendesDatenPaket.EASYBusDatenPaket(inui8Adresse, EASYBusBefehle.eEASYBusBefehl.EASYBusBefehlBezeichnerBefehl6, EASYBusPegelWandler.ePegelWandler.EASYBusPegelWandlerEASYBus);
                        privKommunikation.SendeDatenPaketUeberSchnittstelle(ref privAusgehendesDatenPaket);
                        this.privEingehendesDatenPaket = privKommunikation.HoleDatenPaketVonSchnittstelle(ref privAusgehendesDatenPaket);
                        this.privBezeichnerAB.WertSetzen(this.privEingehendesDatenPaket.FehlerCode(), this.privEingehendesDatenPaket.IntegerWert());

                        privAusgehendesDatenPaket.EASYBusDatenPaket(inui8Adresse, EASYBusBefehle.eEASYBusBefehl.EASYBusBefehlBezeichnerBefehl7, EASYBusPegelWandler.ePegelWandler.EASYBusPegelWandlerEASYBus);
                        privKommunikation.SendeDatenPaketUeberSchnittstelle(ref privAusgehendesDatenPaket);
                        this.privEingehendesDatenPaket = privKommunikation.HoleDatenPaketVonSchnittstelle(ref privAusgehendesDatenPaket);
                        this.privBezeichnerCD.WertSetzen(this.privEingehendesDatenPaket.FehlerCode(), this.privEingehendesDatenPaket.IntegerWert());

                        privAusgehendesDatenPaket.EASYBusDatenPaket(inui8Adresse, EASYBusBefehle.eEASYBusBefehl.EASYBusBefehlBezeichnerBefehl8, EASYBusPegelWandler.ePegelWandler.EASYBusPegelWandlerEASYBus);
                        privKommunikation.SendeDatenPaketUeberSchnittstelle(ref privAusgehendesDatenPaket);
                        this.privEingehendesDatenPaket = privKommunikation.HoleDatenPaketVonSchnittstelle(ref privAusgehendesDatenPaket);
                        this.privBezeichnerEF.WertSetzen(this.privEingehendesDatenPaket.FehlerCode(), this.privEingehendesDatenPaket.IntegerWert());
                    }
                    else
                    {
                        // After an unsupported label command, leftover bytes are flushed and the
                        // code waits 10 ms before the port is closed.
                        this.privKommunikation.PufferLeeren();
                        this.privKommunikation.Schlafen(10);
                    }
                }

                // Reached only when the port was opened, whether or not the serial number was
                // read.
                i8FehlerMeldung = this.privKommunikation.PortSchliessen();

            }
        }

        /// <summary>
        /// Sendet einen Befehl mit Wert an ein EASYBus-Gerät:
        /// 1.) Der Port wird geöffnet;
        /// 2.) das Datenpaket mit Befehl, Float- und Integerwert wird gesendet und die Antwort gelesen;
        /// 3.) der Port wird geschlossen;
        /// 4.) die zum Befehl gehörende Eigenschaft wird mit der Antwort aktualisiert;
        /// 5.) onEASYBusDatenÜbertragungBeendet wird ausgelöst.
        /// </summary>
        /// <param name="ini16ComPortNummer">Com-Port für den Zugriff auf das Gerät (wird nicht ausgewertet)</param>
        /// <param name="inui8Adresse">Adresse des angeschlossen EASYBus-Gerätes</param>
        /// <param name="inEASYBusBefehl">EASYBus-Befehl, der gesendet werden soll, Warnung besonders beim Setzen der Seriennummer!!!</param>
        /// <param name="indblFloatWert">Sendewert für FloatWert</param>
        /// <param name="ini32IntegerWert">Sendewert für IntegerWert</param>
        public virtual void ÄndereWertÜberEASYBus(short ini16ComPortNummer, byte inui8Adresse, EASYBusBefehle.eEASYBusBefehl inEASYBusBefehl, double indblFloatWert, int ini32IntegerWert)
        {
            EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen i8FehlerMeldung; //Fehlermeldung beim Port öffnen etc.
            // Opens the port for one exchange. The communication object already knows the port
            // number, so the ini16ComPortNummer argument plays no part.
            i8FehlerMeldung = this.privKommunikation.PortOeffnen(4800);
            if (i8FehlerMeldung == EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.EASYBusKeinFehlerOK)
            {
                /* Befehl mit Wert an das EASYBus-Gerät senden */
                privAusgehendesDatenPaket.EASYBusDatenPaket(inui8Adresse, inEASYBusBefehl, indblFloatWert, ini32IntegerWert, EASYBusPegelWandler.ePegelWandler.EASYBusPegelWandlerEASYBus);
                // Unlike LeseDatenÜberEASYBus, no buffer flush or pause comes before this send;
                // the reply is read immediately after it.
                privKommunikation.SendeDatenPaketUeberSchnittstelle(ref privAusgehendesDatenPaket);
                // The cached property is later updated from this reply, not from indblFloatWert or
                // ini32IntegerWert. It therefore shows what the device reports after the change.
                this.privEingehendesDatenPaket = privKommunikation.HoleDatenPaketVonSchnittstelle(ref privAusgehendesDatenPaket);
                i8FehlerMeldung = this.privEingehendesDatenPaket.FehlerCode();
                this.privKommunikation.PortSchliessen();
            }
            else
            {
                // On a failed port open, the open error is written into the previous incoming
                // packet. The switch and the event then report it, while the float and integer
                // values are whatever that packet still holds.
                this.privEingehendesDatenPaket.FehlerCode(i8FehlerMeldung);
            }

            // Only the six display-range, offset and scale set commands refresh a cached property.
            // Every other command, including serial-number writes, reaches the caller only through
            // the event.
            switch (inEASYBusBefehl)
            {
                case EASYBusBefehle.eEASYBusBefehl.EASYBusBefehlAnzeigeBereichMinSetzen:
                    this.AnzeigeBereichMin.WertSetzen(i8FehlerMeldung, this.privEingehendesDatenPaket.FloatWert(), this.privEingehendesDatenPaket.IntegerWert());
                    break;
                case EASYBusBefehle.eEASYBusBefehl.EASYBusBefehlAnzeigeBereichMaxSetzen:
                    this.AnzeigeBereichMax.WertSetzen(i8FehlerMeldung, this.privEingehendesDatenPaket.FloatWert(), this.privEingehendesDatenPaket.IntegerWert());
                    break;
                case EASYBusBefehle.eEASYBusBefehl.EASYBusBefehlAnzeigeBereichMessArtSetzen:
                    this.AnzeigeBereichMessArt.WertSetzen(i8FehlerMeldung, this.privEingehendesDatenPaket.IntegerWert());
                    break;
                case EASYBusBefehle.eEASYBusBefehl.EASYBusBefehlAnzeigeBereichEinheitSetzen:
                    this.AnzeigeBereichEinheit.WertSetzen(i8FehlerMeldung, this.privEingehendesDatenPaket.IntegerWert());
                    break;
                case EASYBusBefehle.eEASYBusBefehl.EASYBusBefehlNullLinieOffsetSetzen:
                    this.Offset.WertSetzen(i8FehlerMeldung, this.privEingehendesDatenPaket.FloatWert(), this.privEingehendesDatenPaket.IntegerWert());
                    break;
                case EASYBusBefehle.eEASYBusBefehl.EASYBusBefehlSkalierungsFaktorSetzen:
                    this.Scale.WertSetzen(i8FehlerMeldung, this.privEingehendesDatenPaket.FloatWert(), this.privEingehendesDatenPaket.IntegerWert());
                    break;
                // Commands without a matching cached property leave all value objects unchanged.
                default:
                    break;
            } //switch/case

            // Raised whether or not the port opened or the device answered. The args wrap the
            // shared packet fields and are not disposed here, unlike in LeseDatenÜberEASYBus.
            if (this.onEASYBusDatenÜbertragungBeendet != null)
            {
                this.onEASYBusDatenÜbertragungBeendet(null, new EASYBusEventArgs(this.privKommunikation.ComPortNummer(), inui8Adresse, this.privAusgehendesDatenPaket, this.privEingehendesDatenPaket));
            }
        }

        /// <summary>
        /// Exposes the shared communication object, so callers work with the same port state the
        /// transfer methods use.
        /// </summary>
        public clEASYBusKommunikation Kommunikation
        {
            get { return this.privKommunikation; }
        }

        /// <summary>
        /// Numeric serial number from the cached reply; any non-OK status yields 0, and the status
        /// is returned so callers can tell a failure from a real zero.
        /// </summary>
        public EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen SerienNummer(out UInt32 outui32SerienNummer)
        {
            int i32Wert = 0;
            EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen eStatusLieferung = EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.EASYBusFehlerZB3ByteIntUnerwartetesFehlerbyte; //Bestätigung der Seriennummer
            // WertLesen overwrites the preset status, so the initial value here only matters for
            // the declaration.
            this.privSerienNummer.WertLesen(out eStatusLieferung, out i32Wert); //Integerwert für Seriennummer
            if (eStatusLieferung != EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.EASYBusKeinFehlerOK)
            {
                i32Wert = 0;
            }
            // The int-to-uint cast keeps the bit pattern: -1 becomes 4294967295 and positive
            // values stay the same.
            outui32SerienNummer = (uint)i32Wert;
            return eStatusLieferung;
        }

        /// <summary>
        /// Text form of the serial number; it stays an empty string unless the cached status is OK.
        /// </summary>
        public EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen SerienNummer(out string outstrSerienNummer)
        {
            EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen eStatusLieferung = EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.EASYBusFehlerZB3ByteIntUnerwartetesFehlerbyte; //Bestätigung der Seriennummer
            outstrSerienNummer = "";
            int i32Wert = 0;
            this.privSerienNummer.WertLesen(out eStatusLieferung, out i32Wert);
            if (eStatusLieferung == EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.EASYBusKeinFehlerOK)
            {
                // Formatting is left entirely to SerienNummerAlsString, which receives the raw
                // value reinterpreted as uint.
                outstrSerienNummer = EASYBusSerienNummern.clEASYBusSerienNummern.SerienNummerAlsString((uint)i32Wert);
            }
            return eStatusLieferung;
        }

        /// <summary>
        /// Splits the cached status word into the enum flags it contains. The result is null on a
        /// non-OK status, and an empty array when the status is OK but no member matches.
        /// </summary>
        public EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen SystemStatus(out EASYBusStatusFlags.eStatusFlags[] outSystemStatus)
        {
            outSystemStatus = null;
            EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen eStatusLieferung = EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.EASYBusFehlerZB3ByteIntUnerwartetesFehlerbyte;
            int i32Wert = 0;
            this.privSystemStatus.WertLesen(out eStatusLieferung, out i32Wert);
            if (eStatusLieferung == EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.EASYBusKeinFehlerOK)
            {
                // A zero-length array lets the loop grow the result one entry at a time with
                // Array.Resize.
                outSystemStatus = new EASYBusStatusFlags.eStatusFlags[0];

                // Enum.GetValues returns members sorted by unsigned value, so the flags come out
                // in ascending order regardless of declaration order.
                foreach (int value in Enum.GetValues(typeof(EASYBusStatusFlags.eStatusFlags)))
                {
                    // A member counts as set only if all of its bits are set in the status.
                    // Example: status 0x05 with members 1, 2 and 4 yields 1 and 4; a member 6
                    // would not match. Any member whose value is 0 would match every status.
                    if ((i32Wert & value) == value)
                    {
                        // Grows the array by one per match and writes the flag into the new last
                        // slot, so the array length always equals the number of matched flags.
                        Array.Resize<EASYBusStatusFlags.eStatusFlags>(ref outSystemStatus, outSystemStatus.Length + 1);
                        outSystemStatus[outSystemStatus.Length - 1] = (EASYBusStatusFlags.eStatusFlags)value;
                    }
                }
            }
            return eStatusLieferung;
        }

        /// <summary>
        /// Builds a 16-character label from the eight cached pairs and returns OK only if all eight
        /// pairs were read without error.
        /// </summary>
        public EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen Bezeichner(out string outstrBezeichner)
        {
            // Stays OK unless a pair fails. Each failing pair overwrites it, so the last failing
            // pair in order 01…EF decides the returned code.
            EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen eFehler = EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.EASYBusKeinFehlerOK;
            outstrBezeichner = "";

            int i32Wert = 0;
            byte btHighByte = 0;
            byte btLowByte = 0;

            EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen eStatusLieferung = EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.EASYBusFehlerZB3ByteIntUnerwartetesFehlerbyte;

            //1. Zeichenpaar
            this.privBezeichner01.WertLesen(out eStatusLieferung, out i32Wert);
            // Each of the eight blocks below follows the same rule: on OK it appends the pair's
            // two characters, otherwise two spaces. The string therefore always has 16 characters
            // and keeps each pair's position.
            if (eStatusLieferung == EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.EASYBusKeinFehlerOK)
            {
                // Only the lower 16 bits are used; higher bits of the cached integer are ignored.
                btHighByte = (byte)((i32Wert & 0xFF00) >> 8);
                btLowByte = (byte)(i32Wert & 0xFF);
                // Low byte first, then high byte. Example: 0x4241 gives (char)0x41 followed by
                // (char)0x42. Each byte maps to a character in U+0000–U+00FF, and zero bytes are
                // kept as '\0' rather than trimmed.
                outstrBezeichner = outstrBezeichner + string.Format("{0}{1}", char.ToString((char)btLowByte), char.ToString((char)btHighByte));
            }
            else
            {
                // Two spaces stand in for a failed pair so the following pairs stay at their fixed
                // offsets.
                outstrBezeichner = outstrBezeichner + "  ";
                eFehler = eStatusLieferung;
            } //if/else
            //2. Zeichenpaar
            this.privBezeichner23.WertLesen(out eStatusLieferung, out i32Wert);
            if (eStatusLieferung == EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.EASYBusKeinFehlerOK)
            {
                btHighByte = (byte)((i32Wert & 0xFF00) >> 8);
                btLowByte = (byte)(i32Wert & 0xFF);
                outstrBezeichner = outstrBezeichner + string.Format("{0}{1}", char.ToString((char)btLowByte), char.ToString((char)btHighByte));
            }
            else
            {
                outstrBezeichner = outstrBezeichner + "  ";
                eFehler = eStatusLieferung;
            } //if/else

            //3. Zeichenpaar
            this.privBezeichner45.WertLesen(out eStatusLieferung, out i32Wert);
            if (eStatusLieferung == EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.EASYBusKeinFehlerOK)
            {
                btHighByte = (byte)((i32Wert & 0xFF00) >> 8);
                btLowByte = (byte)(i32Wert & 0xFF);
                outstrBezeichner = outstrBezeichner + string.Format("{0}{1}", char.ToString((char)btLowByte), char.ToString((char)btHighByte));
            }
            else
            {
                outstrBezeichner = outstrBezeichner + "  ";
                eFehler = eStatusLieferung;
            } //if/else
            //4. Zeichenpaar
            this.privBezeichner67.WertLesen(out eStatusLieferung, out i32Wert);
            if (eStatusLieferung == EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.EASYBusKeinFehlerOK)
            {
                btHighByte = (byte)((i32Wert & 0xFF00) >> 8);
                btLowByte = (byte)(i32Wert & 0xFF);
                outstrBezeichner = outstrBezeichner + string.Format("{0}{1}", char.ToString((char)btLowByte), char.ToString((char)btHighByte));
            }
            else
            {
                outstrBezeichner = outstrBezeichner + "  ";
                eFehler = eStatusLieferung;
            } //if/else
            //5. Zeichenpaar
            this.privBezeichner89.WertLesen(out eStatusLieferung, out i32Wert);
            if (eStatusLieferung == EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.EASYBusKeinFehlerOK)
            {
                btHighByte = (byte)((i32Wert & 0xFF00) >> 8);
                btLowByte = (byte)(i32Wert & 0xFF);
                outstrBezeichner = outstrBezeichner + string.Format("{0}{1}", char.ToString((char)btLowByte), char.ToString((char)btHighByte));
            }
            else
            {
                outstrBezeichner = outstrBezeichner + "  ";
                eFehler = eStatusLieferung;
            } //if/else

            //6. Zeichenpaar
            this.privBezeichnerAB.WertLesen(out eStatusLieferung, out i32Wert);
            if (eStatusLieferung == EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.EASYBusKeinFehlerOK)
            {
                btHighByte = (byte)((i32Wert & 0xFF00) >> 8);
                btLowByte = (byte)(i32Wert & 0xFF);
                outstrBezeichner = outstrBezeichner + string.Format("{0}{1}", char.ToString((char)btLowByte), char.ToString((char)btHighByte));
            }
            else
            {
                outstrBezeichner = outstrBezeichner + "  ";
                eFehler = eStatusLieferung;
            } //if/else

            //7. Zeichenpaar
            this.privBezeichnerCD.WertLesen(out eStatusLieferung, out i32Wert);
            if (eStatusLieferung == EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.EASYBusKeinFehlerOK)
            {
                btHighByte = (byte)((i32Wert & 0xFF00) >> 8);
                btLowByte = (byte)(i32Wert & 0xFF);
                outstrBezeichner = outstrBezeichner + string.Format("{0}{1}", char.ToString((char)btLowByte), char.ToString((char)btHighByte));
            }
            else
            {
                outstrBezeichner = outstrBezeichner + "  ";
                eFehler = eStatusLieferung;
            } //if/else
            //8. Zeichenpaar
            this.privBezeichnerEF.WertLesen(out eStatusLieferung, out i32Wert);
            if (eStatusLieferung == EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.EASYBusKeinFehlerOK)
            {
                btHighByte = (byte)((i32Wert & 0xFF00) >> 8);
                btLowByte = (byte)(i32Wert & 0xFF);
                outstrBezeichner = outstrBezeichner + string.Format("{0}{1}", char.ToString((char)btLowByte), char.ToString((char)btHighByte));
            }
            else
            {
                outstrBezeichner = outstrBezeichner + "  ";
                eFehler = eStatusLieferung;
            } //if/else
            // Returns OK or the status of the last failing pair; the partially filled string is
            // returned in both cases.
            return eFehler;
        }

        /// <summary>
        /// Reads the port number from the communication object, so it always matches the port the
        /// transfers use.
        /// </summary>
        public short ComPortNummer
        {
            get
            {
                return this.privKommunikation.ComPortNummer();
            }
        }
    }
}
