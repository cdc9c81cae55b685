/*
 * Turns signal enum values into localized display text for combo boxes. Each clComboBoxEintrag
 * wraps one signal. DisplayMemberPath and SelectedValuePath hold the names of its SignalText and
 * Signal properties, so a bound combo box shows the text and returns the enum value.
 */
using System;
using GDUSB1000.Properties;

namespace GDUSB1000.Signale
{
    public static class SprachAusgabe
    {
        public static string DisplayMemberPath = "SignalText";
        public static string SelectedValuePath = "Signal";

        public class clComboBoxEintrag
        {
            private eGDUSBSignale privSignal;
            public clComboBoxEintrag(eGDUSBSignale inSignal)
            {
                privSignal = inSignal;
            }

            public eGDUSBSignale Signal
            {
                get
                {
                    return privSignal;
                }
            }
            public String SignalText
            {
                get
                {
                    return SprachAusgabe.Texte(privSignal);
                }
            }
        }

        public static string Texte(eGDUSBSignale inSignal)
        {
            switch (inSignal)
            {
                case eGDUSBSignale.AnzeigeWert:
                // Any value, including an integer cast outside the enum, falls through to the
                // AnzeigeWert text.
                default:
                    return Resources.AnzeigeWert;
            }
        }
    }
}
