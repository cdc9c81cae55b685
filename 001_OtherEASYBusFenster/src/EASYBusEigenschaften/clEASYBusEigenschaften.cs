/*
 * Holds the last known state of one EASYBus device as a set of value cells, each pairing a status
 * code with an integer, floating or display value, and renders that state as text. Setter methods
 * store a status and a value in one cell, and most of them also stamp the UTC write time. Reader
 * methods return the stored status and pass the value out through out parameters; some decode it
 * first, such as two characters per identifier cell, version and type from the program code, and
 * enum checks for unit and kind. BezeichnerLesen joins the eight identifier readers, and the JSON
 * property calls the readers in a fixed order to build a block of name/value lines. Every cell is
 * created in the constructor, and BereicheInitialisieren can afterwards mark the display and range
 * cells as having no data.
 */
using System;

using ManagedEASYBus;
using ManagedEASYBus.EASYBusEinheiten;
using ManagedEASYBus.EASYBusMessArten;
using ManagedEASYBus.EASYBusSerienNummern;
using ManagedEASYBus.EASYBusFehlerMeldungen;

namespace EASYBusEigenschaften
{
    /// <summary>
    /// Abstract base for the state of one device, keyed by an interface name; the class only stores
    /// what callers pass to its Setzen methods and does no bus traffic itself.
    /// </summary>
    public abstract class clEASYBusEigenschaften
    {
        /// <summary>
        /// Set once by the constructor from its argument and never changed afterwards; callers read
        /// it through Schnittstelle.
        /// </summary>
        private string privstrSchnittstelle;
        /// <summary>
        /// UTC time of the last write through a stamping setter, or the construction time if no
        /// such write has happened yet; JSON prints it as its first field.
        /// </summary>
        private DateTime privdtLetzterSchreibZugriff;

        /// <summary>
        /// Each cell below keeps a status code next to its value, so readers can tell a real value
        /// from a missing or failed one by the status they return.
        /// </summary>
        private clEASYBusIntegerWert     SystemStatus;			//auch für Clients verfügbar
        private clEASYBusIntegerWert     ProgrammKennung;		//auch für Clients verfügbar
        private clEASYBusIntegerWert     SerienNummer;			//auch für Clients verfügbar

        /// <summary>
        /// Eight identifier cells, each holding two characters in its low two bytes;
        /// BezeichnerLesen joins them in the order 01, 23, 45, 67, 89, AB, CD, EF into a
        /// 16-character text.
        /// </summary>
        private clEASYBusIntegerWert     Bezeichner01;			//auch für Clients verfügbar
        private clEASYBusIntegerWert     Bezeichner23;			//auch für Clients verfügbar
        private clEASYBusIntegerWert     Bezeichner45;			//auch für Clients verfügbar
        private clEASYBusIntegerWert     Bezeichner67;			//auch für Clients verfügbar
        private clEASYBusIntegerWert     Bezeichner89;			//auch für Clients verfügbar
        private clEASYBusIntegerWert     BezeichnerAB;			//auch für Clients verfügbar
        private clEASYBusIntegerWert     BezeichnerCD;			//auch für Clients verfügbar
        private clEASYBusIntegerWert     BezeichnerEF;			//auch für Clients verfügbar

        /// <summary>
        /// Display cells store a decimal point position next to the floating value; the readers
        /// with two out parameters return that position as well.
        /// </summary>
        private clEASYBusAnzeigeWert     AnzeigeWert;			//auch für Clients verfügbar
        private clEASYBusIntegerWert     AnzeigeEinheit;		//auch für Clients verfügbar
        private clEASYBusIntegerWert     AnzeigeMessArt;		//auch für Clients verfügbar
        private clEASYBusAnzeigeWert     AnzeigeWertMin;		//auch für Clients verfügbar
        private clEASYBusAnzeigeWert     AnzeigeWertMax;		//auch für Clients verfügbar

        /// <summary>
        /// Offset and Scale hold a status and a floating value, with no decimal point position.
        /// </summary>
        private clEASYBusFloatWert		Offset;					//auch für Clients verfügbar
        private clEASYBusFloatWert		Scale;					//auch für Clients verfügbar

        /// <summary>
        /// Range cells mirror the display cells: unit and kind as integer codes, minimum and
        /// maximum as display values with a decimal point position.
        /// </summary>
        private clEASYBusIntegerWert     MessbereichEinheit;	//auch für Clients verfügbar
        private clEASYBusIntegerWert     MessbereichMessArt;	//auch für Clients verfügbar
        private clEASYBusAnzeigeWert     MessbereichMin;		//auch für Clients verfügbar
        private clEASYBusAnzeigeWert     MessbereichMax;		//auch für Clients verfügbar
        //-------------------------------------------------------------------------------------------

        public string Schnittstelle
        {
            get { return this.privstrSchnittstelle; }
        }
		public DateTime LetzterSchreibZugriff
		{
			get { return this.privdtLetzterSchreibZugriff; }
			// The assigned value is not used: any assignment stores DateTime.UtcNow. The setters
			// in this class assign UtcNow themselves, so the property always records the moment of
			// the call.
			set { this.privdtLetzterSchreibZugriff = DateTime.UtcNow; }
		}
		//-------------------------------------------------------------------------------------------

        public clEASYBusEigenschaften(string instrSchnittstelle)
        {
            // Stored exactly as given; the constructor does no check on the name, not even for
            // null.
            this.privstrSchnittstelle = instrSchnittstelle;

            //Create each EASYBus property
            SystemStatus         = new clEASYBusIntegerWert();
            // Every cell is created here. The readers and most setters call into these cells
            // without a null check, so they rely on this constructor having run.
            ProgrammKennung      = new clEASYBusIntegerWert();
            SerienNummer         = new clEASYBusIntegerWert();   

            Bezeichner01         = new clEASYBusIntegerWert();
            Bezeichner23         = new clEASYBusIntegerWert();
            Bezeichner45         = new clEASYBusIntegerWert();
            Bezeichner67         = new clEASYBusIntegerWert();
            Bezeichner89         = new clEASYBusIntegerWert();
            BezeichnerAB         = new clEASYBusIntegerWert();
            BezeichnerCD         = new clEASYBusIntegerWert();
            BezeichnerEF         = new clEASYBusIntegerWert();

            AnzeigeWert          = new clEASYBusAnzeigeWert();
            AnzeigeEinheit       = new clEASYBusIntegerWert();
            AnzeigeMessArt       = new clEASYBusIntegerWert();
            AnzeigeWertMin       = new clEASYBusAnzeigeWert();
            AnzeigeWertMax       = new clEASYBusAnzeigeWert();

            Scale                = new clEASYBusFloatWert();
            Offset               = new clEASYBusFloatWert();

			MessbereichEinheit   = new clEASYBusIntegerWert();
			MessbereichMessArt   = new clEASYBusIntegerWert();
			MessbereichMin       = new clEASYBusAnzeigeWert();
			MessbereichMax       = new clEASYBusAnzeigeWert();
            //-------------------------------------------------------------

			privdtLetzterSchreibZugriff = DateTime.UtcNow;
        }
        //-------------------------------------------------------------------------------------------
        public void BereicheInitialisieren()
        {
            // Puts the display, Offset/Scale and range cells into status gerätLieferUnzureichend,
            // with the KeineDatenVorhanden code as value and 0 as decimal point position. Their
            // readers then return gerätLieferUnzureichend until a setter stores a new status.
            // SystemStatus, ProgrammKennung, SerienNummer and the identifier cells are not
            // touched, and the write time is not stamped.
            AnzeigeWert.WertSetzen(eEASYBusFehlerMeldungen.gerätLieferUnzureichend, (double)eEASYBusFliessPunktFehlerMeldungen.KeineDatenVorhanden, 0);
            // Integer cells take the same code cast to Int32, while the floating and display cells
            // take it cast to double.
            AnzeigeEinheit.WertSetzen(eEASYBusFehlerMeldungen.gerätLieferUnzureichend, (Int32)eEASYBusFliessPunktFehlerMeldungen.KeineDatenVorhanden);
            AnzeigeMessArt.WertSetzen(eEASYBusFehlerMeldungen.gerätLieferUnzureichend, (Int32)eEASYBusFliessPunktFehlerMeldungen.KeineDatenVorhanden);
            AnzeigeWertMin.WertSetzen(eEASYBusFehlerMeldungen.gerätLieferUnzureichend, (double)eEASYBusFliessPunktFehlerMeldungen.KeineDatenVorhanden, 0);
            AnzeigeWertMax.WertSetzen(eEASYBusFehlerMeldungen.gerätLieferUnzureichend, (double)eEASYBusFliessPunktFehlerMeldungen.KeineDatenVorhanden, 0);

            // Offset and Scale are plain floating cells, so no decimal point position is passed.
            Scale.WertSetzen(eEASYBusFehlerMeldungen.gerätLieferUnzureichend,  (double)eEASYBusFliessPunktFehlerMeldungen.KeineDatenVorhanden );
            Offset.WertSetzen(eEASYBusFehlerMeldungen.gerätLieferUnzureichend,  (double)eEASYBusFliessPunktFehlerMeldungen.KeineDatenVorhanden );

            MessbereichEinheit.WertSetzen(eEASYBusFehlerMeldungen.gerätLieferUnzureichend, (Int32)eEASYBusFliessPunktFehlerMeldungen.KeineDatenVorhanden);
            MessbereichMessArt.WertSetzen(eEASYBusFehlerMeldungen.gerätLieferUnzureichend, (Int32)eEASYBusFliessPunktFehlerMeldungen.KeineDatenVorhanden);
            MessbereichMin.WertSetzen(eEASYBusFehlerMeldungen.gerätLieferUnzureichend, (double)eEASYBusFliessPunktFehlerMeldungen.KeineDatenVorhanden, 0);
            MessbereichMax.WertSetzen(eEASYBusFehlerMeldungen.gerätLieferUnzureichend, (double)eEASYBusFliessPunktFehlerMeldungen.KeineDatenVorhanden, 0);
        }

        //-------------------------------------------------------------------------------------------
        public void SystemStatusSetzen(eEASYBusFehlerMeldungen inFehlerMeldung, Int32 ini32IntegerWert)
        {
            // Stores the status and the value together, then stamps the write time. The status
            // given here is the one that SystemStatusLesen returns and that JSON compares with
            // keineMeldung.
            this.SystemStatus.WertSetzen(inFehlerMeldung, ini32IntegerWert);
			this.LetzterSchreibZugriff = DateTime.UtcNow;
        }
        
		public eEASYBusFehlerMeldungen SystemStatusLesen(out Int32 outi32IntegerWert)
        {
            // WertLesen assigns this through its out parameter, so this starting value is always
            // replaced before the return.
            eEASYBusFehlerMeldungen eStatusLieferung = eEASYBusFehlerMeldungen.nichtInitialisiert;

            SystemStatus.WertLesen(out eStatusLieferung, out outi32IntegerWert);
  
            return (eStatusLieferung);
        }
        //-------------------------------------------------------------------------------------------
        public void ProgrammKennungSetzen(eEASYBusFehlerMeldungen inFehlerMeldung, Int32 ini32IntegerWert)
        {
            this.ProgrammKennung.WertSetzen(inFehlerMeldung, ini32IntegerWert);
			this.LetzterSchreibZugriff = DateTime.UtcNow;
        }
        
		/// <summary>
		/// Returns the program code undecoded; the overload below splits it into device type and
		/// version.
		/// </summary>
		public eEASYBusFehlerMeldungen ProgrammKennungLesen(out Int32 outi32IntegerWert)
        {
            eEASYBusFehlerMeldungen eStatusLieferung = eEASYBusFehlerMeldungen.nichtInitialisiert;

            ProgrammKennung.WertLesen(out eStatusLieferung, out outi32IntegerWert);
         
            return (eStatusLieferung);
        }

        /// <summary>
        /// Decodes the program code only when the cell status is keineMeldung. Otherwise both
        /// outputs stay 0, and the status is still returned so the caller can see why.
        /// </summary>
        public eEASYBusFehlerMeldungen ProgrammKennungLesen(out Int16 outi16GeräteTypenKennung, 
											 out double outdblVersion)
        {
			outdblVersion = 0;
			outi16GeräteTypenKennung = 0;
			Int32 i32ProgrammKennung = 0;

            eEASYBusFehlerMeldungen eStatusLieferung = eEASYBusFehlerMeldungen.nichtInitialisiert;

            this.ProgrammKennung.WertLesen(out eStatusLieferung, out i32ProgrammKennung);

			if (eStatusLieferung == eEASYBusFehlerMeldungen.keineMeldung)
			{
				// The low byte holds the version in tenths. For example, code 0x00050017 has low
				// byte 0x17 = 23, which gives version 2.3.
				outdblVersion = (double)(i32ProgrammKennung & 0xFF)/10;
				// The upper 16 bits hold the type, so the same code gives 5. Bits 8 to 15 are not
				// used. The shift is arithmetic, so a negative code gives a negative type.
				outi16GeräteTypenKennung = (Int16)(i32ProgrammKennung >> 16);
			}

            return (eStatusLieferung);
        }
        //-------------------------------------------------------------------------------------------
        public void SerienNummerSetzen(eEASYBusFehlerMeldungen inFehlerMeldung, Int32 in32SerienNummer)
        {
            // Stores the raw serial number; JSON formats it only when it is read back with status
            // keineMeldung.
            this.SerienNummer.WertSetzen(inFehlerMeldung, in32SerienNummer);
			this.LetzterSchreibZugriff = DateTime.UtcNow;
        }
        
		public eEASYBusFehlerMeldungen SerienNummerLesen(out Int32 outi32SerienNummer)
        {
            eEASYBusFehlerMeldungen eStatusLieferung = eEASYBusFehlerMeldungen.nichtInitialisiert;

            outi32SerienNummer = 0;

            // Zeroing the output beforehand is replaced by WertLesen, which writes both outputs.
            SerienNummer.WertLesen(out eStatusLieferung, out outi32SerienNummer);
 
            return (eStatusLieferung);
        }
        //-------------------------------------------------------------------------------------------
        public void Bezeichner01Setzen(eEASYBusFehlerMeldungen inFehlerMeldung, Int32 ini32IntegerWert)
        {
            // Stores the packed two-character code; the characters are decoded only by
            // Bezeichner01Lesen.
            this.Bezeichner01.WertSetzen(inFehlerMeldung, ini32IntegerWert);
			this.LetzterSchreibZugriff = DateTime.UtcNow;
        }
        
		/// <summary>
		/// Decodes the cell into two characters, low byte first. For example, 0x4241 gives "AB",
		/// because 0x41 is 'A' and 0x42 is 'B'. The upper two bytes are ignored, and on any status
		/// other than keineMeldung the string stays empty.
		/// </summary>
		public eEASYBusFehlerMeldungen Bezeichner01Lesen(out string outstrBezeichner01)
        {
            outstrBezeichner01 = "";
            Int32 i32IntegerWert = 0;

            eEASYBusFehlerMeldungen eStatusLieferung = eEASYBusFehlerMeldungen.nichtInitialisiert;

            Bezeichner01.WertLesen(out eStatusLieferung, out i32IntegerWert);
			if (eStatusLieferung == eEASYBusFehlerMeldungen.keineMeldung)
			{
				// Each byte becomes the char with that code, so a zero byte yields a NUL
				// character. JSON escapes that character later instead of dropping it.
				outstrBezeichner01 = String.Format("{0}{1}", Char.ToString((char)(i32IntegerWert & 0xFF)), 
															 (char)((i32IntegerWert >> 8) & 0xFF));
			}

            return (eStatusLieferung);
        }
        //-------------------------------------------------------------------------------------------
        public void Bezeichner23Setzen(eEASYBusFehlerMeldungen inFehlerMeldung, Int32 ini32IntegerWert)
        {
            this.Bezeichner23.WertSetzen(inFehlerMeldung, ini32IntegerWert);
			this.LetzterSchreibZugriff = DateTime.UtcNow;
        }
        
		/// <summary>
		/// Same two-character decoding as Bezeichner01Lesen, applied to the 23 cell; it supplies
		/// characters 3 and 4 of the joined identifier.
		/// </summary>
		public eEASYBusFehlerMeldungen Bezeichner23Lesen(out string outstrBezeichner23)
        {
            outstrBezeichner23 = "";
            Int32 i32IntegerWert = 0;

            eEASYBusFehlerMeldungen eStatusLieferung = eEASYBusFehlerMeldungen.nichtInitialisiert;

            Bezeichner23.WertLesen(out eStatusLieferung, out i32IntegerWert);
			if (eStatusLieferung == eEASYBusFehlerMeldungen.keineMeldung)
			{
				outstrBezeichner23 = String.Format("{0}{1}", Char.ToString((char)(i32IntegerWert & 0xFF)), 
																 (char)((i32IntegerWert >> 8) & 0xFF));
			}

            return (eStatusLieferung);
        }
        //-------------------------------------------------------------------------------------------
        public void Bezeichner45Setzen(eEASYBusFehlerMeldungen inFehlerMeldung, Int32 ini32IntegerWert)
        {
            this.Bezeichner45.WertSetzen(inFehlerMeldung, ini32IntegerWert);
			this.LetzterSchreibZugriff = DateTime.UtcNow;
        }
        
		/// <summary>
		/// Same decoding for the 45 cell, which supplies characters 5 and 6.
		/// </summary>
		public eEASYBusFehlerMeldungen Bezeichner45Lesen(out string outstrBezeichner45)
        {
            outstrBezeichner45 = "";
            Int32 i32IntegerWert = 0;

            eEASYBusFehlerMeldungen eStatusLieferung = eEASYBusFehlerMeldungen.nichtInitialisiert;

            Bezeichner45.WertLesen(out eStatusLieferung, out i32IntegerWert);
			if (eStatusLieferung == eEASYBusFehlerMeldungen.keineMeldung)
			{
				outstrBezeichner45 = String.Format("{0}{1}", Char.ToString((char)(i32IntegerWert & 0xFF)), 
																 (char)((i32IntegerWert >> 8) & 0xFF));
			}
            return (eStatusLieferung);
        }
        //-------------------------------------------------------------------------------------------
        public void Bezeichner67Setzen(eEASYBusFehlerMeldungen inFehlerMeldung, Int32 ini32IntegerWert)
        {
            this.Bezeichner67.WertSetzen(inFehlerMeldung, ini32IntegerWert);
			this.LetzterSchreibZugriff = DateTime.UtcNow;
        }
        
		/// <summary>
		/// Same decoding for the 67 cell, which supplies characters 7 and 8.
		/// </summary>
		public eEASYBusFehlerMeldungen Bezeichner67Lesen(out string outstrBezeichner67)
        {
            outstrBezeichner67 = "";
            Int32 i32IntegerWert = 0;

            eEASYBusFehlerMeldungen eStatusLieferung = eEASYBusFehlerMeldungen.nichtInitialisiert;

            Bezeichner67.WertLesen(out eStatusLieferung, out i32IntegerWert);
			if (eStatusLieferung == eEASYBusFehlerMeldungen.keineMeldung)
			{
				outstrBezeichner67 = String.Format("{0}{1}", Char.ToString((char)(i32IntegerWert & 0xFF)), 
																 (char)((i32IntegerWert >> 8) & 0xFF));
			}
            return (eStatusLieferung);
        }
        //-------------------------------------------------------------------------------------------
        public void Bezeichner89Setzen(eEASYBusFehlerMeldungen inFehlerMeldung, Int32 ini32IntegerWert)
        {
            this.Bezeichner89.WertSetzen(inFehlerMeldung, ini32IntegerWert);
			this.LetzterSchreibZugriff = DateTime.UtcNow;
        }
        
		/// <summary>
		/// Same decoding for the 89 cell, which supplies characters 9 and 10.
		/// </summary>
		public eEASYBusFehlerMeldungen Bezeichner89Lesen(out string outstrBezeichner89)
        {
            outstrBezeichner89 = "";
            Int32 i32IntegerWert = 0;

            eEASYBusFehlerMeldungen eStatusLieferung = eEASYBusFehlerMeldungen.nichtInitialisiert;

            Bezeichner89.WertLesen(out eStatusLieferung, out i32IntegerWert);
			if (eStatusLieferung == eEASYBusFehlerMeldungen.keineMeldung)
			{
				outstrBezeichner89 = String.Format("{0}{1}", Char.ToString((char)(i32IntegerWert & 0xFF)), 
																 (char)((i32IntegerWert >> 8) & 0xFF));
			}
            return (eStatusLieferung);
        }
        //-------------------------------------------------------------------------------------------
        public void BezeichnerABSetzen(eEASYBusFehlerMeldungen inFehlerMeldung, Int32 ini32IntegerWert)
        {
            this.BezeichnerAB.WertSetzen(inFehlerMeldung, ini32IntegerWert);
			this.LetzterSchreibZugriff = DateTime.UtcNow;
        }
        
		/// <summary>
		/// Same decoding for the AB cell, which supplies characters 11 and 12.
		/// </summary>
		public eEASYBusFehlerMeldungen BezeichnerABLesen(out string outstrBezeichnerAB)
        {
            outstrBezeichnerAB = "";
            Int32 i32IntegerWert = 0;

            eEASYBusFehlerMeldungen eStatusLieferung = eEASYBusFehlerMeldungen.nichtInitialisiert;

            BezeichnerAB.WertLesen(out eStatusLieferung, out i32IntegerWert);
			if (eStatusLieferung == eEASYBusFehlerMeldungen.keineMeldung)
			{
				outstrBezeichnerAB = String.Format("{0}{1}", Char.ToString((char)(i32IntegerWert & 0xFF)), 
																 (char)((i32IntegerWert >> 8) & 0xFF));
			}

            return (eStatusLieferung);
        }
        //-------------------------------------------------------------------------------------------
        public void BezeichnerCDSetzen(eEASYBusFehlerMeldungen inFehlerMeldung, Int32 ini32IntegerWert)
        {
            this.BezeichnerCD.WertSetzen(inFehlerMeldung, ini32IntegerWert);
			this.LetzterSchreibZugriff = DateTime.UtcNow;
        }
        
		/// <summary>
		/// Same decoding for the CD cell, which supplies characters 13 and 14.
		/// </summary>
		public eEASYBusFehlerMeldungen BezeichnerCDLesen(out string outstrBezeichnerCD)
        {
            outstrBezeichnerCD = "";
            Int32 i32IntegerWert = 0;

            eEASYBusFehlerMeldungen eStatusLieferung = eEASYBusFehlerMeldungen.nichtInitialisiert;

            BezeichnerCD.WertLesen(out eStatusLieferung, out i32IntegerWert);
			if (eStatusLieferung == eEASYBusFehlerMeldungen.keineMeldung)
			{
				outstrBezeichnerCD = String.Format("{0}{1}", Char.ToString((char)(i32IntegerWert & 0xFF)), 
																 (char)((i32IntegerWert >> 8) & 0xFF));
			}

            return (eStatusLieferung);
        }
        //-------------------------------------------------------------------------------------------
        public void BezeichnerEFSetzen(eEASYBusFehlerMeldungen inFehlerMeldung, Int32 ini32IntegerWert)
        {
            this.BezeichnerEF.WertSetzen(inFehlerMeldung, ini32IntegerWert);
			this.LetzterSchreibZugriff = DateTime.UtcNow;
        }
        
		/// <summary>
		/// Same decoding for the EF cell, which supplies the last two characters.
		/// </summary>
		public eEASYBusFehlerMeldungen BezeichnerEFLesen(out string outstrBezeichnerEF)
        {
            outstrBezeichnerEF = "";
            Int32 i32IntegerWert = 0;

            eEASYBusFehlerMeldungen eStatusLieferung = eEASYBusFehlerMeldungen.nichtInitialisiert;

            BezeichnerEF.WertLesen(out eStatusLieferung, out i32IntegerWert);
			if (eStatusLieferung == eEASYBusFehlerMeldungen.keineMeldung)
			{
				outstrBezeichnerEF = String.Format("{0}{1}", Char.ToString((char)(i32IntegerWert & 0xFF)), 
																 (char)((i32IntegerWert >> 8) & 0xFF));
			}

            return (eStatusLieferung);
        }
        //-------------------------------------------------------------------------------------------
        public eEASYBusFehlerMeldungen BezeichnerLesen(out string outstrBezeichner)
        {
            // Joins the eight cells in fixed order. A cell that fails adds two spaces instead of
            // its characters, so the text is always 16 characters long and later characters keep
            // their positions.
            outstrBezeichner = "";
            eEASYBusFehlerMeldungen eFehler    = eEASYBusFehlerMeldungen.keineMeldung;
			string strBezeichner = "";

			// On failure the reader is called a second time to get its status. The result is the
			// status of the last failing cell, or keineMeldung only when all eight succeed. For
			// example, if 23 and CD fail, characters 3–4 and 13–14 are spaces and the status from
			// CD is returned.
			if (Bezeichner01Lesen(out strBezeichner) == eEASYBusFehlerMeldungen.keineMeldung)	outstrBezeichner += strBezeichner;
			else { eFehler = Bezeichner01Lesen(out strBezeichner); outstrBezeichner += "  "; }

			if (Bezeichner23Lesen(out strBezeichner) == eEASYBusFehlerMeldungen.keineMeldung)	outstrBezeichner += strBezeichner;
			else { eFehler = Bezeichner23Lesen(out strBezeichner); outstrBezeichner += "  "; }

			if (Bezeichner45Lesen(out strBezeichner) == eEASYBusFehlerMeldungen.keineMeldung)	outstrBezeichner += strBezeichner;
			else { eFehler = Bezeichner45Lesen(out strBezeichner); outstrBezeichner += "  "; }

			if (Bezeichner67Lesen(out strBezeichner) == eEASYBusFehlerMeldungen.keineMeldung)	outstrBezeichner += strBezeichner;
			else { eFehler = Bezeichner67Lesen(out strBezeichner); outstrBezeichner += "  "; }

			if (Bezeichner89Lesen(out strBezeichner) == eEASYBusFehlerMeldungen.keineMeldung)	outstrBezeichner += strBezeichner;
			else { eFehler = Bezeichner89Lesen(out strBezeichner); outstrBezeichner += "  "; }

			if (BezeichnerABLesen(out strBezeichner) == eEASYBusFehlerMeldungen.keineMeldung)	outstrBezeichner += strBezeichner;
			else { eFehler = BezeichnerABLesen(out strBezeichner); outstrBezeichner += "  "; }

			if (BezeichnerCDLesen(out strBezeichner) == eEASYBusFehlerMeldungen.keineMeldung)	outstrBezeichner += strBezeichner;
			else { eFehler = BezeichnerCDLesen(out strBezeichner); outstrBezeichner += "  "; }

			if (BezeichnerEFLesen(out strBezeichner) == eEASYBusFehlerMeldungen.keineMeldung)	outstrBezeichner += strBezeichner;
			else { eFehler = BezeichnerEFLesen(out strBezeichner); outstrBezeichner += "  "; }

            // The text is filled even when the status is not keineMeldung; JSON then writes null
            // and ignores that partial text.
            return eFehler;
        }
        //-------------------------------------------------------------------------------------------
        public void AnzeigeWertSetzen(eEASYBusFehlerMeldungen inFehlerMeldung,
                                      double indblAnzeigeWert,
                                      Int32 ini32DezimalPunktPosition)
        {
            // Stores the display value and its decimal point position without stamping
            // LetzterSchreibZugriff.
            if (this.AnzeigeWert != null)
                AnzeigeWert.WertSetzen(inFehlerMeldung, indblAnzeigeWert, ini32DezimalPunktPosition);
        }
        
		/// <summary>
		/// Returns only the value; the decimal point position is read into a local and then
		/// dropped.
		/// </summary>
		public eEASYBusFehlerMeldungen AnzeigeWertLesen(out double outdblAnzeigeWert)
        {
            eEASYBusFehlerMeldungen eStatusLieferung = eEASYBusFehlerMeldungen.nichtInitialisiert;
            Int32 i32DezimalPunktPosition = 0;
            AnzeigeWert.WertLesen(out eStatusLieferung, 
                                       out outdblAnzeigeWert,
                                       out i32DezimalPunktPosition);
            return (eStatusLieferung);
        }

        /// <summary>
        /// Same read as above, but the decimal point position is returned too.
        /// </summary>
        public eEASYBusFehlerMeldungen AnzeigeWertLesen(out double outdblAnzeigeWert,
														out Int32 outi32DezimalPunktPosition)
        {
            eEASYBusFehlerMeldungen eStatusLieferung = eEASYBusFehlerMeldungen.nichtInitialisiert;
            
			AnzeigeWert.WertLesen(out eStatusLieferung,
                                  out outdblAnzeigeWert,
                                  out outi32DezimalPunktPosition);

            return (eStatusLieferung);
        }

        /// <summary>
        /// Returns only the decimal point position; the value is read into a local that is not
        /// used.
        /// </summary>
        public eEASYBusFehlerMeldungen AnzeigeDezimalpunktPosition(out Int32 outi32DezimalPunktPosition)
        {
            eEASYBusFehlerMeldungen eStatusLieferung = eEASYBusFehlerMeldungen.nichtInitialisiert;
            double dblWert = 0;
			AnzeigeWert.WertLesen(out eStatusLieferung,
                                  out dblWert,
                                  out outi32DezimalPunktPosition);
            return (eStatusLieferung);
        }

		public eEASYBusFehlerMeldungen AnzeigeDezimalpunktPosition(out Int16 outi16DezimalPunktPosition)
        {
            eEASYBusFehlerMeldungen eStatusLieferung = eEASYBusFehlerMeldungen.nichtInitialisiert;
            double dblWert = 0;
			Int32 i32DezimalPunktPosition = 0;
			AnzeigeWert.WertLesen(out eStatusLieferung,
                                  out dblWert,
                                  out i32DezimalPunktPosition);
			// Narrowing cast in the default unchecked context: a position outside the Int16 range
			// keeps only its low 16 bits.
			outi16DezimalPunktPosition = (Int16)i32DezimalPunktPosition;
            return (eStatusLieferung);
        }
        //-------------------------------------------------------------------------------------------

        public void AnzeigeEinheitSetzen(eEASYBusFehlerMeldungen inFehlerMeldung, Int32 ini32IntegerWert)
        {
            // Stores the unit as a raw integer; whether it matches eEASYBusEinheiten is checked
            // only when it is read.
            this.AnzeigeEinheit.WertSetzen(inFehlerMeldung, ini32IntegerWert);
			this.LetzterSchreibZugriff = DateTime.UtcNow;
        }
        
		/// <summary>
		/// A code that is not defined in eEASYBusEinheiten leaves outEinheit at 0, but the cell
		/// status is still returned as stored. A caller can therefore get keineMeldung together
		/// with unit 0.
		/// </summary>
		public eEASYBusFehlerMeldungen AnzeigeEinheitLesen(out eEASYBusEinheiten outEinheit)
        {
            eEASYBusFehlerMeldungen eStatusLieferung = eEASYBusFehlerMeldungen.nichtInitialisiert;
            outEinheit = 0;
            Int32 i32Einheit = 0;
            this.AnzeigeEinheit.WertLesen(out eStatusLieferung, out i32Einheit);
            if (Enum.IsDefined(typeof(eEASYBusEinheiten), i32Einheit))
            {
                outEinheit = (eEASYBusEinheiten)i32Einheit;
            }
            return (eStatusLieferung);
        }
        //-------------------------------------------------------------------------------------------
        public void AnzeigeMessArtSetzen(eEASYBusFehlerMeldungen inFehlerMeldung, Int32 ini32IntegerWert)
        {
            this.AnzeigeMessArt.WertSetzen(inFehlerMeldung, ini32IntegerWert);
			this.LetzterSchreibZugriff = DateTime.UtcNow;
        }
        
		/// <summary>
		/// Same check against eEASYBusMessArten: an undefined code gives 0 while the stored status
		/// passes through unchanged.
		/// </summary>
		public eEASYBusFehlerMeldungen AnzeigeMessArtLesen(out eEASYBusMessArten outMessArt)
        {
            eEASYBusFehlerMeldungen eStatusLieferung = eEASYBusFehlerMeldungen.nichtInitialisiert;
            outMessArt = 0;
            Int32 i32Messart = 0;
            this.AnzeigeMessArt.WertLesen(out eStatusLieferung, out i32Messart);
            if (Enum.IsDefined(typeof(eEASYBusMessArten), i32Messart))
            {
                outMessArt = (eEASYBusMessArten)i32Messart;
            }
            return (eStatusLieferung);
        }
        //-------------------------------------------------------------------------------------------
        public void AnzeigeWertMinSetzen(eEASYBusFehlerMeldungen inFehlerMeldung, 
                                         double indblFloatWert, Int32 ini32DezimalPunktPosition)
        {
            // Stores the minimum together with its decimal point position and stamps the write
            // time.
            AnzeigeWertMin.WertSetzen(inFehlerMeldung, indblFloatWert, ini32DezimalPunktPosition);
			this.LetzterSchreibZugriff = DateTime.UtcNow;
        }
        
		/// <summary>
		/// The reader with one out parameter is the one JSON uses, so the decimal point position
		/// does not reach the JSON text.
		/// </summary>
		public eEASYBusFehlerMeldungen AnzeigeWertMinLesen(out double outdblAnzeigeWertMin)
        {
            eEASYBusFehlerMeldungen eStatusLieferung = eEASYBusFehlerMeldungen.nichtInitialisiert;
            outdblAnzeigeWertMin = 0;
            Int32 i32DezimalPunktPosition = 0;
            this.AnzeigeWertMin.WertLesen(out eStatusLieferung, 
                                               out outdblAnzeigeWertMin, 
                                               out i32DezimalPunktPosition);
            return (eStatusLieferung);
        }

        /// <summary>
        /// Gives the minimum and its decimal point position; both outputs are overwritten by
        /// WertLesen.
        /// </summary>
        public eEASYBusFehlerMeldungen AnzeigeWertMinLesen(out double outdblAnzeigeWertMin, 
														   out Int32 outi32DezimalPunktPosition)
        {
            eEASYBusFehlerMeldungen eStatusLieferung = eEASYBusFehlerMeldungen.nichtInitialisiert;
            outdblAnzeigeWertMin = 0;
            outi32DezimalPunktPosition = 0;
            this.AnzeigeWertMin.WertLesen(out eStatusLieferung, 
										  out outdblAnzeigeWertMin, 
										  out outi32DezimalPunktPosition);
            return (eStatusLieferung);
        }
        //-------------------------------------------------------------------------------------------
        public void AnzeigeWertMaxSetzen(eEASYBusFehlerMeldungen inFehlerMeldung, 
                                         double indblFloatWert, Int32 ini32DezimalPunktPosition)
        {
            // Stores the maximum together with its decimal point position and stamps the write
            // time.
            AnzeigeWertMax.WertSetzen(inFehlerMeldung, indblFloatWert, ini32DezimalPunktPosition);
			this.LetzterSchreibZugriff = DateTime.UtcNow;
        }
        
		public eEASYBusFehlerMeldungen AnzeigeWertMaxLesen(out double outdblAnzeigeWertMax)
        {
            eEASYBusFehlerMeldungen eStatusLieferung = eEASYBusFehlerMeldungen.nichtInitialisiert;
            outdblAnzeigeWertMax = 0;
            Int32 i32DezimalPunktPosition = 0;
            this.AnzeigeWertMax.WertLesen(out eStatusLieferung, 
                                               out outdblAnzeigeWertMax, 
                                               out i32DezimalPunktPosition);
            return (eStatusLieferung);
        }

        /// <summary>
        /// Gives the maximum and its decimal point position.
        /// </summary>
        public eEASYBusFehlerMeldungen AnzeigeWertMaxLesen(out double outdblAnzeigeWertMax,
														   out Int32 outi32DezimalPunktPosition)
        {
            eEASYBusFehlerMeldungen eStatusLieferung = eEASYBusFehlerMeldungen.nichtInitialisiert;
            outdblAnzeigeWertMax = 0;
            outi32DezimalPunktPosition = 0;
            this.AnzeigeWertMax.WertLesen(out eStatusLieferung, 
                                          out outdblAnzeigeWertMax, 
                                          out outi32DezimalPunktPosition);
            return (eStatusLieferung);
        }
         
        //-------------------------------------------------------------------------------------------
        public void OffsetSetzen(eEASYBusFehlerMeldungen inFehlerMeldung, double indblFloatWert)
        {
            this.Offset.WertSetzen(inFehlerMeldung, indblFloatWert);
			this.LetzterSchreibZugriff = DateTime.UtcNow;
        }
		
        /// <summary>
        /// Plain floating read with no decimal point position; JSON prints the value with
        /// InvariantCulture.
        /// </summary>
        public eEASYBusFehlerMeldungen OffsetLesen(out double outdblOffset)
        {
            eEASYBusFehlerMeldungen eStatusLieferung = eEASYBusFehlerMeldungen.nichtInitialisiert;
            outdblOffset = 0;

            this.Offset.WertLesen(out eStatusLieferung, out outdblOffset);
            return (eStatusLieferung);
        }
		//-------------------------------------------------------------------------------------------
        public void ScaleSetzen(eEASYBusFehlerMeldungen inFehlerMeldung, double indblFloatWert)
        {
            this.Scale.WertSetzen(inFehlerMeldung, indblFloatWert);
			this.LetzterSchreibZugriff = DateTime.UtcNow;
        }

        /// <summary>
        /// Same pattern as OffsetLesen, for the Scale cell.
        /// </summary>
        public eEASYBusFehlerMeldungen ScaleLesen(out double outdblScale)
        {
            eEASYBusFehlerMeldungen eStatusLieferung = eEASYBusFehlerMeldungen.nichtInitialisiert;
            outdblScale = 0;

            this.Scale.WertLesen(out eStatusLieferung, out outdblScale);
            return (eStatusLieferung);
        }
        //-------------------------------------------------------------------------------------------
        public void MessbereichEinheitSetzen(eEASYBusFehlerMeldungen inFehlerMeldung, Int32 ini32IntegerWert)
        {
            this.MessbereichEinheit.WertSetzen(inFehlerMeldung, ini32IntegerWert);
			this.LetzterSchreibZugriff = DateTime.UtcNow;
        }
        
		/// <summary>
		/// Same enum check as AnzeigeEinheitLesen, applied to the range unit.
		/// </summary>
		public eEASYBusFehlerMeldungen MessbereichEinheitLesen(out eEASYBusEinheiten outEinheit)
        {
            eEASYBusFehlerMeldungen eStatusLieferung = eEASYBusFehlerMeldungen.nichtInitialisiert;
            outEinheit = 0;
            Int32 i32Einheit = 0;
            this.MessbereichEinheit.WertLesen(out eStatusLieferung, out i32Einheit);
            if (Enum.IsDefined(typeof(eEASYBusEinheiten), i32Einheit))
            {
                outEinheit = (eEASYBusEinheiten)i32Einheit;
            }
            return (eStatusLieferung);
        }
        //-------------------------------------------------------------------------------------------
        public void MessbereichMessArtSetzen(eEASYBusFehlerMeldungen inFehlerMeldung, Int32 ini32IntegerWert)
        {
            this.MessbereichMessArt.WertSetzen(inFehlerMeldung, ini32IntegerWert);
			this.LetzterSchreibZugriff = DateTime.UtcNow;
        }
        
		/// <summary>
		/// Same enum check as AnzeigeMessArtLesen, applied to the range measurement kind.
		/// </summary>
		public eEASYBusFehlerMeldungen MessbereichMessArtLesen(out eEASYBusMessArten outMessArt)
        {
            eEASYBusFehlerMeldungen eStatusLieferung = eEASYBusFehlerMeldungen.nichtInitialisiert;
            outMessArt = 0;
            Int32 i32Messart = 0;
            this.MessbereichMessArt.WertLesen(out eStatusLieferung, out i32Messart);
            if (Enum.IsDefined(typeof(eEASYBusMessArten), i32Messart))
            {
                outMessArt = (eEASYBusMessArten)i32Messart;
            }
            return (eStatusLieferung);
        }
        //-------------------------------------------------------------------------------------------
        public void MessbereichMinSetzen(eEASYBusFehlerMeldungen inFehlerMeldung, double indblFloatWert, Int32 ini32DezimalPunktPosition)
        {
            MessbereichMin.WertSetzen(inFehlerMeldung, indblFloatWert, ini32DezimalPunktPosition);
			this.LetzterSchreibZugriff = DateTime.UtcNow;
        }
        
		/// <summary>
		/// Returns only the range minimum; the decimal point position is read and dropped.
		/// </summary>
		public eEASYBusFehlerMeldungen MessbereichMinLesen(out double outdblMessbereichMin)
        {
            eEASYBusFehlerMeldungen eStatusLieferung = eEASYBusFehlerMeldungen.nichtInitialisiert;
            outdblMessbereichMin = 0;
            Int32 i32DezimalPunktPosition = 0;
            this.MessbereichMin.WertLesen(out eStatusLieferung, 
                                               out outdblMessbereichMin, 
                                               out i32DezimalPunktPosition);
            return (eStatusLieferung);
        }

        public eEASYBusFehlerMeldungen MessbereichMinLesen(out double outdblMessbereichMin, 
														   out Int32 outi32DezimalPunktPosition)
        {
            eEASYBusFehlerMeldungen eStatusLieferung = eEASYBusFehlerMeldungen.nichtInitialisiert;
            outdblMessbereichMin = 0;
            outi32DezimalPunktPosition = 0;
            this.MessbereichMin.WertLesen(out eStatusLieferung, 
                                               out outdblMessbereichMin, 
                                               out outi32DezimalPunktPosition);
            return (eStatusLieferung);
        }
        //-------------------------------------------------------------------------------------------
        public void MessbereichMaxSetzen(eEASYBusFehlerMeldungen inFehlerMeldung, double indblFloatWert, Int32 ini32DezimalPunktPosition)
        {
            MessbereichMax.WertSetzen(inFehlerMeldung, indblFloatWert, ini32DezimalPunktPosition);
			this.LetzterSchreibZugriff = DateTime.UtcNow;
        }
        
		/// <summary>
		/// Returns only the range maximum; the decimal point position is read and dropped.
		/// </summary>
		public eEASYBusFehlerMeldungen MessbereichMaxLesen(out double outdblMessbereichMax)
        {
            eEASYBusFehlerMeldungen eStatusLieferung = eEASYBusFehlerMeldungen.nichtInitialisiert;
            outdblMessbereichMax = 0;
            Int32 i32DezimalPunktPosition = 0;
            this.MessbereichMax.WertLesen(out eStatusLieferung, 
                                               out outdblMessbereichMax, 
                                               out i32DezimalPunktPosition);

            return (eStatusLieferung);
        }

        public eEASYBusFehlerMeldungen MessbereichMaxLesen(out double outdblMessbereichMax,
														   out Int32 outi32DezimalPunktPosition)
        {
            eEASYBusFehlerMeldungen eStatusLieferung = eEASYBusFehlerMeldungen.nichtInitialisiert;
            outdblMessbereichMax = 0;
            outi32DezimalPunktPosition = 0;
            this.MessbereichMax.WertLesen(out eStatusLieferung, 
                                               out outdblMessbereichMax, 
                                               out outi32DezimalPunktPosition);
            return (eStatusLieferung);
        }

        //---------------------------------------------------------------------------------
        //JavaScript Object Notation
        public string JSON
        {
            // Builds name/value lines without enclosing braces. Every top-level line ends in a
            // comma and CRLF, including the last one, and the two nested blocks AnzeigeBereich and
            // MessBereich open and close their own braces. Checked values are written as {"Value":
            // ..., "ErrorCode": ...}: on success the value goes in quotes with ErrorCode 0, and on
            // failure Value is null and ErrorCode is the status as an integer.
            get 
            {
                string strJSON = "";
                Int32 i32IntegerWert = 0;
                double dblFloatWert = 0;
				string  strBezeichner = "";
				eEASYBusEinheiten eEinheit = 0;
				eEASYBusMessArten eMessart = 0;

				eEASYBusFehlerMeldungen eStatusLieferung = eEASYBusFehlerMeldungen.nichtInitialisiert;

                // Prints the stored UTC time with no zone marker.
                strJSON += String.Format("\"LetzterSchreibZugriff\": \"{0:yyyy-MM-dd HH:mm:ss}\",\r\n", privdtLetzterSchreibZugriff);

                // SystemZustand, Version and SerienNummer are written as a bare value or null,
                // without the Value/ErrorCode wrapper the later fields use.
                eStatusLieferung = this.SystemStatusLesen(out i32IntegerWert);
                if (eStatusLieferung == eEASYBusFehlerMeldungen.keineMeldung)
                    strJSON += String.Format("\"SystemZustand\": {0},\r\n", i32IntegerWert);
                else
                    strJSON += "\"SystemZustand\": null,\r\n";

                // Writes the raw program code, not the version and type that the two-output
                // overload decodes.
                eStatusLieferung = this.ProgrammKennungLesen(out i32IntegerWert);
                if (eStatusLieferung == eEASYBusFehlerMeldungen.keineMeldung)
                    strJSON += String.Format("\"Version\": {0},\r\n", i32IntegerWert);
                else
                    strJSON += "\"Version\": null,\r\n";

                // The serial number text comes from clEASYBusSerienNummern and is placed between
                // quotes without escaping.
                eStatusLieferung = this.SerienNummerLesen(out i32IntegerWert);
                if (eStatusLieferung == eEASYBusFehlerMeldungen.keineMeldung)
                    strJSON += String.Format("\"SerienNummer\": \"{0}\",\r\n", clEASYBusSerienNummern.ToEASYBusSerialNumber(i32IntegerWert));
                else
                    strJSON += "\"SerienNummer\": null,\r\n";

                // A failure in any identifier cell makes the whole Value null, with the status of
                // the last failing cell as ErrorCode.
                strJSON += "\"Bezeichner\": { \"Value\": ";
                eStatusLieferung = this.BezeichnerLesen(out strBezeichner);
                if (eStatusLieferung == eEASYBusFehlerMeldungen.keineMeldung)
                    strJSON += String.Format("\"{0}\", \"ErrorCode\": 0", System.Text.RegularExpressions.Regex.Replace(strBezeichner, @"[""\\\x00-\x1F]", m => String.Format("\\u{0:x4}", (Int32)m.Value[0])));
                else
                    strJSON += String.Format("null, \"ErrorCode\": {0}", (Int32)eStatusLieferung);
                strJSON += "},\r\n";


				strJSON += "\"AnzeigeBereich\":\r\n{\r\n";
				eStatusLieferung = this.AnzeigeEinheitLesen(out eEinheit);
				// Unit and kind are written as quoted integer codes, not as enum names.
				strJSON += "\t\"Einheit\": { \"Value\": ";
				if (eStatusLieferung == eEASYBusFehlerMeldungen.keineMeldung)
					strJSON += String.Format("\"{0}\", \"ErrorCode\": 0", (Int32)eEinheit);
				else
					strJSON += String.Format("null, \"ErrorCode\": {0}", (Int32)eStatusLieferung);
				strJSON += "},\r\n";

				eStatusLieferung = this.AnzeigeMessArtLesen(out eMessart);
				strJSON += "\t\"MessArt\": { \"Value\": ";
				if (eStatusLieferung == eEASYBusFehlerMeldungen.keineMeldung)
					strJSON += String.Format("\"{0}\", \"ErrorCode\": 0", (Int32)eMessart);
				else
					strJSON += String.Format("null, \"ErrorCode\": {0}", (Int32)eStatusLieferung);
				strJSON += "},\r\n";

                // Floating values are formatted with InvariantCulture, so the decimal separator is
                // always a dot. They are also written in quotes, and the decimal point position is
                // not included.
                eStatusLieferung = this.AnzeigeWertMinLesen(out dblFloatWert);
                strJSON += "\t\"Min\": { \"Value\": ";
                if (eStatusLieferung == eEASYBusFehlerMeldungen.keineMeldung)
                    strJSON += String.Format(System.Globalization.CultureInfo.InvariantCulture, "\"{0}\", \"ErrorCode\": 0", dblFloatWert);
                else
                    strJSON += String.Format("null, \"ErrorCode\": {0}", (Int32)eStatusLieferung);
                strJSON += "},\r\n";

                eStatusLieferung = this.AnzeigeWertMaxLesen(out dblFloatWert);
                strJSON += "\t\"Max\": { \"Value\": ";
                if (eStatusLieferung == eEASYBusFehlerMeldungen.keineMeldung)
                    strJSON += String.Format(System.Globalization.CultureInfo.InvariantCulture, "\"{0}\", \"ErrorCode\": 0", dblFloatWert);
                else
                    strJSON += String.Format("null, \"ErrorCode\": {0}", (Int32)eStatusLieferung);
				// The last member of a nested block has no comma; the comma follows the block's
				// closing brace instead.
				strJSON += "}\r\n";
				strJSON += "},\r\n";

                // Offset and Scale are top-level members that use the same Value/ErrorCode wrapper
                // as the nested fields.
                eStatusLieferung = this.OffsetLesen(out dblFloatWert);
                strJSON += "\"Offset\": { \"Value\": ";
                if (eStatusLieferung == eEASYBusFehlerMeldungen.keineMeldung)
                    strJSON += String.Format(System.Globalization.CultureInfo.InvariantCulture, "\"{0}\", \"ErrorCode\": 0", dblFloatWert);
                else
                    strJSON += String.Format("null, \"ErrorCode\": {0}", (Int32)eStatusLieferung);
                strJSON += "},\r\n";

                eStatusLieferung = this.ScaleLesen(out dblFloatWert);
                strJSON += "\"Scale\": { \"Value\": ";
                if (eStatusLieferung == eEASYBusFehlerMeldungen.keineMeldung)
                    strJSON += String.Format(System.Globalization.CultureInfo.InvariantCulture, "\"{0}\", \"ErrorCode\": 0", dblFloatWert);
                else
                    strJSON += String.Format("null, \"ErrorCode\": {0}", (Int32)eStatusLieferung);
                strJSON += "},\r\n";

				// The range block has the same layout as the display block, except that its kind
				// key is spelled Messart rather than MessArt, so consumers must match each
				// spelling separately.
				strJSON += "\"MessBereich\":\r\n{\r\n";
				eStatusLieferung = this.MessbereichEinheitLesen(out eEinheit);
				strJSON += "\t\"Einheit\": { \"Value\": ";
				if (eStatusLieferung == eEASYBusFehlerMeldungen.keineMeldung)
					strJSON += String.Format(System.Globalization.CultureInfo.InvariantCulture, "\"{0}\", \"ErrorCode\": 0", (Int32)eEinheit);
				else
					strJSON += String.Format("null, \"ErrorCode\": {0}", (Int32)eStatusLieferung);
				strJSON += "},\r\n";

				eStatusLieferung = this.MessbereichMessArtLesen(out eMessart);
				strJSON += "\t\"Messart\": { \"Value\": ";
				if (eStatusLieferung == eEASYBusFehlerMeldungen.keineMeldung)
					strJSON += String.Format(System.Globalization.CultureInfo.InvariantCulture, "\"{0}\", \"ErrorCode\": 0", (Int32)eMessart);
				else
					strJSON += String.Format("null, \"ErrorCode\": {0}", (Int32)eStatusLieferung);
				strJSON += "},\r\n";

                eStatusLieferung = this.MessbereichMinLesen(out dblFloatWert);
                strJSON += "\t\"Min\": { \"Value\": ";
                if (eStatusLieferung == eEASYBusFehlerMeldungen.keineMeldung)
                    strJSON += String.Format(System.Globalization.CultureInfo.InvariantCulture, "\"{0}\", \"ErrorCode\": 0", dblFloatWert);
                else
                    strJSON += String.Format("null, \"ErrorCode\": {0}", (Int32)eStatusLieferung);
                strJSON += "},\r\n";

                eStatusLieferung = this.MessbereichMaxLesen(out dblFloatWert);
                strJSON += "\t\"Max\": { \"Value\": ";
                if (eStatusLieferung == eEASYBusFehlerMeldungen.keineMeldung)
                    strJSON += String.Format(System.Globalization.CultureInfo.InvariantCulture, "\"{0}\", \"ErrorCode\": 0", dblFloatWert);
                else
                    strJSON += String.Format("null, \"ErrorCode\": {0}", (Int32)eStatusLieferung);
				strJSON += "}\r\n";
				// The trailing comma after the last block stays in the returned text.
				strJSON += "},\r\n";

                return strJSON;
            }
        }
    }
}
