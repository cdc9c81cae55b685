/*
 * Maps each value of the unit enum to a resource display string and to the measurement kind it
 * belongs to. It also supplies a small wrapper type and two property-name strings for binding a
 * list of units to a combo box. Both lookup methods share one pattern. A value that is not a
 * defined member of eEASYBusEinheiten skips the switch and yields the "Unbekannt" result. A
 * defined member with no case reaches the default branch and throws. Adding a member to the enum
 * therefore needs a matching case in both switches, and a matching resource string for the text.
 */
using System;
using ManagedEASYBus.Properties;
using ManagedEASYBus.EASYBusMessArten;

namespace ManagedEASYBus.EASYBusEinheiten
{
    public static class SprachAusgabe
    {
        /// <summary>
        /// Holds the name of the property on clComboBoxEintrag that shows the text. It is a plain
        /// string, so renaming EinheitenText without changing it breaks any binding that uses this
        /// value.
        /// </summary>
        public static string DisplayMemberPath = "EinheitenText";
        /// <summary>
        /// Holds the name of the property on clComboBoxEintrag that carries the selected value. It
        /// has to stay equal to the name of the Einheit property, or bindings that use it stop
        /// working.
        /// </summary>
        public static string SelectedValuePath = "Einheit";

        /// <summary>
        /// Wraps one unit so a list control can show its text and hand back the enum value. The
        /// unit is fixed at construction, and the wrapper has no setters.
        /// </summary>
        public class clComboBoxEintrag
        {
            /// <summary>
            /// Assigned only in the constructor, so Einheit and EinheitenText always describe the
            /// same unit.
            /// </summary>
            private eEASYBusEinheiten privEinheit;
            public clComboBoxEintrag(eEASYBusEinheiten inEASYBusEinheit)
            {
                privEinheit = inEASYBusEinheit;
            }

            public eEASYBusEinheiten Einheit
            {
                get
                {
                    return privEinheit;
                }
            }
            /// <summary>
            /// Not cached. Each read calls Texte again, so it returns whatever the resource string
            /// yields at that moment. It throws if the unit is defined in the enum but has no case
            /// in Texte.
            /// </summary>
            public String EinheitenText
            {
                get
                {
                    return SprachAusgabe.Texte(privEinheit);
                }
            }
        }

        /// <summary>
        /// Returns the resource text for a unit. An undefined value returns the "Unbekannt" text,
        /// and a defined member with no case throws. For example, an integer cast to
        /// eEASYBusEinheiten that matches no member skips the switch and returns
        /// Resources.Unbekannt.
        /// </summary>
        public static string Texte(eEASYBusEinheiten inEASYBusEinheit)
        {
            // Serves as the result for values outside the enum, because for them the switch below
            // is never entered.
            string strAusgabe = Resources.Unbekannt;
            // This guard keeps casted integers that match no member away from the default branch.
            // Without it, such values would throw instead of falling back to the "Unbekannt" text.
            if (Enum.IsDefined(typeof(eEASYBusEinheiten), inEASYBusEinheit))
            {
                // Each case reads the resource property with the same name as the enum member. A
                // new member needs both a case here and a resource entry of that name.
                switch (inEASYBusEinheit)
                {
                    case eEASYBusEinheiten.Ampere:
                        strAusgabe = Resources.Ampere;
                        break;
                    case eEASYBusEinheiten.Bar:
                        strAusgabe = Resources.Bar;
                        break;
                    case eEASYBusEinheiten.Celsius:
                        strAusgabe = Resources.Celsius;
                        break;
                    case eEASYBusEinheiten.CentiMeter:
                        strAusgabe = Resources.CentiMeter;
                        break;
                    case eEASYBusEinheiten.dB:
                        strAusgabe = Resources.dB;
                        break;
                    case eEASYBusEinheiten.dBA:
                        strAusgabe = Resources.dBA;
                        break;
                    case eEASYBusEinheiten.dBm:
                        strAusgabe = Resources.dBm;
                        break;
                    case eEASYBusEinheiten.Fahrenheit:
                        strAusgabe = Resources.Fahrenheit;
                        break;
                    case eEASYBusEinheiten.Fuss:
                        strAusgabe = Resources.Fuss;
                        break;
                    case eEASYBusEinheiten.Grad:
                        strAusgabe = Resources.Grad;
                        break;
                    case eEASYBusEinheiten.Gramm:
                        strAusgabe = Resources.Gramm;
                        break;
                    case eEASYBusEinheiten.GrammProKiloGramm:
                        strAusgabe = Resources.GrammProKiloGramm;
                        break;
                    case eEASYBusEinheiten.GrammProKubikmeter:
                        strAusgabe = Resources.GrammProKubikmeter;
                        break;
                    case eEASYBusEinheiten.GrammProLiter:
                        strAusgabe = Resources.GrammProLiter;
                        break;
                    case eEASYBusEinheiten.HektoPascal:
                        strAusgabe = Resources.HektoPascal;
                        break;
                    case eEASYBusEinheiten.Hertz:
                        strAusgabe = Resources.Hertz;
                        break;
                    case eEASYBusEinheiten.Impulse:
                        strAusgabe = Resources.Impulse;
                        break;
                    case eEASYBusEinheiten.Inch:
                        strAusgabe = Resources.Inch;
                        break;
                    // The two inHG members get separate resource strings, just as they are
                    // separate enum members.
                    case eEASYBusEinheiten.inHG0:
                        strAusgabe = Resources.inHG0;
                        break;
                    case eEASYBusEinheiten.inHG60:
                        strAusgabe = Resources.inHG60;
                        break;
                    case eEASYBusEinheiten.Jahr:
                        strAusgabe = Resources.Jahr;
                        break;
                    case eEASYBusEinheiten.Kelvin:
                        strAusgabe = Resources.Kelvin;
                        break;
                    case eEASYBusEinheiten.kg_pro_cm2:
                        strAusgabe = Resources.kg_pro_cm2;
                        break;
                    case eEASYBusEinheiten.KiloGramm:
                        strAusgabe = Resources.KiloGramm;
                        break;
                    case eEASYBusEinheiten.KiloJouleProKiloGramm:
                        strAusgabe = Resources.KiloJouleProKiloGramm;
                        break;
                    case eEASYBusEinheiten.KiloKalorieProKiloGramm:
                        strAusgabe = Resources.KiloKalorieProKiloGramm;
                        break;
                    case eEASYBusEinheiten.KiloMeter:
                        strAusgabe = Resources.KiloMeter;
                        break;
                    case eEASYBusEinheiten.KilometerProStunde:
                        strAusgabe = Resources.KilometerProStunde;
                        break;
                    case eEASYBusEinheiten.KiloOhm:
                        strAusgabe = Resources.KiloOhm;
                        break;
                    case eEASYBusEinheiten.KiloOhmCentiMeter:
                        strAusgabe = Resources.KiloOhmCentiMeter;
                        break;
                    case eEASYBusEinheiten.KiloPascal:
                        strAusgabe = Resources.KiloPascal;
                        break;
                    case eEASYBusEinheiten.KiloWatt:
                        strAusgabe = Resources.KiloWatt;
                        break;
                    case eEASYBusEinheiten.KiloWattStunden:
                        strAusgabe = Resources.KiloWattStunden;
                        break;
                    case eEASYBusEinheiten.KubikMeterProMinute:
                        strAusgabe = Resources.KubikMeterProMinute;
                        break;
                    case eEASYBusEinheiten.KubikMeterProSekunde:
                        strAusgabe = Resources.KubikMeterProSekunde;
                        break;
                    case eEASYBusEinheiten.KubikMeterProStunde:
                        strAusgabe = Resources.KubikMeterProStunde;
                        break;
                    case eEASYBusEinheiten.LiterProMinute:
                        strAusgabe = Resources.LiterProMinute;
                        break;
                    case eEASYBusEinheiten.LiterProSekunde:
                        strAusgabe = Resources.LiterProSekunde;
                        break;
                    case eEASYBusEinheiten.LiterProStunde:
                        strAusgabe = Resources.LiterProStunde;
                        break;
                    case eEASYBusEinheiten.mbar:
                        strAusgabe = Resources.mbar;
                        break;
                    case eEASYBusEinheiten.MegaOhm:
                        strAusgabe = Resources.MegaOhm;
                        break;
                    case eEASYBusEinheiten.MegaOhmCentiMeter:
                        strAusgabe = Resources.MegaOhmCentiMeter;
                        break;
                    case eEASYBusEinheiten.MegaPascal:
                        strAusgabe = Resources.MegaPascal;
                        break;
                    case eEASYBusEinheiten.Meter:
                        strAusgabe = Resources.Meter;
                        break;
                    case eEASYBusEinheiten.MeterProSekunde:
                        strAusgabe = Resources.MeterProSekunde;
                        break;
                    case eEASYBusEinheiten.MicroAmpere:
                        strAusgabe = Resources.MicroAmpere;
                        break;
                    case eEASYBusEinheiten.MicroGrammProKubikmeter:
                        strAusgabe = Resources.MicroGrammProKubikmeter;
                        break;
                    case eEASYBusEinheiten.MicroSekunde:
                        strAusgabe = Resources.MicroSekunde;
                        break;
                    case eEASYBusEinheiten.MicroSiemensProCentimeter:
                        strAusgabe = Resources.MicroSiemensProCentimeter;
                        break;
                    case eEASYBusEinheiten.MicroVolt:
                        strAusgabe = Resources.MicroVolt;
                        break;
                    case eEASYBusEinheiten.MilliAmpere:
                        strAusgabe = Resources.MilliAmpere;
                        break;
                    case eEASYBusEinheiten.MilliGrammProKubikmeter:
                        strAusgabe = Resources.MilliGrammProKubikmeter;
                        break;
                    case eEASYBusEinheiten.MilliGrammProLiter:
                        strAusgabe = Resources.MilliGrammProLiter;
                        break;
                    case eEASYBusEinheiten.MilliMeter:
                        strAusgabe = Resources.MilliMeter;
                        break;
                    case eEASYBusEinheiten.MilliOhm:
                        strAusgabe = Resources.MilliOhm;
                        break;
                    case eEASYBusEinheiten.MilliSekunde:
                        strAusgabe = Resources.MilliSekunde;
                        break;
                    case eEASYBusEinheiten.MilliSiemensProCentimeter:
                        strAusgabe = Resources.MilliSiemensProCentimeter;
                        break;
                    case eEASYBusEinheiten.MilliVolt:
                        strAusgabe = Resources.MilliVolt;
                        break;
                    case eEASYBusEinheiten.Minute:
                        strAusgabe = Resources.Minute;
                        break;
                    case eEASYBusEinheiten.mmH2O:
                        strAusgabe = Resources.mmH2O;
                        break;
                    case eEASYBusEinheiten.mmHg:
                        strAusgabe = Resources.mmHg;
                        break;
                    case eEASYBusEinheiten.Monat:
                        strAusgabe = Resources.Monat;
                        break;
                    case eEASYBusEinheiten.Newton:
                        strAusgabe = Resources.Newton;
                        break;
                    case eEASYBusEinheiten.NewtonMeter:
                        strAusgabe = Resources.NewtonMeter;
                        break;
                    case eEASYBusEinheiten.Ohm:
                        strAusgabe = Resources.Ohm;
                        break;
                    case eEASYBusEinheiten.PartsPerBillion:
                        strAusgabe = Resources.PartsPerBillion;
                        break;
                    case eEASYBusEinheiten.PartsPerMillion:
                        strAusgabe = Resources.PartsPerMillion;
                        break;
                    case eEASYBusEinheiten.Pascal:
                        strAusgabe = Resources.Pascal;
                        break;
                    case eEASYBusEinheiten.pH:
                        strAusgabe = Resources.pH;
                        break;
                    case eEASYBusEinheiten.Prozent:
                        strAusgabe = Resources.Prozent;
                        break;
                    case eEASYBusEinheiten.PSI:
                        strAusgabe = Resources.PSI;
                        break;
                    case eEASYBusEinheiten.RelativeLuftfeuchtigkeitInProzent:
                        strAusgabe = Resources.RelativeLuftfeuchtigkeitInProzent;
                        break;
                    case eEASYBusEinheiten.rH:
                        strAusgabe = Resources.rH;
                        break;
                    // These member and resource names are used exactly as spelled. The case label
                    // and the resource property must both match the enum spelling.
                    case eEASYBusEinheiten.SauersteoffMilligramProLiter:
                        strAusgabe = Resources.SauersteoffMilligramProLiter;
                        break;
                    case eEASYBusEinheiten.SausertoffProzent:
                        strAusgabe = Resources.SausertoffProzent;
                        break;
                    case eEASYBusEinheiten.SausertoffSättigungInProzent:
                        strAusgabe = Resources.SausertoffSättigungInProzent;
                        break;
                    case eEASYBusEinheiten.Sekunde:
                        strAusgabe = Resources.Sekunde;
                        break;
                    case eEASYBusEinheiten.SiemensProCentimeter:
                        strAusgabe = Resources.SiemensProCentimeter;
                        break;
                    case eEASYBusEinheiten.Stunde:
                        strAusgabe = Resources.Stunde;
                        break;
                    case eEASYBusEinheiten.Tag:
                        strAusgabe = Resources.Tag;
                        break;
                    case eEASYBusEinheiten.Tonne:
                        strAusgabe = Resources.Tonne;
                        break;
                    case eEASYBusEinheiten.UmdrehungenProMinute:
                        strAusgabe = Resources.UmdrehungenProMinute;
                        break;
                    // Listed explicitly so that the defined member Unbekannt doesn't fall into the
                    // default branch and throw.
                    case eEASYBusEinheiten.Unbekannt:
                        strAusgabe = Resources.Unbekannt;
                        break;
                    case eEASYBusEinheiten.Volt:
                        strAusgabe = Resources.Volt;
                        break;
                    case eEASYBusEinheiten.Watt:
                        strAusgabe = Resources.Watt;
                        break;
                    case eEASYBusEinheiten.WattStunden:
                        strAusgabe = Resources.WattStunden;
                        break;
                    case eEASYBusEinheiten.WattStundenProQuadratmeter:
                        strAusgabe = Resources.WattStundenProQuadratmeter;
                        break;
                    // The light and sound units sit at the end of the switch rather than in
                    // alphabetical order. Order has no effect, since each case returns its own
                    // text.
                    case eEASYBusEinheiten.Candela:
                        strAusgabe = Resources.Candela;
                        break;
                    case eEASYBusEinheiten.Lux:
                        strAusgabe = Resources.Lux;
                        break;
                    case eEASYBusEinheiten.Lumen:
                        strAusgabe = Resources.Lumen;
                        break;
                    case eEASYBusEinheiten.Sone:
                        strAusgabe = Resources.Sone;
                        break;
                    case eEASYBusEinheiten.Phon:
                        strAusgabe = Resources.Phon;
                        break;
                    case eEASYBusEinheiten.µPa:
                        strAusgabe = Resources.µPa;
                        break;
                    case eEASYBusEinheiten.dbSPL:
                        strAusgabe = Resources.dbSPL;
                        break;
                    default:
                        // Reached only by a value that passed Enum.IsDefined but has no case
                        // above, meaning an enum member missing from this switch. The message
                        // gives both the member name and its integer value, which identifies the
                        // missing case.
                        throw new Exception("EASYBusEinheiten enum nicht in Textsuche vorhanden!" + "\r\n" + inEASYBusEinheit.ToString() + " " + ((int)inEASYBusEinheit));
                }
            }
            // Either the fallback text from the start of the method or the text chosen by the
            // switch.
            return strAusgabe;
        }
        /// <summary>
        /// Assigns a unit to a measurement kind from eEASYBusMessArten. Values outside the enum
        /// give eEASYBusMessArten.Unbekannt, and a defined member without a case throws. Several
        /// defined units also map to Unbekannt on purpose, through explicit cases.
        /// </summary>
        public static eEASYBusMessArten ZugehörigeMessart(eEASYBusEinheiten inEASYBusEinheit)
        {
            // Fallback kind for values outside the enum, since those never enter the switch.
            eEASYBusMessArten tmpMessArt = eEASYBusMessArten.Unbekannt;
            // Same guard as in Texte: an integer cast that matches no member returns Unbekannt
            // instead of throwing.
            if (Enum.IsDefined(typeof(eEASYBusEinheiten), inEASYBusEinheit))
            {
                switch (inEASYBusEinheit)
                {
                    case eEASYBusEinheiten.Celsius:
                    case eEASYBusEinheiten.Fahrenheit:
                    case eEASYBusEinheiten.Kelvin:
                        tmpMessArt = eEASYBusMessArten.Temperatur;
                        break;
                    // Every pressure unit in this group, mmH2O and kg_pro_cm2 included, maps to
                    // AbsolutDruck. The unit alone never selects any other pressure kind here.
                    case eEASYBusEinheiten.inHG0:
                    case eEASYBusEinheiten.inHG60:
                    case eEASYBusEinheiten.Bar:
                    case eEASYBusEinheiten.mbar:
                    case eEASYBusEinheiten.Pascal:
                    case eEASYBusEinheiten.HektoPascal:
                    case eEASYBusEinheiten.KiloPascal:
                    case eEASYBusEinheiten.MegaPascal:
                    case eEASYBusEinheiten.kg_pro_cm2:
                    case eEASYBusEinheiten.mmHg:
                    case eEASYBusEinheiten.PSI:
                    case eEASYBusEinheiten.mmH2O:
                        tmpMessArt = eEASYBusMessArten.AbsolutDruck;
                        break;
                    // Length units from millimetre to kilometre, including imperial inch and foot,
                    // all share the kind Abstand.
                    case eEASYBusEinheiten.MilliMeter:
                    case eEASYBusEinheiten.Meter:
                    case eEASYBusEinheiten.Inch:
                    case eEASYBusEinheiten.Fuss:
                    case eEASYBusEinheiten.CentiMeter:
                    case eEASYBusEinheiten.KiloMeter:
                        tmpMessArt = eEASYBusMessArten.Abstand;
                        break;
                    case eEASYBusEinheiten.Ampere:
                    case eEASYBusEinheiten.MilliAmpere:
                    case eEASYBusEinheiten.MicroAmpere:
                        tmpMessArt = eEASYBusMessArten.Strom;
                        break;
                    case eEASYBusEinheiten.Volt:
                    case eEASYBusEinheiten.MilliVolt:
                    case eEASYBusEinheiten.MicroVolt:
                        tmpMessArt = eEASYBusMessArten.Spannung;
                        break;
                    // Volume flow per second, minute or hour, in litres or cubic metres, all map
                    // to Strömung.
                    case eEASYBusEinheiten.LiterProSekunde:
                    case eEASYBusEinheiten.LiterProStunde:
                    case eEASYBusEinheiten.LiterProMinute:
                    case eEASYBusEinheiten.KubikMeterProSekunde:
                    case eEASYBusEinheiten.KubikMeterProMinute:
                    case eEASYBusEinheiten.KubikMeterProStunde:
                        tmpMessArt = eEASYBusMessArten.Strömung;
                        break;
                    case eEASYBusEinheiten.MilliOhm:
                    case eEASYBusEinheiten.Ohm:
                    case eEASYBusEinheiten.KiloOhm:
                    case eEASYBusEinheiten.MegaOhm:
                        tmpMessArt = eEASYBusMessArten.Widerstand;
                        break;
                    // The specific-resistance units (ohm times centimetre) go to Widerstand as
                    // well. That puts them in the same kind as plain ohm values.
                    case eEASYBusEinheiten.KiloOhmCentiMeter:
                    case eEASYBusEinheiten.MegaOhmCentiMeter:
                        tmpMessArt = eEASYBusMessArten.Widerstand;
                        break;
                    // Candela, lux and lumen all map to Lichtstärke, even though they are
                    // different photometric quantities.
                    case eEASYBusEinheiten.Candela:
                    case eEASYBusEinheiten.Lux:
                    case eEASYBusEinheiten.Lumen:
                        tmpMessArt = eEASYBusMessArten.Lichtstärke;
                        break;
                    // Hertz and Impulse are grouped with the time units under Zeit, alongside
                    // durations from microseconds to years.
                    case eEASYBusEinheiten.Hertz:
                    case eEASYBusEinheiten.Impulse:
                    case eEASYBusEinheiten.MicroSekunde:
                    case eEASYBusEinheiten.MilliSekunde:
                    case eEASYBusEinheiten.Sekunde:
                    case eEASYBusEinheiten.Minute:
                    case eEASYBusEinheiten.Stunde:
                    case eEASYBusEinheiten.Tag:
                    case eEASYBusEinheiten.Monat:
                    case eEASYBusEinheiten.Jahr:
                        tmpMessArt = eEASYBusMessArten.Zeit;
                        break;
                    // Revolutions per minute share Geschwindigkeit with the linear speeds m/s and
                    // km/h.
                    case eEASYBusEinheiten.UmdrehungenProMinute:
                    case eEASYBusEinheiten.MeterProSekunde:
                    case eEASYBusEinheiten.KilometerProStunde:
                        tmpMessArt = eEASYBusMessArten.Geschwindigkeit;
                        break;
                    // Relative humidity and rH are different members with different kinds.
                    // RelativeLuftfeuchtigkeitInProzent maps to RelativeLuftfeuchtigkeit, and rH
                    // maps to rHWert.
                    case eEASYBusEinheiten.RelativeLuftfeuchtigkeitInProzent:
                        tmpMessArt = eEASYBusMessArten.RelativeLuftfeuchtigkeit;
                        break;
                    case eEASYBusEinheiten.rH:
                        tmpMessArt = eEASYBusMessArten.rHWert;
                        break;
                    case eEASYBusEinheiten.pH:
                        tmpMessArt = eEASYBusMessArten.pHWert;
                        break;
                    // All three oxygen units map to SauerstoffSättigungGelöst, whether mg/l,
                    // saturation percent or percent.
                    case eEASYBusEinheiten.SauersteoffMilligramProLiter:
                    case eEASYBusEinheiten.SausertoffSättigungInProzent:
                    case eEASYBusEinheiten.SausertoffProzent:
                        tmpMessArt = eEASYBusMessArten.SauerstoffSättigungGelöst;
                        break;
                    // Power units and energy units (Wh, kWh, Wh/m²) are all put under Leistung.
                    case eEASYBusEinheiten.Watt:
                    case eEASYBusEinheiten.KiloWatt:
                    case eEASYBusEinheiten.WattStunden:
                    case eEASYBusEinheiten.KiloWattStunden:
                    case eEASYBusEinheiten.WattStundenProQuadratmeter:
                        tmpMessArt = eEASYBusMessArten.Leistung;
                        break;
                    // The loudness units, including the sound-pressure unit µPa, form the
                    // LautstärkePegel kind.
                    case eEASYBusEinheiten.Sone:
                    case eEASYBusEinheiten.Phon:
                    case eEASYBusEinheiten.µPa:
                    case eEASYBusEinheiten.dbSPL:
                        tmpMessArt = eEASYBusMessArten.LautstärkePegel;
                        break;
                    // Grad and the groups below it that map to Unbekannt are still listed as
                    // cases. Removing them would send these defined members to the default branch,
                    // which throws.
                    case eEASYBusEinheiten.Grad:
                        tmpMessArt = eEASYBusMessArten.Unbekannt;
                        break;
                    case eEASYBusEinheiten.dB:
                    case eEASYBusEinheiten.dBm:
                    case eEASYBusEinheiten.dBA:
                        tmpMessArt = eEASYBusMessArten.Unbekannt;
                        break;
                    // Newton and NewtonMeter share the kind Gewicht with the mass units gram,
                    // kilogram and tonne.
                    case eEASYBusEinheiten.Gramm:
                    case eEASYBusEinheiten.KiloGramm:
                    case eEASYBusEinheiten.Newton:
                    case eEASYBusEinheiten.NewtonMeter:
                    case eEASYBusEinheiten.Tonne:
                        tmpMessArt = eEASYBusMessArten.Gewicht;
                        break;
                    // The gram-per-quantity concentrations have no kind of their own and resolve
                    // to Unbekannt.
                    case eEASYBusEinheiten.GrammProKiloGramm:
                    case eEASYBusEinheiten.GrammProKubikmeter:
                    case eEASYBusEinheiten.GrammProLiter:
                        tmpMessArt = eEASYBusMessArten.Unbekannt;
                        break;
                    // Prozent is grouped with ppm and ppb under the PPM kind, so a plain
                    // percentage reports as PPM.
                    case eEASYBusEinheiten.Prozent:
                    case eEASYBusEinheiten.PartsPerMillion:
                    case eEASYBusEinheiten.PartsPerBillion:
                        tmpMessArt = eEASYBusMessArten.PPM;
                        break;
                    case eEASYBusEinheiten.KiloJouleProKiloGramm:
                    case eEASYBusEinheiten.KiloKalorieProKiloGramm:
                        tmpMessArt = eEASYBusMessArten.Unbekannt;
                        break;
                    case eEASYBusEinheiten.MilliGrammProKubikmeter:
                    case eEASYBusEinheiten.MicroGrammProKubikmeter:
                    case eEASYBusEinheiten.MilliGrammProLiter:
                        tmpMessArt = eEASYBusMessArten.Unbekannt;
                        break;
                    // Conductivity units in S/cm, mS/cm and µS/cm are kept out of the throwing
                    // default by mapping them explicitly to Unbekannt.
                    case eEASYBusEinheiten.SiemensProCentimeter:
                    case eEASYBusEinheiten.MilliSiemensProCentimeter:
                    case eEASYBusEinheiten.MicroSiemensProCentimeter:
                        tmpMessArt = eEASYBusMessArten.Unbekannt;
                        break;
                    // The defined member Unbekannt needs its own case, or it would reach the
                    // default branch.
                    case eEASYBusEinheiten.Unbekannt:
                        tmpMessArt = eEASYBusMessArten.Unbekannt;
                        break;
                    default:
                        // Thrown only for a defined enum member that has no case in this switch.
                        // The message text and format are the same as the one thrown in Texte.
                        throw new Exception("EASYBusEinheiten enum nicht in Textsuche vorhanden!" + "\r\n" + inEASYBusEinheit.ToString() + " " + ((int)inEASYBusEinheit));
                }
            }
            // Either the fallback Unbekannt for an undefined value or the kind chosen by the
            // switch.
            return tmpMessArt;
        }

    }
}
