/*
 * Supplies localised texts for measurement types, and combo-box entries whose MessArt and
 * MessArtText properties match the two path strings used for binding.
 */
using System;
using ManagedEASYBus.Properties;

namespace ManagedEASYBus.EASYBusMessArten
{
    public static class SprachAusgabe
    {
        public static string DisplayMemberPath = "MessArtText";
        public static string SelectedValuePath = "MessArt";

        public class clComboBoxEintrag
        {
            private eEASYBusMessArten privMessArt;
            public clComboBoxEintrag(eEASYBusMessArten inEASYBusMessArt)
            {
                privMessArt = inEASYBusMessArt;
            }

            public eEASYBusMessArten MessArt
            {
                get { return privMessArt; }
            }
            public String MessArtText
            {
                get { return SprachAusgabe.Texte(privMessArt); }
            }
        }

        /// <summary>
        /// Text zur Messart; unbekannte Werte liefern den Text für Unbekannt.
        /// </summary>
        public static string Texte(eEASYBusMessArten inEASYBusMessArt)
        {
            // The key is "MessArt" plus the enum name, e.g. "MessArtTemperatur"; GetString returns
            // null for a missing key, so an absent text falls back to MessArtUnbekannt.
            return Resources.ResourceManager.GetString("MessArt" + inEASYBusMessArt.ToString(), Resources.Culture) ?? Resources.MessArtUnbekannt;
        }
    }
}
