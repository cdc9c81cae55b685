// Stand-in: steht für einen GDUSB1000-Wandler (USB-EASYBus) mit einem EASYBus-Sensormodul an Adresse 1.
// Aufruf im Ordner des Links: socat pty,raw,echo=0,link=COM<n> EXEC:"mono EASYBusGeraet.exe <n> <seriennummer>"
// Liest Anfragen von stdin, schreibt die Antworten nach stdout (Rahmenformat siehe DESIGN.md "EASYBus frames").
// Solange die Datei COM<n>.abgesteckt im Arbeitsordner liegt, ist der Sensor abgesteckt.
// Beim Start trägt es sich wie der CP210x-Treiber in die Registry ein, beim Ende wieder aus.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace EASYBusGeraet
{
    internal static class Programm
    {
        private const byte privModulAdresse = 1;
        private const byte privWerksAdresse = 0xFD;
        private const string privEnumPfad = @"SYSTEM\CurrentControlSet\Services\silabser\Enum";

        private static readonly BlockingCollection<byte> privEingang = new BlockingCollection<byte>();
        private static readonly DateTime privStartZeit = DateTime.UtcNow;
        private static Stream privAusgang;
        private static string privAbgestecktDatei;
        private static uint privSerienNummer;
        private static bool privFreigegeben;

        // Einstellungen des Sensormoduls (Vorgaben aus frames.md)
        private static double dblAnzeigeMin = -1000.0, dblAnzeigeMax = 2000.0, dblOffset = 0.0, dblSkalierung = 1.0;
        private static int i32DezimalPunkt = 1, i32Einheit = 40, i32MessArt = 2, i32Hoehe = 0, i32HoeheAktiv = 0;
        private const string privBezeichner = "GDUSB1000 Sensor";
        private static readonly Dictionary<int, int> privFunktionen = new Dictionary<int, int>
        {
            { 89, 1000 }, { 90, 0 }, { 91, 0 }, { 92, 0 }, { 93, 0 }, { 94, 0 }, { 95, 0 }, { 96, 0 }, { 97, 0 }, { 98, 0 }
        };
        private static readonly Dictionary<string, int> privWerksRegister = new Dictionary<string, int>();

        [DllImport("libc")]
        private static extern IntPtr signal(int inSignal, IntPtr inBehandlung);

        private static int Main(string[] args)
        {
            // SIGTERM, das socat beim Beenden schickt, ignorieren: das Ende von stdin beendet und trägt aus
            signal(15, (IntPtr)1);
            short i16ComNr = short.Parse(args[0]);
            privSerienNummer = uint.Parse(args[1]);
            privAbgestecktDatei = "COM" + i16ComNr + ".abgesteckt";
            string strGeraetePfad = @"USB\VID_10C4&PID_EA60\G9ud1x" + privSerienNummer;

            Eintragen(strGeraetePfad, "COM" + i16ComNr);
            try
            {
                Stream eingang = Console.OpenStandardInput();
                privAusgang = Console.OpenStandardOutput();
                new System.Threading.Thread(() =>
                {
                    byte[] puffer = new byte[256];
                    int n;
                    while ((n = eingang.Read(puffer, 0, puffer.Length)) > 0)
                    {
                        for (int i = 0; i < n; i++)
                        {
                            privEingang.Add(puffer[i]);
                        }
                    }
                    privEingang.CompleteAdding();
                }) { IsBackground = true }.Start();

                byte[] block;
                while ((block = LeseBlock()) != null)
                {
                    BearbeiteRahmen(block);
                }
            }
            finally
            {
                Austragen(strGeraetePfad);
            }
            return 0;
        }

        private static void Eintragen(string inGeraetePfad, string inPortName)
        {
            using (RegistryKey k = Registry.LocalMachine.CreateSubKey(@"SYSTEM\CurrentControlSet\Enum\" + inGeraetePfad + @"\Device Parameters"))
            {
                k.SetValue("PortName", inPortName);
                k.Flush();
            }
            using (RegistryKey k = Registry.LocalMachine.CreateSubKey(privEnumPfad))
            {
                int i32Anzahl = (int)k.GetValue("Count", 0);
                k.SetValue(i32Anzahl.ToString(), inGeraetePfad);
                k.SetValue("Count", i32Anzahl + 1, RegistryValueKind.DWord);
                k.Flush();
            }
        }

        private static void Austragen(string inGeraetePfad)
        {
            using (RegistryKey k = Registry.LocalMachine.OpenSubKey(privEnumPfad, true))
            {
                if (k != null)
                {
                    List<object> liste = new List<object>();
                    int i32Anzahl = (int)k.GetValue("Count", 0);
                    for (int i = 0; i < i32Anzahl; i++)
                    {
                        object o = k.GetValue(i.ToString());
                        if (o != null && !inGeraetePfad.Equals(o))
                        {
                            liste.Add(o);
                        }
                        k.DeleteValue(i.ToString(), false);
                    }
                    for (int i = 0; i < liste.Count; i++)
                    {
                        k.SetValue(i.ToString(), liste[i]);
                    }
                    k.SetValue("Count", liste.Count, RegistryValueKind.DWord);
                    k.Flush();
                }
            }
            Registry.LocalMachine.DeleteSubKeyTree(@"SYSTEM\CurrentControlSet\Enum\" + inGeraetePfad, false);
        }

        // Prüfbyte eines Blocks: bitweises NOT der CRC-8 (Polynom 0x07, Startwert 0) über die zwei Bytes
        private static byte PruefByte(byte inB0, byte inB1)
        {
            int crc = 0;
            foreach (byte b in new[] { inB0, inB1 })
            {
                crc ^= b;
                for (int i = 0; i < 8; i++)
                {
                    crc = (crc & 0x80) != 0 ? ((crc << 1) ^ 0x07) & 0xFF : (crc << 1) & 0xFF;
                }
            }
            return (byte)~crc;
        }

        // Liest einen 3-Byte-Block; null, wenn stdin zu ist
        private static byte[] LeseBlock()
        {
            byte[] block = new byte[3];
            for (int i = 0; i < 3; i++)
            {
                if (!privEingang.TryTake(out block[i], System.Threading.Timeout.Infinite))
                {
                    return null;
                }
            }
            return block;
        }

        private static void BearbeiteRahmen(byte[] inKopf)
        {
            bool boolPruefungOk = PruefByte(inKopf[0], inKopf[1]) == inKopf[2];
            List<byte> nutzDaten = new List<byte>();
            for (int k = 0; boolPruefungOk && k < (inKopf[1] - 1) / 2; k++)
            {
                byte[] block = LeseBlock();
                if (block == null)
                {
                    return;
                }
                boolPruefungOk = PruefByte(block[0], block[1]) == block[2];
                nutzDaten.Add(block[0]);
                nutzDaten.Add(block[1]);
            }
            if (!boolPruefungOk)
            {
                // Gepuffertes verwerfen, Antwort mit Status 1 (falsches Prüfbyte)
                byte b;
                while (privEingang.TryTake(out b, 50))
                {
                }
                Antworte(privModulAdresse, 0x1000, 0.0, 0);
                return;
            }

            int i32Adresse = 255 - inKopf[0];
            byte bytAntwortAdresse;
            if (i32Adresse == privModulAdresse || i32Adresse == 255)
            {
                bytAntwortAdresse = privModulAdresse;
            }
            else if (i32Adresse == privWerksAdresse && privFreigegeben)
            {
                bytAntwortAdresse = privWerksAdresse;
            }
            else
            {
                return; // anderes Modul: keine Antwort
            }

            byte[] daten = nutzDaten.ToArray();
            int i32Befehl = daten.Length >= 2 ? BitConverter.ToUInt16(daten, 0) & 0x0FFF : 0;
            double dblWert = daten.Length >= 10 ? BitConverter.ToDouble(daten, 2) : 0.0;
            int i32Rest = daten.Length >= 10 ? 10 : 2;
            int i32Wert = daten.Length - i32Rest == 4 ? BitConverter.ToInt32(daten, i32Rest)
                : daten.Length - i32Rest == 2 ? BitConverter.ToInt16(daten, i32Rest) : 0;

            double dblAntwort;
            int i32Antwort;
            int i32Status = Befehl(i32Befehl, dblWert, i32Wert, bytAntwortAdresse == privWerksAdresse, out dblAntwort, out i32Antwort);
            Antworte(bytAntwortAdresse, (ushort)(i32Befehl | (i32Status << 12)), dblAntwort, i32Antwort);
        }

        // Führt einen Befehl aus; liefert das Status-Nibble (0 OK, 2 unbekannt, 3 Wert nicht erlaubt)
        private static int Befehl(int inBefehl, double inWert, int inI32Wert, bool inWerksAdresse, out double outWert, out int outI32Wert)
        {
            outWert = 0.0;
            outI32Wert = 0;
            switch (inBefehl)
            {
                case 0:
                    if (File.Exists(privAbgestecktDatei))
                    {
                        outWert = 100000001; // Sensor nicht vorhanden
                    }
                    else
                    {
                        double dblMesswert = (500.0 + 400.0 * Math.Sin(2 * Math.PI * (DateTime.UtcNow - privStartZeit).TotalSeconds / 10.0) + dblOffset) * dblSkalierung;
                        outWert = Math.Round(Math.Min(dblAnzeigeMax, Math.Max(dblAnzeigeMin, dblMesswert)), i32DezimalPunkt);
                    }
                    outI32Wert = i32DezimalPunkt;
                    return 0;
                case 1: outI32Wert = (int)privSerienNummer; return 0;
                case 2: outI32Wert = 0x0100; return 0;
                case 3: return 0;
                case 36: dblAnzeigeMin = inWert; i32DezimalPunkt = inI32Wert; goto case 4;
                case 4: case 8: outWert = dblAnzeigeMin; outI32Wert = i32DezimalPunkt; return 0;
                case 37: dblAnzeigeMax = inWert; i32DezimalPunkt = inI32Wert; goto case 5;
                case 5: case 9: outWert = dblAnzeigeMax; outI32Wert = i32DezimalPunkt; return 0;
                case 38: i32Einheit = inI32Wert; goto case 6;
                case 6: case 10: outI32Wert = i32Einheit; return 0;
                case 39: i32MessArt = inI32Wert; goto case 7;
                case 7: case 11: outI32Wert = i32MessArt; return 0;
                case 44: dblOffset = inWert; goto case 12;
                case 12: outWert = dblOffset; outI32Wert = i32DezimalPunkt; return 0;
                case 45: dblSkalierung = inWert; goto case 13;
                case 13: outWert = dblSkalierung; outI32Wert = 3; return 0;
                case 46: i32Hoehe = inI32Wert; goto case 14;
                case 14: outI32Wert = i32Hoehe; return 0;
                case 47: i32HoeheAktiv = inI32Wert; goto case 15;
                case 15: outWert = 32; outI32Wert = i32HoeheAktiv; return 0;
                case 24: outI32Wert = privModulAdresse; return 0;
                case 4088:
                    // Gerätespezifische Funktion: Float = Funktionsnummer (+256 = schreiben), Int = Wert
                    int i32Funktion = (int)inWert % 256;
                    if (!privFunktionen.ContainsKey(i32Funktion))
                    {
                        return 2;
                    }
                    if (inWert >= 256)
                    {
                        privFunktionen[i32Funktion] = inI32Wert;
                    }
                    outWert = inWert;
                    outI32Wert = privFunktionen[i32Funktion];
                    return 0;
                case 4094:
                    // InterneProgrammierungFreigeben: Code 0xFFFFFFFD
                    if (inI32Wert != unchecked((int)0xFFFFFFFD))
                    {
                        return 3;
                    }
                    privFreigegeben = true;
                    return 0;
                case 4032: case 4033: case 4095: case 3970: case 3971:
                    // Werksprogrammierung: nur an Adresse 0xFD nach der Freigabe; Float >= 256 = schreiben
                    if (!inWerksAdresse)
                    {
                        return 2;
                    }
                    string strSchluessel = inBefehl + "/" + (inWert >= 256 ? inWert - 256 : inWert);
                    if (inWert >= 256)
                    {
                        privWerksRegister[strSchluessel] = inI32Wert;
                    }
                    outWert = inWert;
                    privWerksRegister.TryGetValue(strSchluessel, out outI32Wert);
                    return 0;
                default:
                    if (inBefehl >= 16 && inBefehl <= 23)
                    {
                        // Bezeichner: zwei Zeichen je Register, unteres Byte = erstes Zeichen
                        int i = 2 * (inBefehl - 16);
                        outI32Wert = privBezeichner[i] | (privBezeichner[i + 1] << 8);
                        return 0;
                    }
                    return 2;
            }
        }

        // Antwort: Kopfblock + 7 Blöcke (Befehlswort, double, int32), alles little-endian
        private static void Antworte(byte inAdresse, ushort inBefehlsWort, double inWert, int inI32Wert)
        {
            List<byte> nutzDaten = new List<byte>();
            nutzDaten.AddRange(BitConverter.GetBytes(inBefehlsWort));
            nutzDaten.AddRange(BitConverter.GetBytes(inWert));
            nutzDaten.AddRange(BitConverter.GetBytes(inI32Wert));
            List<byte> rahmen = new List<byte>();
            byte[] kopf = { (byte)(255 - inAdresse), (byte)(nutzDaten.Count + 1) };
            rahmen.AddRange(new[] { kopf[0], kopf[1], PruefByte(kopf[0], kopf[1]) });
            for (int i = 0; i < nutzDaten.Count; i += 2)
            {
                rahmen.AddRange(new[] { nutzDaten[i], nutzDaten[i + 1], PruefByte(nutzDaten[i], nutzDaten[i + 1]) });
            }
            privAusgang.Write(rahmen.ToArray(), 0, rahmen.Count);
            privAusgang.Flush();
        }
    }
}
