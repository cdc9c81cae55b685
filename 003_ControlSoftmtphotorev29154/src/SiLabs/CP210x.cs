using System;
using Microsoft.Win32;

namespace SiLabs
{

    /// <summary>
    /// Finds CP210x USB converters through the registry entries of the silabser service and maps a
    /// device path to its COM port and serial number.
    /// </summary>
    public static class CP210x
    {

        public enum e_FehlerMeldungen : int
        {
            OK = 0,
            RegistryPfadNichtLesber = 1,
            RegistryPfadNichtVorhanden = 2,
            KeineUSBWandlerVorhanden = 10,
            UngültigeSerienNummer = 11,
            KonntePortNummerNichtErmitteln = 12,
            UnbekannterFehler = 1000
        }

        /// <summary>
        /// The numeric values index priv_str_Arr_DORTAREN_USB_Geräte. A new device type must be
        /// added at the same position in both.
        /// </summary>
        public enum e_DORTAREN_USB_Geräte : int
        {
            GTMU_IF = 0,
            EBW_3,
            GDUSB_1000,
            GTML,
            USB_3100,
            USB_100,
            USB_100SL
        }

        /// <summary>
        /// The order must match e_DORTAREN_USB_Geräte. A value outside that range makes the lookup
        /// in VorhandeneWandlerAuflisten throw IndexOutOfRangeException.
        /// </summary>
        private static string[] priv_str_Arr_DORTAREN_USB_Geräte =
        
        {
            "G9ut2w", // GTMU_IF
            "G9ue03" , // EBW_3
            "G9ud1x" , // GDUSB_1000
            "G9uFDA" , // GTML
            "G9uw3x" , // USB_3100
            "G9uw1s" , // USB_100
            "G9uw1f" // USB_100SL
        };

        /// <summary>
        /// Liefert die ComPortNummer welche dem in_str_GerätePfad entspricht
        /// </summary>
        /// <param name="in_str_GerätePfad">Der BasisPfad des USB Geräts</param>
        /// <returns>Die entsprechende ComPortNummer oder -1 bei Misserfolg</returns>
        public static int ComPortNummer(String in_str_GerätePfad)
        {
            // This is also the result when the key or the PortName value is missing. A PortName
            // whose rest is not numeric makes int.Parse throw instead.
            int out_int_ComPortNummer = -1;

            // The device path is inserted unchanged below Enum, so it must be the relative path as
            // listed in the silabser Enum values.
            RegistryKey keyDeviceParameter = Registry.LocalMachine.OpenSubKey(String.Format("SYSTEM\\CurrentControlSet\\Enum\\{0}\\Device Parameters", in_str_GerätePfad), false);
            if (keyDeviceParameter == null)
            {
                return (out_int_ComPortNummer);
            }
            object objPortName = keyDeviceParameter.GetValue("PortName", null, RegistryValueOptions.DoNotExpandEnvironmentNames);
            keyDeviceParameter.Close();

            // Without a PortName value the port is not visible, and the result stays -1.
            if (objPortName != null)
            {
                // CP210x sichtbar
                out_int_ComPortNummer = int.Parse(objPortName.ToString().Remove(0,3));
            }

            return (out_int_ComPortNummer);
        }

        /// <summary>
        /// Liefert die Seriennummer des Geräts welche sich am Ende des BasisPfades befindet.
        /// </summary>
        /// <param name="in_str_GerätePfad">Der BasisPfad des USB Geräts</param>
        /// <returns>Die entsprechende Seriennummer oder ein Leerstring bei Misserfolg</returns>
        public static string GeräteSerienNummer(String in_str_GerätePfad)
        {
            String out_str_SerienNummer = in_str_GerätePfad;

            Int32 intPos = out_str_SerienNummer.IndexOf("\\");
            // Cuts up to and including each backslash, so only the last segment remains. For
            // example, "USB\A\B123" becomes "B123". A path without a backslash comes back
            // unchanged, and one starting with a backslash stops the loop at position 0.
            while (intPos > 0)
            {
                out_str_SerienNummer = out_str_SerienNummer.Remove(0, intPos + 1);
                intPos = out_str_SerienNummer.IndexOf("\\");
            }

            return (out_str_SerienNummer);
        }

        /// <summary>
        /// Erzeugt ein Liste mit allen vorhandenen Dortaren USB Geräten und deren COM-Port Adresse
        /// </summary>
        /// <param name="in_GeräteArt">Auflistung der Dortarengeräten</param>
        /// <param name="out_str_ComPortPfad">Liste mit allen Basispfaden</param>
        /// <returns>den Erfolg: OK, Fehler sonstwie</returns>
        public static e_FehlerMeldungen VorhandeneWandlerAuflisten(e_DORTAREN_USB_Geräte in_GeräteArt, out string[] out_str_ComPortPfad)
        {
            // The status moves forward step by step. It starts as UnbekannterFehler, becomes
            // KeineUSBWandlerVorhanden once Count is read, and becomes OK at the first visible
            // match.
            e_FehlerMeldungen out_enum_Fehler = e_FehlerMeldungen.UnbekannterFehler; // bisher noch nichts geklappt
            // The caller always receives an array, which stays empty for every result other than
            // OK.
            out_str_ComPortPfad = new string[0];

            int intAnzahl = 0;
            int intAnzahlVorhandenerGeräte = -1;
            string strRegistryPfad = @"SYSTEM\CurrentControlSet\Services\silabser\Enum";
            RegistryKey objKey = Registry.LocalMachine.OpenSubKey(strRegistryPfad, false);

            if (objKey != null)
            {
                object objWert = objKey.GetValue("Count", null, RegistryValueOptions.DoNotExpandEnvironmentNames);
                if (objWert != null)
                {
                    // alle möglichen USB Geräte durchlaufen
                    intAnzahlVorhandenerGeräte = 0;
                    // The unboxing requires Count to be stored as a DWORD. Any other value type
                    // throws InvalidCastException.
                    intAnzahl = (int)objWert;
                    out_enum_Fehler = e_FehlerMeldungen.KeineUSBWandlerVorhanden; // solange kein Device gefunden ist noch nichts passiert
                    for (int i = 0; i < intAnzahl; i++)
                    {
                        // The entries are numbered value names, from "0" up to Count minus one. A
                        // missing number is skipped.
                        objWert = objKey.GetValue(i.ToString(), null, RegistryValueOptions.DoNotExpandEnvironmentNames);
                        if (objWert != null)
                        {
                            // Key könnte noch Wandler sein
                            String strGerätePfad = objWert.ToString();
                            // This is a substring match on the whole device path, not a comparison
                            // of a single segment.
                            if (strGerätePfad.Contains(priv_str_Arr_DORTAREN_USB_Geräte[(int)in_GeräteArt]))
                            {
                                // Überprüfung ob CP210x sichtbar ist, d.h. evtl nicht vorhanden oder von " unvisible" überschrieben ist
                                RegistryKey keyDeviceParameter = Registry.LocalMachine.OpenSubKey(String.Format("SYSTEM\\CurrentControlSet\\Enum\\{0}\\Device Parameters", strGerätePfad), false);
                                object objPortName = keyDeviceParameter != null ? keyDeviceParameter.GetValue("PortName", null, RegistryValueOptions.DoNotExpandEnvironmentNames) : null;
                                if (keyDeviceParameter != null)
                                {
                                    keyDeviceParameter.Close();
                                }

                                if (objPortName != null)
                                {
                                    // CP210x sichtbar
                                    Array.Resize(ref out_str_ComPortPfad, intAnzahlVorhandenerGeräte + 1);
                                    // intAnzahlVorhandenerGeräte is both the number of hits and
                                    // the next free index. For example, a third hit grows the
                                    // array to 3 and writes index 2.
                                    out_str_ComPortPfad[intAnzahlVorhandenerGeräte] = strGerätePfad;
                                    intAnzahlVorhandenerGeräte++;
                                    out_enum_Fehler = e_FehlerMeldungen.OK;
                                }

                            }
                        }
                    }
                }
                else
                {
                    // keine USB Wandler vorhanden, sofern CP210x installiert ist
                    out_enum_Fehler = e_FehlerMeldungen.KeineUSBWandlerVorhanden;
                }
                objKey.Close();

            }
            else
            {
                // Without the service key there are no converters to list, and the out array stays
                // empty.
                out_enum_Fehler = e_FehlerMeldungen.RegistryPfadNichtVorhanden;
            }

            return out_enum_Fehler;
        }

    }
}
