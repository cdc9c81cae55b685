/*
 * Supplies localized start-condition texts in two forms. The short name per condition is used by
 * clComboBoxEintrag entries in selection lists. The full header sentence is built from the
 * condition, the signal, thresholds 1 and 2 and the unit. The long form picks a resource format
 * string and fills it with the signal text from Signale.SprachAusgabe and the unit text from the
 * EASYBus unit lookup. Conditions without thresholds fall back to the short name.
 */
using System;
using GDUSB1000.Properties;
using GDUSB1000.Signale;
using ManagedEASYBus.EASYBusEinheiten;

namespace GDUSB1000.StartBedingungen
{
    public static class SprachAusgabe
    {
        /// <summary>
        /// These two strings must match the property names BedingungsText and Bedingung below,
        /// because a combo box resolves them by name at run time; renaming a property without them
        /// breaks display and selection.
        /// </summary>
        public static string DisplayMemberPath = "BedingungsText";
        public static string SelectedValuePath = "Bedingung";

        public class clComboBoxEintrag
        {
            private eStartBedingungen privBedingung;
            public clComboBoxEintrag(eStartBedingungen inBedingung)
            {
                privBedingung = inBedingung;
            }

            public eStartBedingungen Bedingung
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
        /// Name der Startbedingung für die Auswahl
        /// </summary>
        public static string Texte(eStartBedingungen inBedingung)
        {
            switch (inBedingung)
            {
                case eStartBedingungen.GößerAls:
                    return Resources.GrößerAls;
                case eStartBedingungen.KleinerAls:
                    return Resources.KleinerAls;
                case eStartBedingungen.Zwischen:
                    return Resources.Zwischen;
                case eStartBedingungen.Außerhalb:
                    return Resources.Außerhalb;
                case eStartBedingungen.kein:
                    return Resources.KeineBedingung;
                case eStartBedingungen.NichtStarten:
                // NichtStarten and any out-of-range value, e.g. (eStartBedingungen)99, share the
                // NichtStarten text.
                default:
                    return Resources.NichtStarten;
            }
        }

        /// <summary>
        /// Startbedingung mit Signal, Schwellwerten 1 und 2 und Einheit als Text (Expander-Überschrift)
        /// </summary>
        public static string Texte(eStartBedingungen inBedingung, eGDUSBSignale inSignal, Double indblSchwellWert1, Double indblSchwellWert2, eEASYBusEinheiten inEinheit)
        {
            string strFormat;
            switch (inBedingung)
            {
                case eStartBedingungen.GößerAls:
                    strFormat = Resources.GrößerAlsText;
                    break;
                case eStartBedingungen.KleinerAls:
                    strFormat = Resources.KleinerAlsText;
                    break;
                case eStartBedingungen.Zwischen:
                    strFormat = Resources.ZwischenText;
                    break;
                case eStartBedingungen.Außerhalb:
                    strFormat = Resources.AußerhalbText;
                    break;
                // NichtStarten, kein and unknown values return only the short name, so the signal,
                // threshold and unit arguments are ignored for them.
                default:
                    return Texte(inBedingung);
            }
            // The arguments map to {0} signal text, {1} threshold 1, {2} threshold 2 and {3} unit
            // text. The doubles are formatted with the current culture, and the chosen resource
            // decides which placeholders appear.
            return String.Format(strFormat, Signale.SprachAusgabe.Texte(inSignal), indblSchwellWert1, indblSchwellWert2,
                                 ManagedEASYBus.EASYBusEinheiten.SprachAusgabe.Texte(inEinheit));
        }
    }
}
