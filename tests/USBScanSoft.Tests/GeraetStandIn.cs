using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Microsoft.Win32;

// Die Tests teilen sich die (Mono-)Registry und das aktuelle Verzeichnis.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace USBScanSoft.Tests
{
    /// <summary>
    /// Testhilfe: startet den Stand-in stubs/EASYBusGeraet (GDUSB1000 mit einem Sensormodul) unter socat als
    /// Link COM&lt;n&gt; im Ordner <see cref="Ordner"/> und wartet, bis er sich in der Registry eingetragen hat.
    /// Solange die Instanz lebt, ist das aktuelle Verzeichnis <see cref="Ordner"/> (Mono öffnet "COM&lt;n&gt;" relativ);
    /// Dispose beendet den Stand-in, wartet auf seinen Austrag aus der Registry und stellt das Verzeichnis wieder her.
    /// Mehrere Instanzen (verschiedene COM-Nummern) teilen sich den Ordner; in umgekehrter Reihenfolge freigeben.
    /// </summary>
    public sealed class GeraetStandIn : IDisposable
    {
        /// <summary>
        /// The folder is per process id, so separate test runs never share links, while all
        /// instances within one run share it.
        /// </summary>
        private static readonly string privGemeinsamerOrdner = Path.Combine(Path.GetTempPath(), "EASYBusGeraet." + Process.GetCurrentProcess().Id);
        private readonly Process privSocat;
        private readonly string privVorigesVerzeichnis;
        private readonly string privGeraetePfad;
        private readonly short privComNr;

        public GeraetStandIn(short comNr, uint serienNummer)
        {
            privComNr = comNr;
            // Matched against the silabser\Enum values and used as the Device Parameters key.
            privGeraetePfad = @"USB\VID_10C4&PID_EA60\G9ud1x" + serienNummer;
            Directory.CreateDirectory(Ordner);
            string strExe = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                @"../../../../../stubs/EASYBusGeraet/bin/Release/net48/EASYBusGeraet.exe"));
            // raw,echo=0 passes bytes unchanged without echo. The device program receives the COM
            // number and the serial number as arguments.
            ProcessStartInfo psi = new ProcessStartInfo("socat",
                string.Format("pty,raw,echo=0,link=COM{0} \"EXEC:mono {1} {0} {2}\"", comNr, strExe, serienNummer))
            {
                UseShellExecute = false,
                WorkingDirectory = Ordner
            };
            privSocat = Process.Start(psi);
            // Waits up to 200 × 50 ms = 10 s for both the link and the Enum entry.
            for (int i = 0; i < 200 && !(File.Exists(Path.Combine(Ordner, "COM" + comNr)) && ImEnumEingetragen()); i++)
            {
                Thread.Sleep(50);
            }
            if (!ImEnumEingetragen())
            {
                // Here privVorigesVerzeichnis is still null, so Dispose leaves the current
                // directory alone.
                Dispose();
                throw new InvalidOperationException("Stand-in COM" + comNr + " ist nicht gestartet: " + strExe);
            }
            // The directory switches only after a successful start, so a failing constructor
            // changes nothing.
            privVorigesVerzeichnis = Environment.CurrentDirectory;
            Environment.CurrentDirectory = Ordner;
        }

        /// <summary>Ordner mit dem Link COM&lt;n&gt; (und ggf. COM&lt;n&gt;.abgesteckt).</summary>
        public string Ordner
        {
            get { return privGemeinsamerOrdner; }
        }

        /// <summary>true: der Stand-in meldet bei der Messwertabfrage "Sensor nicht vorhanden".</summary>
        public bool SensorAbgesteckt
        {
            set
            {
                string strDatei = Path.Combine(Ordner, "COM" + privComNr + ".abgesteckt");
                if (value)
                {
                    // Only the file's existence is the signal; its content is irrelevant.
                    File.WriteAllText(strDatei, "");
                }
                else
                {
                    // File.Delete does not throw for a missing file, so false may be set
                    // repeatedly, as Dispose does.
                    File.Delete(strDatei);
                }
            }
        }

        // Der Stand-in trägt zuerst "Device Parameters" und zuletzt die Zeile in silabser\Enum ein; aus tut er es umgekehrt.
        private bool ImEnumEingetragen()
        {
            using (RegistryKey k = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\silabser\Enum", false))
            {
                // A missing key or a missing Count means no entry.
                for (int i = 0; k != null && i < (int)k.GetValue("Count", 0); i++)
                {
                    // Values are named "0", "1", …; object Equals also tolerates null and
                    // non-string values.
                    if (privGeraetePfad.Equals(k.GetValue(i.ToString())))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        private bool Eingetragen()
        {
            using (RegistryKey k = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Enum\" + privGeraetePfad + @"\Device Parameters", false))
            {
                return k != null;
            }
        }

        public void Dispose()
        {
            if (privVorigesVerzeichnis != null)
            {
                Environment.CurrentDirectory = privVorigesVerzeichnis;
            }
            if (!privSocat.HasExited)
            {
                privSocat.Kill(); // der Stand-in liest dann das Ende von stdin und trägt sich aus
            }
            // The process must have exited before the registry is polled.
            privSocat.WaitForExit();
            privSocat.Dispose();
            // Device Parameters is removed last, so its absence means the removal is complete.
            // Waits up to 10 s.
            for (int i = 0; i < 200 && Eingetragen(); i++)
            {
                Thread.Sleep(50);
            }
            File.Delete(Path.Combine(Ordner, "COM" + privComNr));
            SensorAbgesteckt = false;
            // The shared folder is removed only by the last instance, which is why instances are
            // released in reverse order.
            if (Directory.GetFileSystemEntries(Ordner).Length == 0)
            {
                Directory.Delete(Ordner);
            }
        }
    }
}
