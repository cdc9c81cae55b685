/*
 * Supplies localized stop-condition texts in two forms. The short name per condition is used by
 * clComboBoxEintrag entries in selection lists. The full header sentence is built from the
 * condition, the signal, thresholds 3 and 4 and the unit. The long form reuses the four format
 * resources of the start conditions, filled with the signal text and the EASYBus unit text. Every
 * other condition falls back to the short name.
 */
using System;
using GDUSB1000.Properties;
using GDUSB1000.Signale;
using ManagedEASYBus.EASYBusEinheiten;

namespace GDUSB1000.StoppBedingungen
{
    public static class SprachAusgabe
    {
        /// <summary>
        /// These names must match the properties BedingungsText and Bedingung below, which a combo
        /// box resolves by name; changing one side alone breaks the binding.
        /// </summary>
        public static string DisplayMemberPath = "BedingungsText";
        public static string SelectedValuePath = "Bedingung";

        public class clComboBoxEintrag
        {
            private eStoppBedingung privBedingung;
            public clComboBoxEintrag(eStoppBedingung inBedingung)
            {
                privBedingung = inBedingung;
            }

            public eStoppBedingung Bedingung
            {
                get
                {
                    return privBedingung;
                }
            }
            public String BedingungsText
            {
                get
                {
                    return SprachAusgabe.Texte(privBedingung);
                }
            }
        }

        /// <summary>
        /// Name der Stoppbedingung für die Auswahl
        /// </summary>
        public static string Texte(eStoppBedingung inBedingung)
        {
            switch (inBedingung)
            {
                case eStoppBedingung.NichtStoppen_manuellerStopp:
                    return Resources.NichtStoppenManuellerStopp;
                // LaengeNach5Sekunden is shown with the generic stop-time resource text, not a
                // text naming a fixed duration.
                case eStoppBedingung.LaengeNach5Sekunden:
                    return Resources.LaengeNachStoppZeit;
                case eStoppBedingung.kein:
                    return Resources.KeineBedingung;
                case eStoppBedingung.GößerAls:
                    return Resources.GrößerAls;
                case eStoppBedingung.KleinerAls:
                    return Resources.KleinerAls;
                case eStoppBedingung.Zwischen:
                    return Resources.Zwischen;
                case eStoppBedingung.Außerhalb:
                    return Resources.Außerhalb;
                case eStoppBedingung.NichtStoppen:
                // NichtStoppen and any out-of-range value share the NichtStoppen text.
                default:
                    return Resources.NichtStoppen;
            }
        }

        /// <summary>
        /// Stoppbedingung mit Signal, Schwellwerten 3 und 4 und Einheit als Text (Expander-Überschrift)
        /// </summary>
        public static string Texte(eStoppBedingung inBedingung, eGDUSBSignale inSignal, Double indblSchwellWert3, Double indblSchwellWert4, eEASYBusEinheiten inEinheit)
        {
            string strFormat;
            switch (inBedingung)
            {
                case eStoppBedingung.GößerAls:
                    strFormat = Resources.GrößerAlsText;
                    break;
                case eStoppBedingung.KleinerAls:
                    strFormat = Resources.KleinerAlsText;
                    break;
                case eStoppBedingung.Zwischen:
                    strFormat = Resources.ZwischenText;
                    break;
                case eStoppBedingung.Außerhalb:
                    strFormat = Resources.AußerhalbText;
                    break;
                // The short name is used for NichtStoppen, NichtStoppen_manuellerStopp,
                // LaengeNach5Sekunden, kein and unknown values. This method takes no stop time, so
                // no header built here ever shows one.
                default:
                    return Texte(inBedingung);
            }
            // Thresholds 3 and 4 fill placeholders {1} and {2}, the same slots the start form uses
            // for thresholds 1 and 2. For example, Zwischen with 2.5 and 7 passes "2.5" and "7"
            // under an English culture.
            return String.Format(strFormat, Signale.SprachAusgabe.Texte(inSignal), indblSchwellWert3, indblSchwellWert4,
                                 ManagedEASYBus.EASYBusEinheiten.SprachAusgabe.Texte(inEinheit));
        }
    }
}
