/*
 * Keeps the last read GDUSB1000-only settings of one device next to the standard EASYBus
 * properties it inherits. Each setting is a value object that pairs the number with the status it
 * was read with. Every setter stores value and status together and then stamps the inherited
 * LetzterSchreibZugriff with the current UTC time. Each getter returns the stored status and hands
 * the number out through an out parameter. The JSON property appends one entry per setting to the
 * inherited JSON text, writing the number only when its status is OK and the status code
 * otherwise.
 */
using System;
using System.Globalization;

using ManagedEASYBus;
using ManagedEASYBus.EASYBusFehlerMeldungen;
using EASYBusEigenschaften;

namespace GDUSB1000
{
    /// <summary>
    /// Zwischenspeicher der Einstellungen eines GDUSB1000 (Schnittstelle "COMn") hinter einem GDUSB1000UserControl.
    /// Ergänzt die Standard-EASYBus-Eigenschaften um das, was nur ein GDUSB1000 hat. Jeder Wert wird mit dem
    /// Status gespeichert, mit dem er gelesen wurde; es findet keine Ein-/Ausgabe statt.
    /// </summary>
    public class GDUSB1000Eigenschaften : clEASYBusEigenschaften
    {
        /// <summary>
        /// Integer settings use clEASYBusIntegerWert and fractional ones use clEASYBusFloatWert;
        /// each object carries its own read status, so one failed read never marks another setting
        /// as failed.
        /// </summary>
        private clEASYBusIntegerWert    ZyklusZeit;                                 // ms
        private clEASYBusFloatWert      TiefPassFilterWert;
        private clEASYBusIntegerWert    MeterÜberNormalHöhenNullKorrekturAktiv;     // 1 = aktiv
        private clEASYBusIntegerWert    MeterÜberNormalHöhenNull;                   // m
        private clEASYBusFloatWert      SchwellWert1;
        private clEASYBusFloatWert      SchwellWert2;
        private clEASYBusFloatWert      SchwellWert3;
        private clEASYBusFloatWert      SchwellWert4;
        private clEASYBusIntegerWert    StoppZeit;                                  // s
        /// <summary>
        /// Start and stop conditions are kept as raw integers, so any integer that comes in is
        /// stored as it is, without being checked against the enumerations.
        /// </summary>
        private clEASYBusIntegerWert    StartBedingung;                             // eStartBedingungen
        private clEASYBusIntegerWert    StoppBedingung;                             // eStoppBedingung

        /// <summary>
        /// All value objects are created here, so no setter, getter or JSON entry meets a null
        /// field. What a fresh object reports before its first WertSetzen is decided by the value
        /// classes, not here. The interface name goes to the base class.
        /// </summary>
        public GDUSB1000Eigenschaften(string instrSchnittstelle)
            : base(instrSchnittstelle)
        {
            ZyklusZeit                              = new clEASYBusIntegerWert();
            TiefPassFilterWert                      = new clEASYBusFloatWert();
            MeterÜberNormalHöhenNullKorrekturAktiv  = new clEASYBusIntegerWert();
            MeterÜberNormalHöhenNull                = new clEASYBusIntegerWert();
            SchwellWert1                            = new clEASYBusFloatWert();
            SchwellWert2                            = new clEASYBusFloatWert();
            SchwellWert3                            = new clEASYBusFloatWert();
            SchwellWert4                            = new clEASYBusFloatWert();
            StoppZeit                               = new clEASYBusIntegerWert();
            StartBedingung                          = new clEASYBusIntegerWert();
            StoppBedingung                          = new clEASYBusIntegerWert();
        }
        //-------------------------------------------------------------------------------------------
        public void ZyklusZeitSetzen(eEASYBusFehlerMeldungen inFehlerMeldung, Int32 ini32ZyklusZeit)
        {
            this.ZyklusZeit.WertSetzen(inFehlerMeldung, ini32ZyklusZeit);
            // The timestamp is taken after the value is stored and is in UTC, so it does not jump
            // with local time changes. Every setter in this class repeats this pair of steps, so a
            // new setting should do the same to keep LetzterSchreibZugriff meaningful.
            this.LetzterSchreibZugriff = DateTime.UtcNow;
        }
        //-------------------------------------------------------------------------------------------
        public void TiefPassFilterWertSetzen(eEASYBusFehlerMeldungen inFehlerMeldung, Double indblTiefPassFilterWert)
        {
            this.TiefPassFilterWert.WertSetzen(inFehlerMeldung, indblTiefPassFilterWert);
            this.LetzterSchreibZugriff = DateTime.UtcNow;
        }

        public eEASYBusFehlerMeldungen TiefPassFilterWertLesen(out Double outdblTiefPassFilterWert)
        {
            // C# requires WertLesen to assign its out parameters before it returns normally, so
            // this initial status is always replaced. The caller gets exactly the status stored by
            // the last matching Setzen call.
            eEASYBusFehlerMeldungen eStatusLieferung = eEASYBusFehlerMeldungen.nichtInitialisiert;
            this.TiefPassFilterWert.WertLesen(out eStatusLieferung, out outdblTiefPassFilterWert);
            return (eStatusLieferung);
        }
        //-------------------------------------------------------------------------------------------
        public void MeterÜberNormalHöhenNullKorrekturAktivSetzen(eEASYBusFehlerMeldungen inFehlerMeldung, Int32 ini32Aktiv)
        {
            this.MeterÜberNormalHöhenNullKorrekturAktiv.WertSetzen(inFehlerMeldung, ini32Aktiv);
            this.LetzterSchreibZugriff = DateTime.UtcNow;
        }

        public eEASYBusFehlerMeldungen MeterÜberNormalHöhenNullKorrekturAktivLesen(out Int32 outi32Aktiv)
        {
            eEASYBusFehlerMeldungen eStatusLieferung = eEASYBusFehlerMeldungen.nichtInitialisiert;
            this.MeterÜberNormalHöhenNullKorrekturAktiv.WertLesen(out eStatusLieferung, out outi32Aktiv);
            return (eStatusLieferung);
        }
        //-------------------------------------------------------------------------------------------
        public void MeterÜberNormalHöhenNullSetzen(eEASYBusFehlerMeldungen inFehlerMeldung, Int16 ini16Meter)
        {
            // This setter is the only writer of the altitude and takes Int16, so a stored altitude
            // always lies in -32768..32767 m even though MeterÜberNormalHöhenNullLesen hands it
            // out as Int32.
            this.MeterÜberNormalHöhenNull.WertSetzen(inFehlerMeldung, ini16Meter);
            this.LetzterSchreibZugriff = DateTime.UtcNow;
        }

        public eEASYBusFehlerMeldungen MeterÜberNormalHöhenNullLesen(out Int32 outi32Meter)
        {
            eEASYBusFehlerMeldungen eStatusLieferung = eEASYBusFehlerMeldungen.nichtInitialisiert;
            this.MeterÜberNormalHöhenNull.WertLesen(out eStatusLieferung, out outi32Meter);
            return (eStatusLieferung);
        }
        //-------------------------------------------------------------------------------------------
        public void SchwellWert1Setzen(eEASYBusFehlerMeldungen inFehlerMeldung, Double indblSchwellWert)
        {
            this.SchwellWert1.WertSetzen(inFehlerMeldung, indblSchwellWert);
            this.LetzterSchreibZugriff = DateTime.UtcNow;
        }

        public void SchwellWert2Setzen(eEASYBusFehlerMeldungen inFehlerMeldung, Double indblSchwellWert)
        {
            this.SchwellWert2.WertSetzen(inFehlerMeldung, indblSchwellWert);
            this.LetzterSchreibZugriff = DateTime.UtcNow;
        }

        public void SchwellWert3Setzen(eEASYBusFehlerMeldungen inFehlerMeldung, Double indblSchwellWert)
        {
            this.SchwellWert3.WertSetzen(inFehlerMeldung, indblSchwellWert);
            this.LetzterSchreibZugriff = DateTime.UtcNow;
        }

        public void SchwellWert4Setzen(eEASYBusFehlerMeldungen inFehlerMeldung, Double indblSchwellWert)
        {
            this.SchwellWert4.WertSetzen(inFehlerMeldung, indblSchwellWert);
            this.LetzterSchreibZugriff = DateTime.UtcNow;
        }
        //-------------------------------------------------------------------------------------------
        public void StoppZeitSetzen(eEASYBusFehlerMeldungen inFehlerMeldung, Int16 ini16StoppZeit)
        {
            // The stop time is set only here from an Int16, so it stays within 0..32767 s for any
            // non-negative input.
            this.StoppZeit.WertSetzen(inFehlerMeldung, ini16StoppZeit);
            this.LetzterSchreibZugriff = DateTime.UtcNow;
        }
        //-------------------------------------------------------------------------------------------
        public void StartBedingungSetzen(eEASYBusFehlerMeldungen inFehlerMeldung, Int32 ini32StartBedingung)
        {
            this.StartBedingung.WertSetzen(inFehlerMeldung, ini32StartBedingung);
            this.LetzterSchreibZugriff = DateTime.UtcNow;
        }

        public void StoppBedingungSetzen(eEASYBusFehlerMeldungen inFehlerMeldung, Int32 ini32StoppBedingung)
        {
            this.StoppBedingung.WertSetzen(inFehlerMeldung, ini32StoppBedingung);
            this.LetzterSchreibZugriff = DateTime.UtcNow;
        }

        //---------------------------------------------------------------------------------
        //JavaScript Object Notation: die Standard-Eigenschaften und dahinter die des GDUSB1000
        public new string JSON
        {
            get
            {
                // The inherited text comes first, and every entry below is appended after it
                // unchanged. The order of these lines is therefore the order of the keys in the
                // output.
                string strJSON = base.JSON;

                // Each entry ends with a comma and CRLF, the last one included. This property adds
                // no closing brace of its own.
                strJSON += JSONEintrag("ZyklusZeit", this.ZyklusZeit);
                strJSON += JSONEintrag("TiefPassFilter", this.TiefPassFilterWert);
                strJSON += JSONEintrag("HöhenKorrekturAktiv", this.MeterÜberNormalHöhenNullKorrekturAktiv);
                strJSON += JSONEintrag("MeterÜberNormalHöhenNull", this.MeterÜberNormalHöhenNull);
                strJSON += JSONEintrag("SchwellWert1", this.SchwellWert1);
                strJSON += JSONEintrag("SchwellWert2", this.SchwellWert2);
                strJSON += JSONEintrag("SchwellWert3", this.SchwellWert3);
                strJSON += JSONEintrag("SchwellWert4", this.SchwellWert4);
                strJSON += JSONEintrag("StoppZeit", this.StoppZeit);
                strJSON += JSONEintrag("StartBedingung", this.StartBedingung);
                strJSON += JSONEintrag("StoppBedingung", this.StoppBedingung);

                return strJSON;
            }
        }

        /// <summary>
        /// Value and status are read in one call, so both come from the same stored pair. The
        /// integer is formatted with the invariant culture, like the float variant.
        /// </summary>
        private static string JSONEintrag(string instrName, clEASYBusIntegerWert inWert)
        {
            eEASYBusFehlerMeldungen eStatusLieferung;
            Int32 i32Wert;
            inWert.WertLesen(out eStatusLieferung, out i32Wert);
            return JSONEintrag(instrName, eStatusLieferung, i32Wert.ToString(CultureInfo.InvariantCulture));
        }

        private static string JSONEintrag(string instrName, clEASYBusFloatWert inWert)
        {
            eEASYBusFehlerMeldungen eStatusLieferung;
            Double dblWert;
            inWert.WertLesen(out eStatusLieferung, out dblWert);
            // InvariantCulture makes the decimal separator a dot on every system. For example,
            // 0.25 becomes "0.25" even under a German culture, where plain ToString() would give
            // "0,25" and break the number literal.
            return JSONEintrag(instrName, eStatusLieferung, dblWert.ToString(CultureInfo.InvariantCulture));
        }

        private static string JSONEintrag(string instrName, eEASYBusFehlerMeldungen inStatus, string instrWert)
        {
            // Only OK counts as a usable value. For example, TiefPassFilter read OK as 1.5 gives
            // "TiefPassFilter": { "Value": 1.5, "ErrorCode": 0 }, while any other status drops the
            // number and writes Value null with the integer of the status as ErrorCode.
            if (inStatus == eEASYBusFehlerMeldungen.OK)
                return String.Format("\"{0}\": {{ \"Value\": {1}, \"ErrorCode\": 0 }},\r\n", instrName, instrWert);
            else
                return String.Format("\"{0}\": {{ \"Value\": null, \"ErrorCode\": {1} }},\r\n", instrName, (Int32)inStatus);
        }
    }
}
