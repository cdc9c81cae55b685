/* ---------------------------------------------------------- */
#region Using Directives
/* ---------------------------------------------------------- */

using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Resources;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Controls.Primitives;

using ManagedEASYBus;
using System.Text;

using USBMehrfachAusleseSoftware.Properties;




#endregion

/* ---------------------------------------------------------- */
#region Namensbereich
/* ---------------------------------------------------------- */

namespace USBMehrfachAusleseSoftware
{
    /* ------------------------------------------------------------------- */
    #region Haupt-Fenster
    /* ------------------------------------------------------------------- */

    /// <summary>
    /// Thread functions for controlling our GDUSBs
    /// </summary>
    public partial class MainWindow : Window
    {

        /// <summary>
        /// Hilfe-Klasse um die Atemperiode bei Verwendung des Atemsoftwareagenten Online ermittelt wird
        /// </summary>
        private class clAtemperiodeErmitteln
        {

// ReSharper disable RedundantDefaultFieldInitializer
            private DateTime dtStartZeit = new DateTime();          // Startzeit der Ermittlung
            private DateTime dtStoppZeit = new DateTime();          // Stopzeit der Ermittlung
            private DateTime dtZeitPunktMaximum = new DateTime();   // Mess Zeitpunkt wann der Maximun gemessen wurde
            private double dblMaximum = 0;                          // Maximum während der Messung
            private DateTime dtZeitPunktMinimum = new DateTime();   // Mess Zeitpunkt wann der Minimum gemessen wurde
            private double dblMinimum = 0;                          // Minimum während der Messung
            /// <summary>
            /// Assigned only in NeuerWerteIndex and never reset by Init. After a restart the
            /// previous period stays in place until 10 s of the new run have passed.
            /// </summary>
            private TimeSpan tsAtemPeriodenDauer = new TimeSpan();  // Dauer in der gesamte Atemzyklus nur noch selektiv abgebildet wird
            private double dblBandUmMinUndMaxWert;
            private TimeSpan tsDauerBisStart = new TimeSpan();      // Zeitspanne die nach dem Start der Messung gewartet wird, bis erst der Atemzyklus ermittelt wird
// ReSharper restore RedundantDefaultFieldInitializer


            /// <summary>
            /// Initialsieren von Variablen
            /// </summary>
            public void Init()
            {
                // Must run before the first NeuerWerteIndex. Without it the start time is
                // DateTime.MinValue and the wait is zero, so a period is derived from the first
                // sample on. The extremes would also start at 0 instead of the sentinels.
                this.dtStartZeit = DateTime.UtcNow;
                this.dtStoppZeit = this.dtStartZeit;
                this.dtZeitPunktMaximum = this.dtStartZeit;
                this.dtZeitPunktMinimum = this.dtStartZeit;
                // Sentinels: any first sample other than NaN lies below Double.MaxValue and so
                // becomes the minimum. Double.MinValue is the most negative double, not the
                // smallest positive one.
                this.dblMinimum = System.Double.MaxValue;
                this.dblMaximum = System.Double.MinValue;
                // Ten seconds. NeuerWerteIndex derives no period until this much time has passed
                // since Init.
                this.tsDauerBisStart = new TimeSpan(0, 0, 10);
            }

            /// <summary>
            /// Methode wird aufgerufen sobald ein Messsignal neu eingetroffen ist
            /// </summary>
            /// <param name="indblMesswert">Messwert</param>
            /// <param name="indtZeitPunkt">Zeitpunkt zu dem das Messsignal eingetroffen ist</param>
            public void NeuerWerteIndex(double indblMesswert, DateTime indtZeitPunkt)
            {
                // A sample that sets a new minimum is not also tested against the maximum. So the
                // first sample after Init only sets the minimum, and the maximum keeps its
                // sentinel until a later, higher sample arrives. If the samples only ever fall,
                // dtZeitPunktMaximum stays at the start time. A value equal to the current extreme
                // does not move its time, so the earliest time of a repeated extreme is kept. NaN
                // fails both tests and is ignored.
                if (indblMesswert < this.dblMinimum)
                {
                    this.dblMinimum = indblMesswert;
                    this.dtZeitPunktMinimum = indtZeitPunkt;
                }
                else
                {
                    if (indblMesswert > this.dblMaximum)
                    {
                        this.dblMaximum = indblMesswert;
                        this.dtZeitPunktMaximum = indtZeitPunkt;
                    }
                }

                // Extremes are tracked from Init onward over the whole run, with no sliding
                // window. The period is derived only once the sample time is at least 10 s past
                // the start. The times passed in must be UTC like dtStartZeit, because DateTime
                // comparison looks only at ticks and ignores Kind. A local time would shift the 10
                // s wait by the UTC offset.
                if (this.dtStartZeit.Add(this.tsDauerBisStart) <= indtZeitPunkt)
                {
                    // StimmprothesenVorschlag wird nur für die hälfte der Atemperiodendauer abgebildet
                    if (this.dtZeitPunktMaximum > this.dtZeitPunktMinimum)
                    {
                        // Absolute time between the two extremes, whichever of them came first.
                        this.tsAtemPeriodenDauer = this.dtZeitPunktMaximum - this.dtZeitPunktMinimum;
                    }
                    else
                    {
                        this.tsAtemPeriodenDauer = this.dtZeitPunktMinimum - this.dtZeitPunktMaximum;
                    }
                    // The span between the extremes counts as half a cycle, so it is doubled.
                    // Maximum at 12.0 s and minimum at 10.5 s give 1.5 s, and so a period of 3.0
                    // s.
                    this.tsAtemPeriodenDauer = this.tsAtemPeriodenDauer.Add(this.tsAtemPeriodenDauer);
                }
            }
        }

        /// <summary>
        /// Rechnet die gemessenen Drucksignal in mbar um
        /// </summary>
        public class clPressureCalc
        {
            /// <summary>
            /// Works the calculation through once, using fixed sample readings and coefficients.
            /// Every result is held in a local variable, and the class keeps no fields.
            /// </summary>
            public clPressureCalc()
            {
                // Display kalibration
                short PComp = 0;

                // Sample readings. Only their top 10 bits take part, see calculatePCompLong.
                ushort Padc = 0x6680;// Example
                ushort Tadc = 0x7ec0;// Example
                short a0 = 16078;
                short b1 = -19463;
                short b2 = -15081;
                short c12 = 13256;
                // The order matters: the pressure step below needs the compensated value from this
                // call.
                PComp = this.calculatePCompLong(Padc, Tadc, a0, b1, b2, c12);
                ushort Press = this.mpl115a1_CalculatePressure(PComp);
                // Press carries four fraction bits. 1545 splits into the integer part 96 (1545 >>
                // 4) and 9 sixteenths (1545 & 0xF), which is 96.5625.
                ushort Press_h = (ushort)(Press >> 4);
                ushort Press_l = (ushort)(Press & 0xf);

                // Temperature from the top 10 bits of Tadc through a linear formula. For the
                // example reading, (507 - 605.75) / -5.35 ≈ 18.46. Because the divisor is
                // negative, a higher reading gives a lower temperature.
                double Temp = ((Tadc >> 6) - 605.75) / -5.35;
            }

            /// <summary>
            /// Scales PComp by 1041/16384 and adds an offset of 800. In the example, (1041 × 11730)
            /// &gt;&gt; 14 = 12,210,930 &gt;&gt; 14 = 745, and adding 800 gives 1545.
            /// </summary>
            private ushort mpl115a1_CalculatePressure(short PComp)
            {
                // 1041 × 32767 is about 34.1 million, so the product fits in an int for every
                // short input. The shift floors negative values.
                int result = ((1041 * PComp) >> 14) + 800;
                // A PComp of -12591 or below gives a negative result. In an unchecked context that
                // wraps to a large ushort value instead of failing.
                return (ushort)result;
            }

            /// <summary>
            /// Fixed-point compensation of the pressure reading by the temperature reading, using
            /// the four coefficients exactly as passed. With the constructor's sample values (Padc
            /// 0x6680, Tadc 0x7EC0, a0 16078, b1 -19463, b2 -15081, c12 13256) the result is 11730.
            /// Each shift drops fraction bits at a fixed point in the chain, so moving, merging or
            /// dropping a shift changes both the scale and the rounding of the result.
            /// </summary>
            private short calculatePCompLong(ushort Padc, ushort Tadc, short a0, short b1, short b2, short c12)
            {
                // Only the top 10 bits of each 16-bit reading take part, so both values end up in
                // 0..1023. In the example, 0x6680 becomes 410 and 0x7EC0 becomes 507.
                Padc = (ushort)(Padc >> 6);
                Tadc = (ushort)(Tadc >> 6);

                int a = c12;
                // After the shift Tadc is at most 1023, so the cast to short keeps its value and
                // stays positive.
                int b = (short)Tadc;
                // c12 times temperature: 13256 × 507 = 6,720,792 in the example. Even 32767 × 1023
                // still fits in an int, so this product cannot overflow.
                int c = a * b;

                // Dropping 11 fraction bits brings the temperature term to the scale of b1:
                // 6,720,792 >> 11 = 3281. On a negative product the arithmetic shift rounds toward
                // minus infinity, not toward zero.
                int d = c >> 11;
                a = b1;
                b = d;
                // Temperature-corrected slope: -19463 + 3281 = -16182.
                c = a + b;

                d = c;
                a = d;
                // Padc is also at most 1023 here, so the cast keeps its value.
                b = (short)Padc;
                // Slope times pressure reading: -16182 × 410 = -6,634,620.
                c = a * b;

                d = c;
                // a0 is lifted by 10 bits so that it lines up with the slope × Padc product: 16078
                // << 10 = 16,463,872. Adding the product gives 9,829,252.
                a = a0 << 10;
                b = d;
                c = a + b;
                d = c;
                a = b2;
                b = (short)Tadc;
                // b2 times temperature: -15081 × 507 = -7,646,067. The shift by one on the next
                // line floors this to -3,823,034 (not -3,823,033), because the value is negative.
                c = a * b;
                a = c >> 1;
                b = d;
                c = a + b;
                // Dropping 9 bits gives the compensated value: (9,829,252 - 3,823,034) >> 9 =
                // 6,006,218 >> 9 = 11730.
                d = c >> 9;

                // In an unchecked context a d outside -32768..32767 wraps here instead of
                // throwing.
                return (short)d;
            }
        }

        /// <summary>
        /// Eventargumente, welche im Zusammenhang mit einem 
        /// AufzeichnungGestartetEventHandler entstehen
        /// </summary>
        public class AufzeichnungGestartetEventArgs : System.EventArgs
        {
            /// <summary>
            /// Every field is set once in the constructor and exposed only through getters, so a
            /// handler cannot change the arguments.
            /// </summary>
            private string privstrSchnittstellenBezeichnung;
            private System.UInt64 privui64SerienNummer;
            private System.DateTime privdtStartZeit;
            private System.UInt64 privuiZyklusZeitInMilliSekunden;
            private double privdblMinWert;
            private double privdblMaxWert;

            /// <summary>
            /// Öffentlicher Konstruktor mit anfänglicher Datenübergabe
            /// </summary>
            public AufzeichnungGestartetEventArgs(System.UInt64 inui64SerienNummer, double inOADateStartZeit, System.UInt64 ZyklusZeitInMilliSekunden, double indblMinWert, double indblMaxWert, string inwcPtrSchnittstellenBezeichnung)
            {
                this.privui64SerienNummer = inui64SerienNummer;
                // FromOADate reads the value as whole days plus a fraction of a day for the time.
                // The result has DateTimeKind.Unspecified. Values outside the range that DateTime
                // can hold throw ArgumentException.
                this.privdtStartZeit = System.DateTime.FromOADate(inOADateStartZeit);
                this.privuiZyklusZeitInMilliSekunden = ZyklusZeitInMilliSekunden;
                // The name is stored as given, and null is passed through unchanged.
                this.privstrSchnittstellenBezeichnung = inwcPtrSchnittstellenBezeichnung;
                // Min and max are kept as given, in Pascal according to the property docs. Nothing
                // here ensures that min is not above max.
                this.privdblMinWert = indblMinWert;
                this.privdblMaxWert = indblMaxWert;
            }

            /// <summary>
            /// Zugriff auf den Namen des Schnittstellen-Moduls vom dem gerade eine Aufzeichnung gestartet wurde
            /// </summary>
            public string SchnittstellenBezeichnung
            {
                get
                {
                    return this.privstrSchnittstellenBezeichnung;
                }
            }

            /// <summary>
            /// Seriennummer vom GDUSB-Gerät an welchem die Messung gestartet wurde.
            /// </summary> 
            public System.UInt64 SerienNummer
            {
                get
                {
                    return this.privui64SerienNummer;
                }
            }

            /// <summary>
            /// Startzeitpunkt der Messung
            /// </summary> 
            public System.DateTime StartZeit
            {
                get
                {
                    return this.privdtStartZeit;
                }
            }

            /// <summary>
            /// Zykluszeit der Messung.
            /// </summary> 
            public System.UInt64 ZyklusZeitInMilliSekunden
            {
                get
                {
                    return this.privuiZyklusZeitInMilliSekunden;
                }
            }

            /// <summary>
            /// Minimaler Wert in der Einheit Pascal
            /// von der Messung
            /// </summary> 
            public double MinWert
            {
                get
                {
                    return this.privdblMinWert;
                }
            }

            /// <summary>
            /// Maximaler Wert in der Einheit Pascal
            /// von der Messung
            /// </summary> 
            public double MaxWert
            {
                get
                {
                    return this.privdblMaxWert;
                }

            }
        }

        /// <summary>
        /// Eventargumente, welche im Zusammenhang mit einem 
        /// AufzeichnungBeendetEventHandler entstehen
        /// </summary>
        public class AufzeichnungBeendetEventArgs : System.EventArgs
        {
            private string privstrSchnittstellenBezeichnung;
            private System.Int64 privi64AnzahlDerMessWerte;
            private System.UInt64 privui64SerienNummer;
            private System.DateTime privdtStoppZeit;

            /// <summary>
            /// Öffentlicher Konstruktor mit anfänglicher Datenübergabe
            /// </summary>
			public AufzeichnungBeendetEventArgs(System.UInt64 inui64SerienNummer, double inOADateStartZeit, System.Int64 ini64AnzahlDerMessWerte, string inwcPtrSchnittstellenBezeichnung)
            {
                // Fields are filled in the same way as in AufzeichnungGestartetEventArgs, except
                // that the stop time is derived instead of passed in.
                this.privui64SerienNummer = inui64SerienNummer;
				// The count is stored unchanged, including zero or negative values. Zero makes the
				// stop time equal to the start time.
				this.privi64AnzahlDerMessWerte = ini64AnzahlDerMessWerte;
                // The stop time is the start time plus the number of values taken as milliseconds.
                // For example, 5000 values give a stop time 5 s after the start. The OADate
                // argument is the start, not the stop. A count that takes the result outside
                // DateTime's range throws ArgumentOutOfRangeException.
                this.privdtStoppZeit = System.DateTime.FromOADate(inOADateStartZeit).AddMilliseconds((double) ini64AnzahlDerMessWerte);
                this.privstrSchnittstellenBezeichnung = inwcPtrSchnittstellenBezeichnung;
            }

            /// <summary>
            /// Zugriff auf den Namen des Schnittstellen-Moduls vom dem gerade eine Aufzeichnung gestartet wurde
            /// </summary>
            public string SchnittstellenBezeichnung
            {
                get
                {
                    return this.privstrSchnittstellenBezeichnung;
                }
            }

            /// <summary>
            /// Anzahl der gemessenen Werte während der Aufzeichnung
            /// </summary> 
            public System.Int64 AnzahlDerMessWerte
            {
                get
                {
                    return this.privi64AnzahlDerMessWerte;
                }
            }


            /// <summary>
            /// Seriennummer des GDUSB-Geräts, von welchem die Messung beendet wurde.
            /// </summary> 
            public System.UInt64 SerienNummer
            {
                get
                {
                    return this.privui64SerienNummer;
                }
            }

            /// <summary>
            /// Stoppzeitpunkt der Messung.
            /// </summary> 
            public System.DateTime StoppZeit
            {
                get
                {
                    return this.privdtStoppZeit;
                }
            }
        }

        /// <summary>
        /// Funktionsprototyp als Grundlage für eine 
        /// mögliche Event-Delegate für das AufzeichnungBeendet-Event,
        /// welches aufgerufen werden soll, sobald irgendeine Messung auf einem 
        /// GDUSB-Gerät beendet wurde.
        /// </summary>       
        public delegate void AufzeichnungBeendetEventHandler(object source, AufzeichnungBeendetEventArgs e);


        /// <summary>
        /// Funktionsprototyp als Grundlage für eine 
        /// mögliche Event-Delegate für das AufzeichnungGestartet-Event,
        /// welches aufgerufen werden soll, sobald irgendeine Messung auf einem 
        /// GDUSB-Gerät gestartet wurde.
        /// </summary>       
        public delegate void AufzeichnungGestartetEventHandler(object source, AufzeichnungGestartetEventArgs e);



        /// <summary>
        /// Interne Enumeration zur Ermittlung des aktuell gewählten Status 
        /// der Fertigungsüberprüfungsphasen
        /// </summary>
        public enum eGMUDFertigungsZustand
        {
            /// <summary>
            /// Fertig is zero, so it cannot be detected with a bitwise AND. Each check phase owns
            /// one bit, so several phases can be held in one value.
            /// </summary>
            Fertig = 0,
            SegmentTestWaagerecht = 0x00000001,
            SegmentTestSenkrecht = 0x00000002,
            SegmentTestAlleSegmete = 0x00000004,
            AAGAbgleich = 0x00000008,
        }

        /// <summary>
        /// Bezeichner für die über USB anzusteuernden geräte spezifischen Funktionen 
        /// </summary>
        public enum eGMUDGeräteSpezifischeFunktionen
        {
            /// <summary>
            /// Anzeigeeinheit auf Index ... einstellen
            /// </summary>
            AnzeigeEinheitIndex     /* = 0 */, 
            /// <summary>
            /// Position des Dezimalpunkts auf Index ... einstellen 
            /// </summary>
            AnzeigeDezimalPunktPosition, 
            /// <summary>
            /// Anzeigefilter auf Index ... einstellen
            /// </summary>
            AnzeigeFilter, 
            /// <summary>
            /// Analogen Ausgang auf Index ... einstellen
            /// </summary>
            AnalogAusgangTyp, 
            /// <summary>
            /// Analogen Ausgang low Wert (Wert für 0V bzw. 0mA)
            /// </summary>
            AnalogAusgangLow, 
            /// <summary>
            /// Analogen Ausgang high Wert (Wert für 10V bzw. 20mA)
            /// </summary>
            AnalogAusgangHigh, 
            /// <summary>
            /// wird momentan nicht unterstützt
            /// </summary>
            AnalogAusgangVorzugslage, 
            /// <summary>
            /// wird momentan nicht unterstützt
            /// </summary>
            Offset, 
            /// <summary>
            /// wird momentan nicht unterstützt
            /// </summary>
            Scale, 
        }

        /// <summary>
        /// Bezeichner für die über USB direkt lesbaren, geräte spezifischen Speicher-Instanzen
        /// </summary>
        public enum eGMUDGeräteSpezifischeInterneFunktionen
        {
            /// <summary>
            /// Sensorwert des letzten abgeschlossenen Messzyklus
            /// </summary>
            SensorWert          /* = 0 */,
            /// <summary>
            /// Minimal-Sensorwert
            /// </summary>
            SensorMinPeak, 
            /// <summary>
            /// Maximal-Sensorwert
            /// </summary>
            SensorMaxPeak,
            /// <summary>
            /// Gemittelter Sensorwert vom letzten abgeschlossenen Mittelungszyklus (nur zur Sensorprüfung im Werk)
            /// </summary>
            SensorMittelWertA   /* = 3 */, 
            /// <summary>
            /// Bezeichner für Fertigungsstatus,  welcher mit den FertigingsZustand-Operationen gelesen/geschrieben wird
            /// </summary>
            FertigungsZustand   /* = 4 */, 

            /// <summary>
            /// Gemittelter Sensorwert vom letzten Mittelungszyklus, der vom Ien der normalen Messwert-Mittelung
            /// </summary>
            SensorMittelWert     /* = 5 */, 
            /// <summary>
            /// Aktuell verwendeter Normwert
            /// </summary>
            NormWert            /* = 6 */, 
            /// <summary>
            /// Tastenwerte
            /// </summary>
            TastenWerte         /* = 7 */, 
            /// <summary>
            /// Seriennumer Low
            /// </summary>
            SerienNummerLow     /* = 8 */, 
            /// <summary>
            /// Serienummer High
            /// </summary>
            SerienNummerHigh    /* = 9 */, 

            /// <summary>
            /// Messbereichsunter- (in der vom Gerät unterstützten Messeinheit) 
            /// </summary>
            MessBereichLow      /* = 10 */,
            /// <summary>
            /// Messbereichsobergrenze (in der vom Gerät unterstützten Messeinheit)
            /// </summary>
            MessBereichHigh     /* = 11 */, 
            /// <summary>
            /// Dezimalpunkt Position>
            /// </summary>
            MessBereichDezimalPunktPosition /* = 12 */,

            /// <summary>
            /// None of the members has an explicit value, so each one counts up from the one
            /// before. The numbers in the trailing comments hold only while no member above is
            /// added, removed or moved.
            /// </summary>
            MessBereichEinheitIndex /* = 13 */,
            MessBereichMessArtIndex /* = 14 */, 
            
            KonfigurationsFlags/* = 15 */, 
            
            /// <summary>
            /// Two pairs, voltage first and then current, each with the zero point before the slope
            /// (16 to 19).
            /// </summary>
            AnalogAusgangSpannungNullpunkt/* = 16 */,
            AnalogAusgangSpannungSteigung/* = 17 */,
            AnalogAusgangStromNullpunkt/* = 18 */,
            AnalogAusgangStromSteigung/* = 19 */,

            /// <summary>
            /// Five calibration points of two entries each. The display value sits on the even
            /// numbers 20 to 28 and the sensor value on the odd number after it, so point n uses 18
            /// + 2n and 19 + 2n.
            /// </summary>
            AbgleichTabelleAnzeigeWert1/* = 20 */,
            AbgleichTabelleSensorWert1/* = 21 */,
            AbgleichTabelleAnzeigeWert2/* = 22 */,
            AbgleichTabelleSensorWert2/* = 23 */,
            AbgleichTabelleAnzeigeWert3/* = 24 */,
            AbgleichTabelleSensorWert3/* = 25 */,
            AbgleichTabelleAnzeigeWert4/* = 26 */,
            AbgleichTabelleSensorWert4/* = 27 */,
            AbgleichTabelleAnzeigeWert5/* = 28 */,
            AbgleichTabelleSensorWert5/* = 29 */,

            /// <summary>
            /// Last member, 30. A new entry added after it takes 31 without shifting the others.
            /// </summary>
            DACWert/*=30*/,
        }

        /// <summary>
        /// Bit masks for a 16-bit configuration word. Bits 0 to 4 are used at the low end, and the
        /// two alarm bits sit at the top.
        /// </summary>
        public enum eGMUDKonfigurationsFlags
        {
            SchnittstelleAktiv = 0x0001,
            MeeresHöhenKorrekturAktiv = 0x0002,
            PeakDetektionAktiv = 0x0004,
            SchnelleFilterungAktiv = 0x0008,
            SchnelleMessung = 0x0010,
            /// <summary>
            /// 0x0100 &lt;&lt; 6 = 0x4000, bit 14.
            /// </summary>
            AlarmAktiv = 0x0100 << 6,
            /// <summary>
            /// 0x0100 &lt;&lt; 7 = 0x8000, bit 15. This is the same bit as AlarmAusgangVorhanden in
            /// eGMUDWerksDatenKonfigurationsFlags.
            /// </summary>
            AlarmSignalisieren = 0x0100 << 7,
        }

        /// <summary>
        /// Bezeichner für die Konfigurations-Informationen
        /// </summary>
        public enum eGMUDWerksDatenKonfigurationsFlags
        {
            /// <summary>
            /// Gerät ist gesperrt, keine Umstellung aus den Messzustand möglich
            /// </summary>
            KonfigurationGespert = 0x0001,
            /// <summary>
            /// Interner Sensor-Chip vom Typ I2C
            /// </summary>
            I2CSensor = 0x0002,
            /// <summary>
            /// Sensor wird im Stromsparmodus betrieben, d.h. er wird nur zur Messung aktiv geschaltet und ist die restliche Zeit abgeschaltet
            /// </summary>	
            StromSparModus = 0x0004,
            /// <summary>
            /// Norm Wert durch Master vorgegeben (ansonsten lokale Normwerterzeugung)
            /// </summary>	
            NormWertVonExternVorgeben = 0x0008,
            /// <summary>
            /// Sensor wird immer abgeschalten, z.B. zur Prüfung correkter Geräte-Funktion
            /// </summary>	
            SensorImmerAbschalten = 0x0010,
            /// <summary>
            /// DAC Wert durch Master vorgegeben (ansonsten lokale DAC-Wert-Auswertung)
            /// </summary>	
            DACWertVonExternVorgeben = 0x0020,
            /// <summary>
            /// Gerätetyp unterstützt EASYbus Schnittstelle
            /// </summary>	
            EASYBusSchnittstelle = 0x0040,
            /// <summary>
            /// Alarmausgangs-Pin vorhanden
            /// </summary>	
            AlarmAusgangVorhanden = 0x0100 << 7,
        }

        /* ----------------------------- */

        #region Funktionsaufrufprototyp-Definition

        /// <summary>
        /// Prototyp für Funktionsaufrufe bei anliegender Messung
        /// </summary>
        /// <param name="ui64SerienNummer">Seriennummer vom GDUSB-Gerät an welchem die Messung gestartet wurde.</param>  
        /// <param name="OADateStartZeit">Startzeit der Messung im delphi-kompatiblem OADate-Format.</param>
        /// <param name="ZyklusZeitInMilliSekunden">Zykluszeit des Gerätes mit der der Sensor gemessen wird.</param>
        /// <param name="MinWert">Minimaler Wert in der Einheit Pascal von der Messung.</param> 
        /// <param name="MaxWert">Maximaler Wert in der Einheit Pascal von der Messung.</param> 
        public delegate void tAufzeichnungGestartet(UInt64 ui64SerienNummer, double OADateStartZeit, UInt64 ZyklusZeitInMilliSekunden, double MinWert, double MaxWert, [MarshalAs(UnmanagedType.LPWStr)]String wcPtrSchnittstellenBezeichnung, Int32 ini32sizeTextLaenge);

        #endregion Funktionsaufrufprototyp-Definition
    }


    #endregion Haupt-Fenster
}

#endregion Namensbereich

/* ---------------------------------------------------------- */
/* ---------------------------------------------------------- */
namespace USBMehrfachAusleseSoftware.Properties
{
    /// <summary>
    /// Strongly typed access to the embedded resource table. Each property reads the entry whose
    /// key is written in its getter. GeneratedCode names the builder that writes this class from
    /// the resource file, and rebuilding it replaces hand edits.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    public class Resources
    {
        /// <summary>
        /// Created on first use by the ResourceManager getter and reused for every later lookup.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// Null until Culture is set. While it is null, every lookup uses the calling thread's
        /// CurrentUICulture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        /// <summary>
        ///   Gibt die zwischengespeicherte vom ResourceManager verwendete ResourceManager-Instanz zurück.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // There is no lock. Two threads arriving together may each build a manager. Both
                // read the same resources and the later assignment wins, so callers get equivalent
                // results.
                if (object.ReferenceEquals(resourceMan, null))
                {
                    // The base name must match the name of the embedded resource. If it does not,
                    // lookups throw MissingManifestResourceException.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("USBMehrfachAusleseSoftware.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }

                return resourceMan;
            }
        }

        /// <summary>
        ///   Überschreibt die aktuelle CurrentUICulture-Eigenschaft des Threads für alle
        ///   Ressourcenzuordnungen, die diese stark typisierte Ressourcenklasse verwenden.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }

            set
            {
                // Setting null goes back to the thread's CurrentUICulture. The change applies from
                // the next property read, because no looked-up value is cached here.
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ablauf der Testphase ähnelt.
        /// </summary>
        public static string AblaufDerTestPhase
        {
            get
            {
                // Each read is a fresh lookup. The key must match the resource entry exactly. A
                // key that is missing from an existing resource set gives null rather than an
                // exception.
                return ResourceManager.GetString("AblaufDerTestPhase", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Achsen Skalierung ähnelt.
        /// </summary>
        public static string AchsenSkalierung
        {
            get
            {
                return ResourceManager.GetString("AchsenSkalierung", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ansicht Export ähnelt.
        /// </summary>
        public static string AnsichtExport
        {
            get
            {
                return ResourceManager.GetString("AnsichtExport", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aufzeichnung beenden ähnelt.
        /// </summary>
        public static string AufzeichnungBeenden
        {
            get
            {
                return ResourceManager.GetString("AufzeichnungBeenden", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aufzeichnung läuft... ähnelt.
        /// </summary>
        public static string AufzeichnungLäuft
        {
            get
            {
                return ResourceManager.GetString("AufzeichnungLäuft", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aufzeichnung speichern unter ... ähnelt.
        /// </summary>
        public static string AufzeichnungSpeichernUnter
        {
            get
            {
                return ResourceManager.GetString("AufzeichnungSpeichernUnter", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Messung starten ähnelt.
        /// </summary>
        public static string AufzeichnungStarten
        {
            get
            {
                return ResourceManager.GetString("AufzeichnungStarten", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Messung konnte am GDUSB nicht gestartet werden! ähnelt.
        /// </summary>
        public static string AufzeichnungStartenFehlgeschlagen
        {
            get
            {
                return ResourceManager.GetString("AufzeichnungStartenFehlgeschlagen", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Am GDUSB konnten keine gemeinsamen Einheiten ermittelt werden, daher wird die Messung nicht gestartet. ähnelt.
        /// </summary>
        public static string AufzeichnungWirdNichtGestartetEinheitenStimmenNichtÜberein
        {
            get
            {
                return ResourceManager.GetString("AufzeichnungWirdNichtGestartetEinheitenStimmenNichtÜberein", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Am GDUSB konnten keine gemeinsamen Einheiten ermittelt werden, daher wird die Messung nicht gestartet. ähnelt.
        /// </summary>
        public static string AufzeichnungWirdNichtGestartetEinheitWurdeNichtGelesen
        {
            get
            {
                return ResourceManager.GetString("AufzeichnungWirdNichtGestartetEinheitWurdeNichtGelesen", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ausgewähltes Export-Verzeichnis ist nicht vorhanden, daher wird die Messung nicht gestartet. ähnelt.
        /// </summary>
        public static string AufzeichnungWirdNichtGestartetGewähltesVerzeichnisUngültig
        {
            get
            {
                return ResourceManager.GetString("AufzeichnungWirdNichtGestartetGewähltesVerzeichnisUngültig", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Es wurde kein GDUSB gefunden, daher kann keine Messung gestartet werden. ähnelt.
        /// </summary>
        public static string AufzeichnungWirdNichtGestartetKeineGDUSBVorhanden
        {
            get
            {
                return ResourceManager.GetString("AufzeichnungWirdNichtGestartetKeineGDUSBVorhanden", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Am GDUSB konnten keine gemeinsamen Einheiten ermittelt werden, daher wird die Messung nicht gestartet. ähnelt.
        /// </summary>
        public static string AufzeichnungWirdNichtGestartetKeinGDUSBGewählt
        {
            get
            {
                return ResourceManager.GetString("AufzeichnungWirdNichtGestartetKeinGDUSBGewählt", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die War im Messagebereich auf das Thema bezogen..
        /// </summary>
        public static string AufzeichungStarten
        {
            // This key is spelled differently from AufzeichnungStarten and is a separate entry.
            // Renaming either one also needs the matching resource entry renamed.
            get
            {
                return ResourceManager.GetString("AufzeichungStarten", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Automatische Skalierung der beiden Achsen ähnelt.
        /// </summary>
        public static string AutoScale
        {
            get
            {
                return ResourceManager.GetString("AutoScale", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Parameterberechnung ähnelt.
        /// </summary>
        public static string BerechneParameter
        {
            get
            {
                return ResourceManager.GetString("BerechneParameter", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die Berechnung konnte nicht durchgeführt werden ähnelt.
        /// </summary>
        public static string BerechnungKonnteNichtDurchgeführtWerden
        {
            get
            {
                return ResourceManager.GetString("BerechnungKonnteNichtDurchgeführtWerden", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Der Bericht konnte nicht erstellt werden! ähnelt.
        /// </summary>
        public static string BerichtErstellenFehlgeschlagen
        {
            get
            {
                return ResourceManager.GetString("BerichtErstellenFehlgeschlagen", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bericht konnte nicht erstellt werden, da zu allererst Daten geladen werden müssen! ähnelt.
        /// </summary>
        public static string BerichtErstellenFehlgeschlagenKeineDatenGeladen
        {
            get
            {
                return ResourceManager.GetString("BerichtErstellenFehlgeschlagenKeineDatenGeladen", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hier kann ein Verzeichnis für die aufzunehmenden Messwerte angelegt werden. ähnelt.
        /// </summary>
        public static string BeschreibungOrdnerFürAufzeichnungErstellen
        {
            get
            {
                return ResourceManager.GetString("BeschreibungOrdnerFürAufzeichnungErstellen", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bezeichnung ähnelt.
        /// </summary>
        public static string Bezeichnung
        {
            get
            {
                return ResourceManager.GetString("Bezeichnung", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Abbrechen ähnelt.
        /// </summary>
        public static string btnAbbrechen
        {
            get
            {
                return ResourceManager.GetString("btnAbbrechen", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Löschen ähnelt.
        /// </summary>
        public static string btnLöschen
        {
            get
            {
                return ResourceManager.GetString("btnLöschen", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die OK ähnelt.
        /// </summary>
        public static string btnOK
        {
            get
            {
                return ResourceManager.GetString("btnOK", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Daten auswerten ähnelt.
        /// </summary>
        public static string DatenAuswerten
        {
            get
            {
                return ResourceManager.GetString("DatenAuswerten", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Datenbeschriftung wählen ähnelt.
        /// </summary>
        public static string DatenbeschriftungWählen
        {
            get
            {
                return ResourceManager.GetString("DatenbeschriftungWählen", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Daten laden ähnelt.
        /// </summary>
        public static string DatenLaden
        {
            get
            {
                return ResourceManager.GetString("DatenLaden", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Es sind keinerlei Daten vorhanden die geladen werden können ähnelt.
        /// </summary>
        public static string DatenLadenKeineDatenVorhanden
        {
            get
            {
                return ResourceManager.GetString("DatenLadenKeineDatenVorhanden", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Diagram ähnelt.
        /// </summary>
        public static string Diagramm
        {
            get
            {
                return ResourceManager.GetString("Diagramm", resourceCulture);
            }
        }

        /// <summary>
        ///  Sucht eine lokalisierte Zeichenfolge, die Endzeitpunkt festlegen  ähnelt.
        /// </summary>
        public static string EndzeitpunktFestlegen
        {
            get
            {
                return ResourceManager.GetString("EndzeitpunktFestlegen", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Erkannte Atemperioden ähnelt.
        /// </summary>
        public static string ErkannteAtemperioden
        {
            get
            {
                return ResourceManager.GetString("ErkannteAtemperioden", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Erstelle Kurvenverlauf ähnelt.
        /// </summary>
        public static string ErstelleKurven
        {
            get
            {
                return ResourceManager.GetString("ErstelleKurven", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Es wurden keine GDUSB Geräte gefunden ähnelt.
        /// </summary>
        public static string EsWurdenKeineGDUSBGefunden
        {
            get
            {
                return ResourceManager.GetString("EsWurdenKeineGDUSBGefunden", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Es wurden keine GDUSB Geräte gefunden bitte überprüfen Sie ob Ihre GDUSB-1000-UC Geräte eingeschaltet und per USB angeschloss ähnelt.
        /// </summary>
        public static string EsWurdenKeineGDUSBGefundenMeldungsText
        {
            get
            {
                return ResourceManager.GetString("EsWurdenKeineGDUSBGefundenMeldungsText", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Export  Dezimal Trennzeichen ähnelt.
        /// </summary>
        public static string ExportDezimalTrennZeichen
        {
            get
            {
                return ResourceManager.GetString("ExportDezimalTrennZeichen", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Export Einstellung ähnelt.
        /// </summary>
        public static string ExportEinstellungen
        {
            get
            {
                return ResourceManager.GetString("ExportEinstellungen", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die gewählte Startzeit war entweder kleiner als die erste vorhandene Zeit oder der Wert konnte nicht in eine Zeit umgewandelt werden. ähnelt.
        /// </summary>
        public static string ExportFehlerZeitStringUngültig
        {
            get
            {
                return ResourceManager.GetString("ExportFehlerZeitStringUngültig", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Export  Spalten Trennzeichen ähnelt.
        /// </summary>
        public static string ExportSpaltenTrennZeichen
        {
            get
            {
                return ResourceManager.GetString("ExportSpaltenTrennZeichen", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Export erstellen unter ... ähnelt.
        /// </summary>
        public static string ExportSpeichernUnter
        {
            get
            {
                return ResourceManager.GetString("ExportSpeichernUnter", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Verwende Windows Standard ähnelt.
        /// </summary>
        public static string ExportVerwendeWindowsZeitFormat
        {
            get
            {
                return ResourceManager.GetString("ExportVerwendeWindowsZeitFormat", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Export Zeichenketten Trennzeichen ähnelt.
        /// </summary>
        public static string ExportZeichenKettenTrennZeichen
        {
            get
            {
                return ResourceManager.GetString("ExportZeichenKettenTrennZeichen", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Export Zeitformat ähnelt.
        /// </summary>
        public static string ExportZeitFormat
        {
            get
            {
                return ResourceManager.GetString("ExportZeitFormat", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Farbe ähnelt.
        /// </summary>
        public static string Farbe
        {
            get
            {
                return ResourceManager.GetString("Farbe", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die forcierte Atmung ähnelt.
        /// </summary>
        public static string ForcedBreathing
        {
            get
            {
                return ResourceManager.GetString("ForcedBreathing", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geburtsdatum ähnelt.
        /// </summary>
        public static string Geburtsdatum
        {
            get
            {
                return ResourceManager.GetString("Geburtsdatum", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GDUSB-Module ähnelt.
        /// </summary>
        public static string Geräte
        {
            get
            {
                return ResourceManager.GetString("Geräte", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anzeige Widget Status ähnelt.
        /// </summary>
        public static string GeräteStatus
        {
            get
            {
                return ResourceManager.GetString("GeräteStatus", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Luftfüllung des Magens ist ausreichend. ähnelt.
        /// </summary>
        public static string HelpAgendStimmprothesenVorschlagLuftfüllungDesMagensJa
        {
            get
            {
                return ResourceManager.GetString("HelpAgendStimmprothesenVorschlagLuftfüllungDesMagensJa", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Patienten bitten die Luft etwas länger anzuhalten ähnelt.
        /// </summary>
        public static string HelpAgentForciertAtmenUnterschrift
        {
            get
            {
                return ResourceManager.GetString("HelpAgentForciertAtmenUnterschrift", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Forcierte Atmung  ähnelt.
        /// </summary>
        public static string HelpAgentForcierteAtmungÜberschrift
        {
            get
            {
                return ResourceManager.GetString("HelpAgentForcierteAtmungÜberschrift", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Maximaler Druck bei forcierter Atmung ähnelt.
        /// </summary>
        public static string HelpAgentMaximalerDruckBeiForcierterAtmung
        {
            get
            {
                return ResourceManager.GetString("HelpAgentMaximalerDruckBeiForcierterAtmung", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Maximaler Druck beim Schlucken ähnelt.
        /// </summary>
        public static string HelpAgentMaximalerDruckBeimSchlucken
        {
            get
            {
                return ResourceManager.GetString("HelpAgentMaximalerDruckBeimSchlucken", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Median ähnelt.
        /// </summary>
        public static string HelpAgentMedian
        {
            get
            {
                return ResourceManager.GetString("HelpAgentMedian", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Normale Atmung ähnelt.
        /// </summary>
        public static string HelpAgentNormaleAtmungÜberschrift
        {
            get
            {
                return ResourceManager.GetString("HelpAgentNormaleAtmungÜberschrift", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sicherstellen, dass die Atmung im vorgegebenen Rahmen ist ähnelt.
        /// </summary>
        public static string HelpAgentNormaleAtmungUnterschrift
        {
            get
            {
                return ResourceManager.GetString("HelpAgentNormaleAtmungUnterschrift", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Patientendaten eingeben ähnelt.
        /// </summary>
        public static string HelpAgentPatientenDatenEingeben
        {
            get
            {
                return ResourceManager.GetString("HelpAgentPatientenDatenEingeben", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Patienteninterface einsetzen ähnelt.
        /// </summary>
        public static string HelpAgentPatientenInterfaceEinsetzen
        {
            get
            {
                return ResourceManager.GetString("HelpAgentPatientenInterfaceEinsetzen", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Provox ActiValve strong⁄xfrm kann mit der tragbaren Spirometrie- und Nasalanometrie-Messeinrichtung ohne jegliche Austauschmaterialien in maximal 5 bar Druckdifferenz eingestellt werden. ähnelt.
        /// </summary>
        public static string HelpAgentProvoxActiValveStrong
        {
            get
            {
                return ResourceManager.GetString("HelpAgentProvoxActiValveStrong", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Provoxx xfrm VEGA kann mit der tragbaren Spirometrie- und Nasalanometrie-Messeinrichtung ohne jegliche Austauschmaterialien in maximal 6 bar Druckdifferenz eingestellt werden. ähnelt.
        /// </summary>
        public static string HelpAgentProvoxVega
        {
            get
            {
                return ResourceManager.GetString("HelpAgentProvoxVega", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Schlucken  ähnelt.
        /// </summary>
        public static string HelpAgentSchluckenÜberschrift
        {
            get
            {
                return ResourceManager.GetString("HelpAgentSchluckenÜberschrift", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Patienten bitten zu schlucken.  ähnelt.
        /// </summary>
        public static string HelpAgentSchluckenUnterschrift
        {
            get
            {
                return ResourceManager.GetString("HelpAgentSchluckenUnterschrift", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Speichern  und Sonde entfernen ähnelt.
        /// </summary>
        public static string HelpAgentSpeichernUndSondeEntfernen
        {
            get
            {
                return ResourceManager.GetString("HelpAgentSpeichernUndSondeEntfernen", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Stimmprothesen-Vorschlag ähnelt.
        /// </summary>
        public static string HelpAgentStimmprothesenVorschlag
        {
            get
            {
                return ResourceManager.GetString("HelpAgentStimmprothesenVorschlag", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Initialisiere System ähnelt.
        /// </summary>
        public static string InitialisiereSystem
        {
            get
            {
                return ResourceManager.GetString("InitialisiereSystem", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Interface Check ähnelt.
        /// </summary>
        public static string InterfaceCheck
        {
            get
            {
                return ResourceManager.GetString("InterfaceCheck", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kein Verzeichnis angegeben, bitte geben Sie ein gültiges Verzeichnis an ähnelt.
        /// </summary>
        public static string KeinVerzeichnisAngegebenBitteGültigesVerzeichnisAngeben
        {
            get
            {
                return ResourceManager.GetString("KeinVerzeichnisAngegebenBitteGültigesVerzeichnisAngeben", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Dieser Kommentar kann während einer Messung erstellt bzw. geändert werden. Der Eintrag gilt für alle Messungen im gesamten Ordner. ähnelt.
        /// </summary>
        public static string KommentarFürVerzeichnis
        {
            get
            {
                return ResourceManager.GetString("KommentarFürVerzeichnis", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Konnte die Sprache nicht ändern! ähnelt.
        /// </summary>
        public static string KonnteSpracheNichtÄndern
        {
            get
            {
                return ResourceManager.GetString("KonnteSpracheNichtÄndern", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Konnte die Sprache nicht ändern! Datei hat ein fehlerhaftes Format. ähnelt.
        /// </summary>
        public static string KonnteSpracheNichtÄndernDateiFehlerhaft
        {
            get
            {
                return ResourceManager.GetString("KonnteSpracheNichtÄndernDateiFehlerhaft", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Konnte die Sprache nicht ändern! Es war keine Sprach-Datei vorhanden. ähnelt.
        /// </summary>
        public static string KonnteSpracheNichtÄndernKeineDateiVorhanden
        {
            get
            {
                return ResourceManager.GetString("KonnteSpracheNichtÄndernKeineDateiVorhanden", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kurvenbezeichnung ändern ähnelt.
        /// </summary>
        public static string KurvenBezeichnungÄndern
        {
            get
            {
                return ResourceManager.GetString("KurvenBezeichnungÄndern", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kurven Max ähnelt.
        /// </summary>
        public static string KurvenMaxWert
        {
            get
            {
                return ResourceManager.GetString("KurvenMaxWert", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kurven-Min ähnelt.
        /// </summary>
        public static string KurvenMinWert
        {
            get
            {
                return ResourceManager.GetString("KurvenMinWert", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kurven - Mittelwert ähnelt.
        /// </summary>
        public static string KurvenMittelWert
        {
            get
            {
                return ResourceManager.GetString("KurvenMittelWert", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kurven Zeit-Wert ähnelt.
        /// </summary>
        public static string KurvenZeit
        {
            get
            {
                return ResourceManager.GetString("KurvenZeit", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die letzter Messwert: ähnelt.
        /// </summary>
        public static string LetzterMesswert
        {
            get
            {
                return ResourceManager.GetString("LetzterMesswert", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lizenzbedingungen ähnelt.
        /// </summary>
        public static string LizenzBedingungen
        {
            get
            {
                return ResourceManager.GetString("LizenzBedingungen", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lizenzschlüssel ähnelt.
        /// </summary>
        public static string LizenzSchlüssel
        {
            get
            {
                return ResourceManager.GetString("LizenzSchlüssel", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lizenzschlüssel eingeben ähnelt.
        /// </summary>
        public static string LizenzSchlüsselEingeben
        {
            get
            {
                return ResourceManager.GetString("LizenzSchlüsselEingeben", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Der Lizenzschlüssel ist abgelaufen! ähnelt.
        /// </summary>
        public static string LizenzSchlüsselIstAbgelaufen
        {
            get
            {
                return ResourceManager.GetString("LizenzSchlüsselIstAbgelaufen", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lizenzschlüssel ist ungültig bzw. abgelaufen! ähnelt.
        /// </summary>
        public static string LizenzSchlüsselUngültig
        {
            get
            {
                return ResourceManager.GetString("LizenzSchlüsselUngültig", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Der Lizenzschlüssel wurde noch nicht überprüft. Das Programm läuft im Demomodus! ähnelt.
        /// </summary>
        public static string LizenzSchlüsselWurdeNochNichtÜberprüft
        {
            get
            {
                return ResourceManager.GetString("LizenzSchlüsselWurdeNochNichtÜberprüft", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Nachname ähnelt.
        /// </summary>
        public static string Nachname
        {
            get
            {
                return ResourceManager.GetString("Nachname", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Neue Messung starten ähnelt.
        /// </summary>
        public static string NeueMessungStarten
        {
            get
            {
                return ResourceManager.GetString("NeueMessungStarten", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Neuer Ordner ähnelt.
        /// </summary>
        public static string NeuerOrdner
        {
            get
            {
                return ResourceManager.GetString("NeuerOrdner", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Nächster Tipp ähnelt.
        /// </summary>
        public static string NextStep
        {
            get
            {
                return ResourceManager.GetString("NextStep", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die normale Atmung ähnelt.
        /// </summary>
        public static string NormalBreathing
        {
            get
            {
                return ResourceManager.GetString("NormalBreathing", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ordner erstellen unter ... ähnelt.
        /// </summary>
        public static string OrdnerFürAufzecihnungErstellen
        {
            get
            {
                return ResourceManager.GetString("OrdnerFürAufzecihnungErstellen", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Patientendaten eingeben ähnelt.
        /// </summary>
        public static string PatientenDatenEingeben
        {
            get
            {
                return ResourceManager.GetString("PatientenDatenEingeben", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Plug-In ähnelt.
        /// </summary>
        public static string PlugInInterface
        {
            get
            {
                return ResourceManager.GetString("PlugInInterface", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Überprüfe USB Treiber Installation! ähnelt.
        /// </summary>
        public static string PrüfeUSBTreiberInstallation
        {
            get
            {
                return ResourceManager.GetString("PrüfeUSBTreiberInstallation", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Erstelle CSV Datei ähnelt.
        /// </summary>
        public static string SpeichereCSVDateien
        {
            get
            {
                return ResourceManager.GetString("SpeichereCSVDateien", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Statuszeile - Messung speichern  ähnelt.
        /// </summary>
        public static string SpeichereMessdaten
        {
            get
            {
                return ResourceManager.GetString("SpeichereMessdaten", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sprache ähnelt.
        /// </summary>
        public static string Sprache
        {
            get
            {
                return ResourceManager.GetString("Sprache", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Ressource vom Typ System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap SprachIcon
        {
            get
            {
                // GetObject gives null for a missing entry, and the cast passes that through as
                // null. An entry of another type throws InvalidCastException.
                object obj = ResourceManager.GetObject("SprachIcon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die forcierte Atmung ähnelt.
        /// </summary>
        public static string StartForcierteAtmung
        {
            get
            {
                return ResourceManager.GetString("StartForcierteAtmung", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die normale Atmung ähnelt.
        /// </summary>
        public static string StartNormaleAtmung
        {
            get
            {
                return ResourceManager.GetString("StartNormaleAtmung", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Schlucken ähnelt.
        /// </summary>
        public static string StartSchlucken
        {
            get
            {
                return ResourceManager.GetString("StartSchlucken", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Startzeitpunkt festlegen ähnelt.
        /// </summary>
        public static string StartzeitpunktFestlegen
        {
            get
            {
                return ResourceManager.GetString("StartzeitpunktFestlegen", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Startzeitpunkt neu festlegen  ähnelt.
        /// </summary>
        public static string StartzeitpunktNeuFestlegen
        {
            get
            {
                return ResourceManager.GetString("StartzeitpunktNeuFestlegen", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die forcierte Atmung ähnelt.
        /// </summary>
        public static string StoppForcierteAtmung
        {
            get
            {
                return ResourceManager.GetString("StoppForcierteAtmung", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die normale Atmung ähnelt.
        /// </summary>
        public static string StoppNormaleAtmung
        {
            get
            {
                return ResourceManager.GetString("StoppNormaleAtmung", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Schlucken ähnelt.
        /// </summary>
        public static string StoppSchlucken
        {
            get
            {
                return ResourceManager.GetString("StoppSchlucken", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Suchen starten ähnelt.
        /// </summary>
        public static string SucheStarten
        {
            get
            {
                return ResourceManager.GetString("SucheStarten", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Schlucken ähnelt.
        /// </summary>
        public static string Swallowing
        {
            get
            {
                return ResourceManager.GetString("Swallowing", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Systeminfo ähnelt.
        /// </summary>
        public static string SystemInfo
        {
            get
            {
                return ResourceManager.GetString("SystemInfo", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Text ändern ähnelt.
        /// </summary>
        public static string TextÄndern
        {
            get
            {
                return ResourceManager.GetString("TextÄndern", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Tracheostoma Durchmesser ähnelt.
        /// </summary>
        public static string TracheostomaDurchmesser
        {
            get
            {
                return ResourceManager.GetString("TracheostomaDurchmesser", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Uhrzeit ähnelt.
        /// </summary>
        public static string Uhrzeit
        {
            get
            {
                return ResourceManager.GetString("Uhrzeit", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ungültige Eingabe ähnelt.
        /// </summary>
        public static string UngültigeEingabe
        {
            get
            {
                return ResourceManager.GetString("UngültigeEingabe", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die USB Treiber Informationen ähnelt.
        /// </summary>
        public static string USBTreiberInformationen
        {
            get
            {
                return ResourceManager.GetString("USBTreiberInformationen", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die USB Treiber wurden nicht im System gefunden, daher wurden sie installiert. ähnelt.
        /// </summary>
        public static string USBTreiberNichtImSystemGefunden
        {
            get
            {
                return ResourceManager.GetString("USBTreiberNichtImSystemGefunden", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die USB Treiber sind bereits auf aktuellem Stand! ähnelt.
        /// </summary>
        public static string USBTreiberSindBereitsAufAktuellemStand
        {
            get
            {
                return ResourceManager.GetString("USBTreiberSindBereitsAufAktuellemStand", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die USB Treiber wurden korrekt installiert. ähnelt.
        /// </summary>
        public static string USBTreiberWurdenKorrektInstalliert
        {
            get
            {
                return ResourceManager.GetString("USBTreiberWurdenKorrektInstalliert", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die USB Treiber wurden nicht gefunden! ähnelt.
        /// </summary>
        public static string USBTreiberWurdenNichtGefunden
        {
            get
            {
                return ResourceManager.GetString("USBTreiberWurdenNichtGefunden", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die USB Treiber wurden nicht installiert, Fehlercode: ähnelt.
        /// </summary>
        public static string USBTreiberWurdenNichtInstalliertFehlerCode
        {
            get
            {
                return ResourceManager.GetString("USBTreiberWurdenNichtInstalliertFehlerCode", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Name ähnelt.
        /// </summary>
        public static string Verzeichnis
        {
            get
            {
                return ResourceManager.GetString("Verzeichnis", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ordner existiert bereits bitte wählen Sie einen anderen Namen ähnelt.
        /// </summary>
        public static string VerzeichnisExistiertBereits
        {
            get
            {
                return ResourceManager.GetString("VerzeichnisExistiertBereits", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Verzeichnis Name Ungültig, bitte geben Sie ein gültiges Verzeichnis an ähnelt.
        /// </summary>
        public static string VerzeichnisNameUngültigBitteGültigesVerzeichnisAngeben
        {
            get
            {
                return ResourceManager.GetString("VerzeichnisNameUngültigBitteGültigesVerzeichnisAngeben", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Vorname ähnelt.
        /// </summary>
        public static string Vorname
        {
            get
            {
                return ResourceManager.GetString("Vorname", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zoom fehlgeschlagen ähnelt.
        /// </summary>
        public static string ZoomFehlgeschlagen
        {
            get
            {
                return ResourceManager.GetString("ZoomFehlgeschlagen", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zoom fehlgeschlagen, da zu allererst Daten geladen werden müssen! ähnelt.
        /// </summary>
        public static string ZoomFehlgeschlagenKeineDatenGeladen
        {
            get
            {
                return ResourceManager.GetString("ZoomFehlgeschlagenKeineDatenGeladen", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zoom rückgängig ähnelt.
        /// </summary>
        public static string ZoomRückgängig
        {
            get
            {
                return ResourceManager.GetString("ZoomRückgängig", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zoom zurück ähnelt.
        /// </summary>
        public static string ZoomZurück
        {
            get
            {
                return ResourceManager.GetString("ZoomZurück", resourceCulture);
            }
        }
    }
}
