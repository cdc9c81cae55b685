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

        // Einstellungen des Sensormoduls (Einheit 21 = mbar)
        private static double dblAnzeigeMin = -1000.0, dblAnzeigeMax = 2000.0, dblOffset = 0.0, dblSkalierung = 1.0;
        private static int i32DezimalPunkt = 1, i32Einheit = 21, i32MessArt = 2, i32Hoehe = 0, i32HoeheAktiv = 0;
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

        // Datenwort eines Blocks: x (auf der Leitung 255 - x) << 8 | y
        private static int Wort(byte[] inBlock)
        {
            return (255 - inBlock[0]) << 8 | inBlock[1];
        }

        // Kopfblock [Adresse, Code << 4 | Länge << 1 | Richtung]; Länge 3 (mehr): bei einer Anfrage (Funktionsblock +) 4 Wertblöcke
        private static void BearbeiteRahmen(byte[] inKopf)
        {
            bool boolPruefungOk = PruefByte(inKopf[0], inKopf[1]) == inKopf[2];
            int i32Code = inKopf[1] >> 4;
            int i32Laenge = (inKopf[1] >> 1) & 3;
            List<int> worte = new List<int>();
            for (int k = 0; boolPruefungOk && k < (i32Laenge < 3 ? i32Laenge : (i32Code == 15 ? 5 : 4)); k++)
            {
                byte[] block = LeseBlock();
                if (block == null)
                {
                    return;
                }
                boolPruefungOk = PruefByte(block[0], block[1]) == block[2];
                worte.Add(Wort(block));
            }
            if (!boolPruefungOk)
            {
                // Gestörter Rahmen: Gepuffertes verwerfen und nicht antworten (das Modul weiß nicht, ob es gemeint ist)
                byte b;
                while (privEingang.TryTake(out b, 50))
                {
                }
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

            // Lange Nachricht: Befehl 0xF00 + Funktionsnummer aus dem Block nach dem Kopf
            int i32Befehl = i32Code < 15 ? i32Code : 0xF00 | (worte.Count > 0 ? worte[0] >> 8 : 0);
            int i32Werte = i32Code < 15 ? 0 : 1;
            double dblWert = worte.Count - i32Werte == 4 ? KommaWertLesen(worte[i32Werte] << 16 | worte[i32Werte + 1]) : 0.0;
            int i32Wert = worte.Count - i32Werte == 4 ? worte[i32Werte + 2] << 16 | worte[i32Werte + 3] : 0;

            int[] antwortWerte = Befehl(i32Befehl, dblWert, i32Wert, bytAntwortAdresse == privWerksAdresse);
            if (antwortWerte != null)
            {
                Antworte(bytAntwortAdresse, i32Befehl, antwortWerte);
            }
        }

        // 32-Bit-Wert: Dezimalstellen = oberste 5 Bits - 15, Wert = untere 27 Bits mit Vorzeichen (Bit 26) + 0x02000000
        private static double KommaWertLesen(int inWert)
        {
            int i32Roh = inWert & 0x07FFFFFF;
            int i32Wert = (i32Roh >= 0x04000000 ? i32Roh - 0x08000000 : i32Roh) + 0x02000000;
            return i32Wert / Math.Pow(10, ((inWert >> 27) & 0x1F) - 15);
        }

        private static int KommaWert(double inWert, int inDezimalstellen)
        {
            int i32Wert = (int)Math.Round(inWert * Math.Pow(10, inDezimalstellen)) - 0x02000000;
            return (inDezimalstellen + 15) << 27 | (i32Wert & 0x07FFFFFF);
        }

        // Führt einen Befehl aus; liefert die 32-Bit-Werte der Antwort oder null (unbekannt oder Wert nicht erlaubt: keine Antwort)
        private static int[] Befehl(int inBefehl, double inWert, int inI32Wert, bool inWerksAdresse)
        {
            switch (inBefehl)
            {
                case 0:
                    if (File.Exists(privAbgestecktDatei))
                    {
                        return new[] { 15 << 27 | (0x07F5E100 + 16352 + 1) }; // Fehler 1: Sensor nicht vorhanden
                    }
                    // Unlike a real sensor module, which reports measured pressure, this gives a
                    // synthetic sine with a period of 10 s, centred on 500 with amplitude 400,
                    // then offset and scaled. At 2.5 s with offset 0 and scale 1 this yields 900.
                    // That lies within the display range and is encoded with one decimal place.
                    double dblMesswert = (500.0 + 400.0 * Math.Sin(2 * Math.PI * (DateTime.UtcNow - privStartZeit).TotalSeconds / 10.0) + dblOffset) * dblSkalierung;
                    return new[] { KommaWert(Math.Min(dblAnzeigeMax, Math.Max(dblAnzeigeMin, dblMesswert)), i32DezimalPunkt) };
                case 12: return new[] { (int)privSerienNummer };
                case 0xFFE: return new[] { 0x0100 };
                case 3: return new[] { 0 };
                case 0xF20: dblAnzeigeMin = inWert; i32DezimalPunkt = inI32Wert; goto case 0xFC8;
                case 0xFC8: case 0xFB0: return new[] { KommaWert(dblAnzeigeMin, i32DezimalPunkt) };
                case 0xF21: dblAnzeigeMax = inWert; i32DezimalPunkt = inI32Wert; goto case 0xFC9;
                case 0xFC9: case 0xFB1: return new[] { KommaWert(dblAnzeigeMax, i32DezimalPunkt) };
                case 0xF22: i32Einheit = inI32Wert; goto case 0xFCA;
                case 0xFCA: case 0xF11: return new[] { i32Einheit };
                case 0xF23: i32MessArt = inI32Wert; goto case 0xF10;
                case 0xF10: case 0xF12: return new[] { i32MessArt };
                case 0xF24: dblOffset = inWert; goto case 0xFD8;
                case 0xFD8: return new[] { KommaWert(dblOffset, i32DezimalPunkt) };
                case 0xF25: dblSkalierung = inWert; goto case 0xFD6;
                case 0xFD6: return new[] { KommaWert(dblSkalierung, 3) };
                case 0xF26: i32Hoehe = inI32Wert; goto case 0xF13;
                case 0xF13: return new[] { i32Hoehe };
                case 0xF27: i32HoeheAktiv = inI32Wert; goto case 0xF14;
                case 0xF14: return new[] { i32HoeheAktiv };
                case 0xF15: return new[] { (int)privModulAdresse };
                case 0xFF8:
                    // Gerätespezifische Funktion: erster Wert = Funktionsnummer (+256 = schreiben), zweiter = Wert
                    int i32Funktion = (int)inWert % 256;
                    if (!privFunktionen.ContainsKey(i32Funktion))
                    {
                        return null;
                    }
                    if (inWert >= 256)
                    {
                        privFunktionen[i32Funktion] = inI32Wert;
                    }
                    return new[] { KommaWert(inWert, 0), privFunktionen[i32Funktion] };
                case 0xF2F:
                    // Interne Programmierung freigeben: Code 0xFFFFFFFD
                    if (inI32Wert != unchecked((int)0xFFFFFFFD))
                    {
                        return null;
                    }
                    privFreigegeben = true;
                    return new[] { 0 };
                case 0xFC0: case 0xFC1: case 0xFFF: case 0xF82: case 0xF83:
                    // Werksprogrammierung: nur an Adresse 0xFD nach der Freigabe; Wert >= 256 = schreiben
                    if (!inWerksAdresse)
                    {
                        return null;
                    }
                    string strSchluessel = inBefehl + "/" + (inWert >= 256 ? inWert - 256 : inWert);
                    if (inWert >= 256)
                    {
                        privWerksRegister[strSchluessel] = inI32Wert;
                    }
                    int i32Register;
                    privWerksRegister.TryGetValue(strSchluessel, out i32Register);
                    return new[] { i32Register };
                default:
                    if (inBefehl >= 0xF18 && inBefehl <= 0xF1F)
                    {
                        // Bezeichner: zwei Zeichen je Register, unteres Byte = erstes Zeichen
                        int i = 2 * (inBefehl - 0xF18);
                        return new[] { privBezeichner[i] | (privBezeichner[i + 1] << 8) };
                    }
                    return null;
            }
        }

        // Antwort: Kopfblock (Richtung 1), bei einer langen Nachricht der Funktionsblock, dann je Wert zwei Worte
        private static void Antworte(byte inAdresse, int inBefehl, int[] inWerte)
        {
            List<int> worte = new List<int>();
            if (inBefehl >= 0xF00)
            {
                worte.Add((inBefehl & 0xFF) << 8);
            }
            foreach (int i32Wert in inWerte)
            {
                worte.Add((i32Wert >> 16) & 0xFFFF);
                worte.Add(i32Wert & 0xFFFF);
            }
            int i32Code = inBefehl >= 0xF00 ? 15 : inBefehl;
            worte.Insert(0, inAdresse << 8 | i32Code << 4 | Math.Min(worte.Count, 3) << 1 | 1);
            List<byte> rahmen = new List<byte>();
            foreach (int i32Wort in worte)
            {
                byte x = (byte)(255 - (i32Wort >> 8)), y = (byte)i32Wort;
                rahmen.AddRange(new[] { x, y, PruefByte(x, y) });
            }
            privAusgang.Write(rahmen.ToArray(), 0, rahmen.Count);
            privAusgang.Flush();
        }
    }
}
