/*
 * Runs a bench adjustment of a device whose output a measuring instrument reads. It reads a
 * reference temperature over one EASYBus port, unlocks the device over a second EASYBus port,
 * drives the instrument on a plain SerialPort with SCPI commands, and appends every step to a
 * UTF-8 text log. The device receives a series of (dOldValue, iOldValue) packets, and HPMessung
 * takes a reading from the instrument port after each change. Two iterative searches find the
 * values that bring the reading to 0 and to 10000, and both are written back; a 21 mA check and a
 * midpoint linearity check can abort with an exception. If a second unlock succeeds, a temperature
 * run waits for the reference to pass each 10-degree threshold and logs low, mid and high readings
 * there, while the finally block releases the log and all three ports whichever way the method
 * leaves.
 */
using System;
using System.Collections.Concurrent;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Controls;
using Microsoft.Win32;
using System.IO;
using System.IO.Ports;
using System.Diagnostics;
using System.Windows.Forms.DataVisualization.Charting;
using System.Data.SQLite;

namespace USBMehrfachAusleseSoftware
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// The whole run happens on the calling thread and blocks it through handshake polls, fixed
        /// sleeps and, in the temperature phase, 15-second polls per threshold. A failed 21 mA or
        /// linearity check throws an Exception whose message carries the reading, and the finally
        /// block has already closed the ports and log when it reaches the caller. Nothing is
        /// returned: the results exist only in the log file and in the values written to the
        /// device.
        /// </summary>
        public void GMUDMPTest()
        {
            // Creates an empty log file if none exists; the stream is closed at once so the
            // StreamWriter below can open the same path.
            if (File.Exists("C:\\GMUD-Abgleich.txt") == false)
            {
                FileStream tempfileerzeugen = File.Create("C:\\GMUD-Abgleich.txt");
                tempfileerzeugen.Close();
                tempfileerzeugen.Dispose();
            }
            // With append set to true, entries from earlier runs stay in the file; each run starts
            // with a blank line and a timestamped header.
            TextWriter tw = new StreamWriter("C:\\GMUD-Abgleich.txt", true, Encoding.UTF8);

            // clUniPort carries every packet addressed to sensornummer, i.e. all traffic with the
            // device being adjusted; both EASYBus ports run at 4800 baud.
            ManagedEASYBus.clEASYBusKommunikation clUniPort = new ManagedEASYBus.clEASYBusKommunikation();
            ManagedEASYBus.EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen eFehlerCode;
            clUniPort.BaudRate(4800);
            clUniPort.InitialisiereSerielleSchnittstelle(45);
            // The open result lands in eFehlerCode but is overwritten by the temperature query
            // below; the go/no-go test instead asks ComPortIstGeoeffnet.
            eFehlerCode = clUniPort.PortOeffnen();
            // iOldValue and dOldValue are reused as the int and double payload of the device
            // packets, and dOldValue also receives device readings in the temperature phase.
            int iOldValue = 0;
            double dOldValue = 0;
            double dTemperature = 20;
            string sTemperature;
            ManagedEASYBus.clEASYBusDatenPaket clSendPaket = new ManagedEASYBus.clEASYBusDatenPaket();
            ManagedEASYBus.clEASYBusDatenPaket clRecPaket = new ManagedEASYBus.clEASYBusDatenPaket();
            // clTempPort is only ever queried with address 1 and the service-mode command, and its
            // reply is logged as the temperature in °C.
            ManagedEASYBus.clEASYBusKommunikation clTempPort = new ManagedEASYBus.clEASYBusKommunikation();
            clTempPort.BaudRate(4800);
            clTempPort.InitialisiereSerielleSchnittstelle(48);
            clTempPort.PortOeffnen();
            // Starts as null so the finally block closes the instrument port only if it was
            // created.
            SerialPort MainCom = null;
            try
            {
            // A single reference-temperature query before anything else: its error code decides
            // below whether the run starts, and its text goes into the log header.
            clSendPaket.EASYBusDatenPaket(1, ManagedEASYBus.EASYBusBefehle.eEASYBusBefehl.EASYBusHEXSensorabfrageServicemodus, ManagedEASYBus.EASYBusPegelWandler.ePegelWandler.PegelUART20mA);
            clTempPort.SendeDatenPaketUeberSchnittstelle(ref clSendPaket);
            clRecPaket = clTempPort.HoleDatenPaketVonSchnittstelle(ref clSendPaket);
            eFehlerCode = clRecPaket.FehlerCode();
            dTemperature = clRecPaket.FloatWert();
            sTemperature = clRecPaket.Text();
            // Both conditions must hold; otherwise the method only closes the ports and the log.
            if (clUniPort.ComPortIstGeoeffnet() && eFehlerCode == ManagedEASYBus.EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.FEHLER_KEIN_FEHLER)   // ohne gültige Temperatur kein Abgleich
            {
                // Unlocks the device for internal programming; only FEHLER_KEIN_FEHLER lets the
                // adjustment run, and any other code skips straight to closing clUniPort.
                eFehlerCode = clUniPort.InterneProgrammierungFreigeben(0, 4294967293);

                if (eFehlerCode == ManagedEASYBus.EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.FEHLER_KEIN_FEHLER)
                {
                    // Timestamps are UTC and formatted with the invariant culture, so log lines
                    // look the same whatever the machine's locale.
                    tw.WriteLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, "\r\n{0:yyyy-MM-dd HH:mm:ss}\tGMUD-Abgleich\r\nTemperatur: {1} °C", DateTime.UtcNow, sTemperature));
                    // Instrument link at 9600 baud, even parity, 7 data bits and 2 stop bits, with
                    // no built-in handshake; pacing is done by hand through the DSR line below.
                    MainCom = new SerialPort("COM24", 9600, Parity.Even, 7, StopBits.Two);

                    MainCom.Handshake = Handshake.None;
                    MainCom.Open();
                    // DTR is raised after opening and stays raised; it is set again before the
                    // device packets start.
                    MainCom.DtrEnable = true;

                    // SYST:REM switches the instrument to remote operation; every command sent
                    // here is followed by the same two-stage DSR wait.
                    MainCom.Write("SYST:REM\n");
                    Stopwatch GMUDTimer = new Stopwatch();
                    GMUDTimer.Start();
                    // First stage: poll DSR every 2 ms while it is high, for at most about 50 ms.
                    // A timeout just ends the loop and nothing reports it.
                    bool DSRState = MainCom.DsrHolding;
                    while (DSRState)
                    {
                        DSRState = MainCom.DsrHolding;
                        Thread.Sleep(2);
                        if (GMUDTimer.ElapsedMilliseconds > 50)
                        {
                            break;
                        }
                    }
                    // Second stage: poll until DSR is high again, for at most about 750 ms, so the
                    // next command goes out only once DSR is back or the time has run out. Forcing
                    // DSRState to false makes the loop read the line at least once.
                    DSRState = false;
                    GMUDTimer.Restart();
                    while (!DSRState)
                    {
                        DSRState = MainCom.DsrHolding;
                        Thread.Sleep(2);
                        if (GMUDTimer.ElapsedMilliseconds > 750)
                        {
                            break;
                        }
                    }

                    // Turns the instrument's beeper off, followed by the usual DSR wait.
                    MainCom.Write("SYST:BEEP:STAT OFF\n");
                    GMUDTimer.Restart();
                    DSRState = MainCom.DsrHolding;
                    while (DSRState)
                    {
                        DSRState = MainCom.DsrHolding;
                        Thread.Sleep(2);
                        if (GMUDTimer.ElapsedMilliseconds > 50)
                        {
                            break;
                        }
                    }
                    DSRState = false;
                    GMUDTimer.Restart();
                    while (!DSRState)
                    {
                        DSRState = MainCom.DsrHolding;
                        Thread.Sleep(2);
                        if (GMUDTimer.ElapsedMilliseconds > 750)
                        {
                            break;
                        }
                    }

                    // *CLS, *SRE 0 and *ESE 0 are IEEE 488.2 common commands: clear the status,
                    // then zero the service request and event status enable masks, each with its
                    // own DSR wait.
                    MainCom.Write("*CLS\n");
                    GMUDTimer.Restart();
                    DSRState = MainCom.DsrHolding;
                    while (DSRState)
                    {
                        DSRState = MainCom.DsrHolding;
                        Thread.Sleep(2);
                        if (GMUDTimer.ElapsedMilliseconds > 50)
                        {
                            break;
                        }
                    }
                    DSRState = false;
                    GMUDTimer.Restart();
                    while (!DSRState)
                    {
                        DSRState = MainCom.DsrHolding;
                        Thread.Sleep(2);
                        if (GMUDTimer.ElapsedMilliseconds > 750)
                        {
                            break;
                        }
                    }

                    MainCom.Write("*SRE 0\n");
                    GMUDTimer.Restart();
                    DSRState = MainCom.DsrHolding;
                    while (DSRState)
                    {
                        DSRState = MainCom.DsrHolding;
                        Thread.Sleep(2);
                        if (GMUDTimer.ElapsedMilliseconds > 50)
                        {
                            break;
                        }
                    }
                    DSRState = false;
                    GMUDTimer.Restart();
                    while (!DSRState)
                    {
                        DSRState = MainCom.DsrHolding;
                        Thread.Sleep(2);
                        if (GMUDTimer.ElapsedMilliseconds > 750)
                        {
                            break;
                        }
                    }

                    MainCom.Write("*ESE 0\n");
                    GMUDTimer.Restart();
                    DSRState = MainCom.DsrHolding;
                    while (DSRState)
                    {
                        DSRState = MainCom.DsrHolding;
                        Thread.Sleep(2);
                        if (GMUDTimer.ElapsedMilliseconds > 50)
                        {
                            break;
                        }
                    }
                    DSRState = false;
                    GMUDTimer.Restart();
                    while (!DSRState)
                    {
                        DSRState = MainCom.DsrHolding;
                        Thread.Sleep(2);
                        if (GMUDTimer.ElapsedMilliseconds > 750)
                        {
                            break;
                        }
                    }

                    // Shows the run label on the instrument display and logs the same text.
                    MainCom.Write("DISP:TEXT \"GMUD MP V0.00\"\n");
                    tw.WriteLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss}\tGMUD MP V0.00", DateTime.UtcNow));

                    GMUDTimer.Restart();
                    DSRState = MainCom.DsrHolding;
                    while (DSRState)
                    {
                        DSRState = MainCom.DsrHolding;
                        Thread.Sleep(2);
                        if (GMUDTimer.ElapsedMilliseconds > 50)
                        {
                            break;
                        }
                    }
                    DSRState = false;
                    GMUDTimer.Restart();
                    while (!DSRState)
                    {
                        DSRState = MainCom.DsrHolding;
                        Thread.Sleep(2);
                        if (GMUDTimer.ElapsedMilliseconds > 750)
                        {
                            break;
                        }
                    }

                    // A single control character held in cOKChar, sent on its own after the
                    // display command and followed by the usual DSR wait.
                    char[] cOKChar = { (char)0x03 };

                    MainCom.Write(cOKChar, 0, 1);
                    GMUDTimer.Restart();
                    DSRState = MainCom.DsrHolding;
                    while (DSRState)
                    {
                        DSRState = MainCom.DsrHolding;
                        Thread.Sleep(2);
                        if (GMUDTimer.ElapsedMilliseconds > 50)
                        {
                            break;
                        }
                    }
                    DSRState = false;
                    GMUDTimer.Restart();
                    while (!DSRState)
                    {
                        DSRState = MainCom.DsrHolding;
                        Thread.Sleep(2);
                        if (GMUDTimer.ElapsedMilliseconds > 750)
                        {
                            break;
                        }
                    }

                    // A fixed 125 ms pause before the device is addressed.
                    Thread.Sleep(125);
                    double dHighwert = 0;

                    MainCom.DtrEnable = true;
                    // Every device packet from here on carries sensornummer as its first argument.
                    // Most use EASYBusHEXSeriennummerLesen with a (dOldValue, iOldValue) payload;
                    // only the temperature-phase readings use the service-mode query.
                    byte sensornummer = 0xFD;
                    dOldValue = 266;
                    iOldValue = -1000;
                    // Each block sends its pair and waits for the reply on the same port before
                    // the next pair goes out; the reply's error code is stored in eFehlerCode and
                    // the sequence goes on whatever it says.
                    clSendPaket.EASYBusDatenPaket(sensornummer, ManagedEASYBus.EASYBusBefehle.eEASYBusBefehl.EASYBusHEXSeriennummerLesen, dOldValue, iOldValue, ManagedEASYBus.EASYBusPegelWandler.ePegelWandler.PegelUART20mA);
                    clUniPort.SendeDatenPaketUeberSchnittstelle(ref clSendPaket);
                    clRecPaket = clUniPort.HoleDatenPaketVonSchnittstelle(ref clSendPaket);
                    eFehlerCode = clRecPaket.FehlerCode();

                    dOldValue = 267;
                    iOldValue = 1000;
                    clSendPaket.EASYBusDatenPaket(sensornummer, ManagedEASYBus.EASYBusBefehle.eEASYBusBefehl.EASYBusHEXSeriennummerLesen, dOldValue, iOldValue, ManagedEASYBus.EASYBusPegelWandler.ePegelWandler.PegelUART20mA);
                    clUniPort.SendeDatenPaketUeberSchnittstelle(ref clSendPaket);
                    clRecPaket = clUniPort.HoleDatenPaketVonSchnittstelle(ref clSendPaket);
                    eFehlerCode = clRecPaket.FehlerCode();

                    dOldValue = 270;
                    iOldValue = 2;
                    clSendPaket.EASYBusDatenPaket(sensornummer, ManagedEASYBus.EASYBusBefehle.eEASYBusBefehl.EASYBusHEXSeriennummerLesen, dOldValue, iOldValue, ManagedEASYBus.EASYBusPegelWandler.ePegelWandler.PegelUART20mA);
                    clUniPort.SendeDatenPaketUeberSchnittstelle(ref clSendPaket);
                    clRecPaket = clUniPort.HoleDatenPaketVonSchnittstelle(ref clSendPaket);
                    eFehlerCode = clRecPaket.FehlerCode();

                    
                    dOldValue = 269;
                    iOldValue = 1;
                    clSendPaket.EASYBusDatenPaket(sensornummer, ManagedEASYBus.EASYBusBefehle.eEASYBusBefehl.EASYBusHEXSeriennummerLesen, dOldValue, iOldValue, ManagedEASYBus.EASYBusPegelWandler.ePegelWandler.PegelUART20mA);
                    clUniPort.SendeDatenPaketUeberSchnittstelle(ref clSendPaket);
                    clRecPaket = clUniPort.HoleDatenPaketVonSchnittstelle(ref clSendPaket);
                    eFehlerCode = clRecPaket.FehlerCode();

                    dOldValue = 268;
                    iOldValue = 2;
                    clSendPaket.EASYBusDatenPaket(sensornummer, ManagedEASYBus.EASYBusBefehle.eEASYBusBefehl.EASYBusHEXSeriennummerLesen, dOldValue, iOldValue, ManagedEASYBus.EASYBusPegelWandler.ePegelWandler.PegelUART20mA);
                    clUniPort.SendeDatenPaketUeberSchnittstelle(ref clSendPaket);
                    clRecPaket = clUniPort.HoleDatenPaketVonSchnittstelle(ref clSendPaket);
                    eFehlerCode = clRecPaket.FehlerCode();

                    dOldValue = 271;
                    iOldValue = 46;
                    clSendPaket.EASYBusDatenPaket(sensornummer, ManagedEASYBus.EASYBusBefehle.eEASYBusBefehl.EASYBusHEXSeriennummerLesen, dOldValue, iOldValue, ManagedEASYBus.EASYBusPegelWandler.ePegelWandler.PegelUART20mA);
                    clUniPort.SendeDatenPaketUeberSchnittstelle(ref clSendPaket);
                    clRecPaket = clUniPort.HoleDatenPaketVonSchnittstelle(ref clSendPaket);
                    eFehlerCode = clRecPaket.FehlerCode();

                    // The 286 slot is the one both searches later drive with a varying int. Here
                    // it gets 0, and the log line below records that 0 after DAC:.
                    dOldValue = 286;
                    iOldValue = 0;
                    clSendPaket.EASYBusDatenPaket(sensornummer, ManagedEASYBus.EASYBusBefehle.eEASYBusBefehl.EASYBusHEXSeriennummerLesen, dOldValue, iOldValue, ManagedEASYBus.EASYBusPegelWandler.ePegelWandler.PegelUART20mA);
                    clUniPort.SendeDatenPaketUeberSchnittstelle(ref clSendPaket);
                    clRecPaket = clUniPort.HoleDatenPaketVonSchnittstelle(ref clSendPaket);
                    eFehlerCode = clRecPaket.FehlerCode();

                    // 100 ms pause after the last packet, then two readings; the first call passes
                    // true, and only the second reading stays in dHighwert.
                    Thread.Sleep(100);
                    dHighwert = HPMessung(MainCom, true);
                    dHighwert = HPMessung(MainCom, false);

                    // Logs the kept reading together with the int value last sent in iOldValue.
                    tw.WriteLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss}\tMin: {1:0.###} mA @ DAC:{2}", DateTime.UtcNow, dHighwert, iOldValue));


                    dOldValue = 271;
                    // (271, 62) and (286, 4095) replace the earlier (271, 46) and (286, 0) before
                    // the 21 mA check, and the log line records 4095.
                    iOldValue = 62;
                    clSendPaket.EASYBusDatenPaket(sensornummer, ManagedEASYBus.EASYBusBefehle.eEASYBusBefehl.EASYBusHEXSeriennummerLesen, dOldValue, iOldValue, ManagedEASYBus.EASYBusPegelWandler.ePegelWandler.PegelUART20mA);
                    clUniPort.SendeDatenPaketUeberSchnittstelle(ref clSendPaket);
                    clRecPaket = clUniPort.HoleDatenPaketVonSchnittstelle(ref clSendPaket);
                    eFehlerCode = clRecPaket.FehlerCode();

                    dOldValue = 286;
                    iOldValue = 4095;
                    clSendPaket.EASYBusDatenPaket(sensornummer, ManagedEASYBus.EASYBusBefehle.eEASYBusBefehl.EASYBusHEXSeriennummerLesen, dOldValue, iOldValue, ManagedEASYBus.EASYBusPegelWandler.ePegelWandler.PegelUART20mA);
                    clUniPort.SendeDatenPaketUeberSchnittstelle(ref clSendPaket);
                    clRecPaket = clUniPort.HoleDatenPaketVonSchnittstelle(ref clSendPaket);
                    eFehlerCode = clRecPaket.FehlerCode();

                    Thread.Sleep(100);
                    dHighwert = HPMessung(MainCom, false);
                    dHighwert = HPMessung(MainCom, false);

                    tw.WriteLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss}\tMin: {1:0.###} mA @ DAC:{2}", DateTime.UtcNow, dHighwert, iOldValue));
                    
                    // A reading of, say, 20.8 is below 21, so the instrument shows FAILED and the
                    // exception stops the run; the finally block then closes the ports and the
                    // log.
                    if (dHighwert < 21)
                    {
                        MainCom.Write("DISP:TEXT \"FAILED 21.00 mA\"\n");
                        throw new Exception(string.Format("Max Messwert von 21 mA nicht erreicht!\r\nMesswert liegt bei {0:0.###} mA!", dHighwert));
                    }

                    tw.WriteLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, "\r\n-------------------{0:yyyy-MM-dd HH:mm:ss}\t4 mA Abgleich---------------\r\n", DateTime.UtcNow, dHighwert, iOldValue));

                    // iOldValue4mA is the value being searched for, and iDACCompare remembers the
                    // value sent before it so each pass knows its step size. After the first
                    // search, iOldValue4mA is reused as the starting point of the second.
                    int iOldValue4mA = 0, iDACCompare = 0;

                    //Clamp Multipen auf 0
                    dOldValue = 286;
                    iOldValue = iOldValue4mA;
                    iDACCompare = iOldValue4mA;
                    clSendPaket.EASYBusDatenPaket(sensornummer, ManagedEASYBus.EASYBusBefehle.eEASYBusBefehl.EASYBusHEXSeriennummerLesen, dOldValue, iOldValue, ManagedEASYBus.EASYBusPegelWandler.ePegelWandler.PegelUART20mA);
                    clUniPort.SendeDatenPaketUeberSchnittstelle(ref clSendPaket);
                    clRecPaket = clUniPort.HoleDatenPaketVonSchnittstelle(ref clSendPaket);
                    eFehlerCode = clRecPaket.FehlerCode();

                    Thread.Sleep(100);

                    dHighwert = HPMessung(MainCom, false);
                    dHighwert = HPMessung(MainCom, false);

                    // The first probe step is +250: the readings at 0 and at 250 give the first
                    // slope.
                    iOldValue4mA += 250;

                    double dDifferenz = dHighwert;
                    // Secant search toward a reading of 0. Each pass sends the current value,
                    // reads once after 5 ms, and uses the change in reading per step to estimate
                    // how far to move; the pass ends only through the break in the
                    // small-correction branch.
                    while (true)
                    {
                        // dDifferenz first holds the previous reading and, after the new reading,
                        // becomes the change from it.
                        dDifferenz = dHighwert;

                        dOldValue = 286;
                        iOldValue = iOldValue4mA;

                        clSendPaket.EASYBusDatenPaket(sensornummer, ManagedEASYBus.EASYBusBefehle.eEASYBusBefehl.EASYBusHEXSeriennummerLesen, dOldValue, iOldValue, ManagedEASYBus.EASYBusPegelWandler.ePegelWandler.PegelUART20mA);
                        clUniPort.SendeDatenPaketUeberSchnittstelle(ref clSendPaket);
                        clRecPaket = clUniPort.HoleDatenPaketVonSchnittstelle(ref clSendPaket);
                        eFehlerCode = clRecPaket.FehlerCode();

                        Thread.Sleep(5);
                        dHighwert = HPMessung(MainCom, false);
                        tw.WriteLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss}\tMin: {1:0.###} mA @ DAC:{2}", DateTime.UtcNow, dHighwert, iOldValue4mA));

                        // iStepsx10 is the step just taken, and it is never 0 here: the first pass
                        // gives 250, and later steps come from an int cast of a value beyond ±1 or
                        // from the +1 branch.
                        int iStepsx10 = iOldValue4mA - iDACCompare;
                        iDACCompare = iOldValue4mA;
                        dDifferenz = dHighwert - dDifferenz;

                        // Distance still to go to the target reading of 0.
                        double dRestMessWert = 0 - dHighwert;

                        // Worked example: reading -3.0 at 0 and 2.0 at 250 gives dDifferenz 5.0
                        // and dRestMessWert -2.0, so dZähler = 250 * (-2.0 / 5.0) = -100 and the
                        // next value sent is 150.
                        double dZähler = iStepsx10 * (dRestMessWert / dDifferenz);
                        // Corrections beyond 1000 or -1000 are replaced by a fixed step of +50 or
                        // -50, and the cast truncates toward zero, so 37.9 moves by 37. A flat
                        // response (dDifferenz 0) with distance left makes dZähler ±Infinity,
                        // which also ends up as a ±50 step.
                        if (Math.Abs(dZähler) > 1)
                        {
                            if (dZähler > 1000)    // Filter
                            {
                                dZähler = 50; 
                            }
                            else if (dZähler < -1000)    // Filter
                            {
                                dZähler = -50;
                            }
                            iOldValue4mA += (int)dZähler;
                        }
                        else
                        {
                            // Correction of at most one count, or NaN when reading and distance
                            // are both unchanged at 0. If dZähler still exceeds dDifferenz (e.g.
                            // 0.4 against -0.2), step up by one; otherwise the search stops, since
                            // NaN compares false.
                            if (dZähler > dDifferenz)
                            {
                                iOldValue4mA++;
                            }
                            else
                            {
                                if (Math.Abs(dZähler) <= 1 || double.IsNaN(dZähler))   // auch genau ±1 oder ohne Differenz (NaN): fertig, sonst änderte sich nichts mehr
                                {
                                    break;
                                }
                            }
                        }
                    }

                    //Fehlerstand
                    double dFehler = 100 * Math.Abs(dHighwert) / 10000;
                    // Deviation in percent of 10000: a final reading of 3 gives 100 * 3 / 10000 =
                    // 0.03 %. It is only logged, never checked.
                    tw.WriteLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss}\t{1:0.###} mA @ DAC:{2} Abweichung {3:0.00} %", DateTime.UtcNow, dHighwert, iOldValue4mA, dFehler));

                    tw.WriteLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, "\r\n-------------------{0:yyyy-MM-dd HH:mm:ss}\t20 mA Abgleich---------------\r\n", DateTime.UtcNow, dHighwert, iOldValue));

                    //GMUD 4mA SetzeDAC
                    dOldValue = 272;
                    // Writes the found value with 272; the second search below starts from this
                    // same value.
                    iOldValue = iOldValue4mA;
                    clSendPaket.EASYBusDatenPaket(sensornummer, ManagedEASYBus.EASYBusBefehle.eEASYBusBefehl.EASYBusHEXSeriennummerLesen, dOldValue, iOldValue, ManagedEASYBus.EASYBusPegelWandler.ePegelWandler.PegelUART20mA);
                    clUniPort.SendeDatenPaketUeberSchnittstelle(ref clSendPaket);
                    clRecPaket = clUniPort.HoleDatenPaketVonSchnittstelle(ref clSendPaket);
                    eFehlerCode = clRecPaket.FehlerCode();


                    //Setze 20mA SETZEWERT 
                    dOldValue = 286;
                    // iDACCompare is reset to the start value so the first step of the next search
                    // is measured from here.
                    iOldValue = iOldValue4mA;
                    iDACCompare = iOldValue4mA;
                    clSendPaket.EASYBusDatenPaket(sensornummer, ManagedEASYBus.EASYBusBefehle.eEASYBusBefehl.EASYBusHEXSeriennummerLesen, dOldValue, iOldValue, ManagedEASYBus.EASYBusPegelWandler.ePegelWandler.PegelUART20mA);
                    clUniPort.SendeDatenPaketUeberSchnittstelle(ref clSendPaket);
                    clRecPaket = clUniPort.HoleDatenPaketVonSchnittstelle(ref clSendPaket);
                    eFehlerCode = clRecPaket.FehlerCode();

                    Thread.Sleep(100);
                    dHighwert = HPMessung(MainCom, false);
                    dHighwert = HPMessung(MainCom, false);

                    // Smaller first probe step of +100 for this search.
                    iOldValue4mA += 100;
                    dDifferenz = dHighwert;
                    // Same secant search as before, but aiming at a reading of 10000 with wider
                    // filter limits (4000 above, -3000 below); again only the small-correction
                    // branch ends it.
                    while (true)
                    {
                        dDifferenz = dHighwert;

                        dOldValue = 286;
                        iOldValue = iOldValue4mA;
                        clSendPaket.EASYBusDatenPaket(sensornummer, ManagedEASYBus.EASYBusBefehle.eEASYBusBefehl.EASYBusHEXSeriennummerLesen, dOldValue, iOldValue, ManagedEASYBus.EASYBusPegelWandler.ePegelWandler.PegelUART20mA);
                        clUniPort.SendeDatenPaketUeberSchnittstelle(ref clSendPaket);
                        clRecPaket = clUniPort.HoleDatenPaketVonSchnittstelle(ref clSendPaket);
                        eFehlerCode = clRecPaket.FehlerCode();

                        Thread.Sleep(5);
                        dHighwert = HPMessung(MainCom, false);
                        tw.WriteLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss}\tMin: {1:0.###} mA @ DAC:{2}", DateTime.UtcNow, dHighwert, iOldValue4mA));
                        int iStepsx10 = iOldValue4mA - iDACCompare;
                        iDACCompare = iOldValue4mA;
                        dDifferenz = dHighwert - dDifferenz;

                        // Example: a reading of 9000 after a +100 step that raised it by 500 gives
                        // dRestMessWert 1000 and dZähler = 100 * (1000 / 500) = 200.
                        double dRestMessWert = 10000 - dHighwert;

                        double dZähler = iStepsx10 * (dRestMessWert / dDifferenz);
                        if (Math.Abs(dZähler) > 1)
                        {
                            if (dZähler > 4000)    // Filter
                            {
                                dZähler = 50;
                            }
                            else if (dZähler < -3000)    // Filter
                            {
                                dZähler = -50;
                            }
                            iOldValue4mA += (int)dZähler;
                        }
                        else
                        {
                            // As in the first search: +1 while dZähler exceeds dDifferenz,
                            // otherwise stop.
                            if (dZähler > dDifferenz)
                            {
                                iOldValue4mA++;
                            }
                            else
                            {
                                if (Math.Abs(dZähler) <= 1 || double.IsNaN(dZähler))   // auch genau ±1 oder ohne Differenz (NaN): fertig, sonst änderte sich nichts mehr
                                {
                                    break;
                                }
                            }
                        }
                    }

                    //Fehlerstand
                    dFehler = 100 * Math.Abs(dHighwert - 10000) / 10000;
                    // Deviation from 10000 in percent: a reading of 9990 gives 0.1 %. It is logged
                    // only.
                    tw.WriteLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss}\t{1:0.###} mA @ DAC:{2} Abweichung {3:0.00} %", DateTime.UtcNow, dHighwert, iOldValue4mA, dFehler));

                    // Writes the second search's result with 273.
                    dOldValue = 273;
                    iOldValue = iOldValue4mA;
                    clSendPaket.EASYBusDatenPaket(sensornummer, ManagedEASYBus.EASYBusBefehle.eEASYBusBefehl.EASYBusHEXSeriennummerLesen, dOldValue, iOldValue, ManagedEASYBus.EASYBusPegelWandler.ePegelWandler.PegelUART20mA);
                    clUniPort.SendeDatenPaketUeberSchnittstelle(ref clSendPaket);
                    clRecPaket = clUniPort.HoleDatenPaketVonSchnittstelle(ref clSendPaket);
                    eFehlerCode = clRecPaket.FehlerCode();



                    // Sends (271, 14) before the two reads below; each temperature round starts
                    // its measurements with the same pair.
                    dOldValue = 271;
                    iOldValue = 14;
                    clSendPaket.EASYBusDatenPaket(sensornummer, ManagedEASYBus.EASYBusBefehle.eEASYBusBefehl.EASYBusHEXSeriennummerLesen, dOldValue, iOldValue, ManagedEASYBus.EASYBusPegelWandler.ePegelWandler.PegelUART20mA);
                    clUniPort.SendeDatenPaketUeberSchnittstelle(ref clSendPaket);
                    clRecPaket = clUniPort.HoleDatenPaketVonSchnittstelle(ref clSendPaket);
                    eFehlerCode = clRecPaket.FehlerCode();

                    // The reply to (11, 0) is kept as its plain IntegerWert.
                    dOldValue = 11;
                    iOldValue = 0;
                    clSendPaket.EASYBusDatenPaket(sensornummer, ManagedEASYBus.EASYBusBefehle.eEASYBusBefehl.EASYBusHEXSeriennummerLesen, dOldValue, iOldValue, ManagedEASYBus.EASYBusPegelWandler.ePegelWandler.PegelUART20mA);
                    clUniPort.SendeDatenPaketUeberSchnittstelle(ref clSendPaket);
                    clRecPaket = clUniPort.HoleDatenPaketVonSchnittstelle(ref clSendPaket);
                    eFehlerCode = clRecPaket.FehlerCode();
                    int iWertRS485_1 = clRecPaket.IntegerWert();

                    dOldValue = 10;
                    iOldValue = 0;
                    clSendPaket.EASYBusDatenPaket(sensornummer, ManagedEASYBus.EASYBusBefehle.eEASYBusBefehl.EASYBusHEXSeriennummerLesen, dOldValue, iOldValue, ManagedEASYBus.EASYBusPegelWandler.ePegelWandler.PegelUART20mA);
                    clUniPort.SendeDatenPaketUeberSchnittstelle(ref clSendPaket);
                    clRecPaket = clUniPort.HoleDatenPaketVonSchnittstelle(ref clSendPaket);
                    eFehlerCode = clRecPaket.FehlerCode();
                    // The reply to (10, 0) is cast to short, so only its low 16 bits count and
                    // values from 32768 up become negative; for example 65535 turns into -1.
                    int iWertRS485_2 = (short)clRecPaket.IntegerWert();

                    dOldValue = 262;
                    // Midpoint of the two values, truncated toward zero: 1000 and -1 give 499.5
                    // and so 499. It is sent with 262, and the reading taken next is compared with
                    // 5000.
                    iOldValue = (int)((iWertRS485_1 + iWertRS485_2) * (0.5));
                    clSendPaket.EASYBusDatenPaket(sensornummer, ManagedEASYBus.EASYBusBefehle.eEASYBusBefehl.EASYBusHEXSeriennummerLesen, dOldValue, iOldValue, ManagedEASYBus.EASYBusPegelWandler.ePegelWandler.PegelUART20mA);
                    clUniPort.SendeDatenPaketUeberSchnittstelle(ref clSendPaket);
                    clRecPaket = clUniPort.HoleDatenPaketVonSchnittstelle(ref clSendPaket);
                    eFehlerCode = clRecPaket.FehlerCode();

                    Thread.Sleep(100);

                    dHighwert = HPMessung(MainCom, false);
                    dHighwert = HPMessung(MainCom, false);
                    // Readings are repeated until one reaches 4 or more; only that reading is
                    // judged.
                    while (dHighwert < 4)
                    {
                        dHighwert = HPMessung(MainCom, false);
                    }

                    //Fehlerstand
                    dFehler = 100 * Math.Abs(dHighwert - 5000) / 10000;
                    // Deviation from 5000 in percent of 10000: 5012 gives 0.12 % and fails the
                    // check below, while 5010 gives exactly 0.1 % and passes, because the test is
                    // strictly greater.
                    tw.WriteLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss}\t{1:0.###} mA @ DAC:{2} Abweichung {3:0.00} %", DateTime.UtcNow, dHighwert, iOldValue4mA, dFehler));

                    if (dFehler > 0.1)
                    {
                        MainCom.Write("DISP:TEXT \"FAILED LIN\"\n");
                        throw new Exception(string.Format("Der Messwert von 12 mA wurde nicht erreicht!\r\nLinearität weicht ab!\r\nMesswert liegt bei {0:0.###} mA!", dHighwert));
                    }


                    // (271, 6) and (510, 253) follow a passed linearity check; each temperature
                    // round also ends with (271, 6).
                    dOldValue = 271;
                    iOldValue = 6;
                    clSendPaket.EASYBusDatenPaket(sensornummer, ManagedEASYBus.EASYBusBefehle.eEASYBusBefehl.EASYBusHEXSeriennummerLesen, dOldValue, iOldValue, ManagedEASYBus.EASYBusPegelWandler.ePegelWandler.PegelUART20mA);
                    clUniPort.SendeDatenPaketUeberSchnittstelle(ref clSendPaket);
                    clRecPaket = clUniPort.HoleDatenPaketVonSchnittstelle(ref clSendPaket);
                    eFehlerCode = clRecPaket.FehlerCode();

                    dOldValue = 510;
                    iOldValue = 253;
                    clSendPaket.EASYBusDatenPaket(sensornummer, ManagedEASYBus.EASYBusBefehle.eEASYBusBefehl.EASYBusHEXSeriennummerLesen, dOldValue, iOldValue, ManagedEASYBus.EASYBusPegelWandler.ePegelWandler.PegelUART20mA);
                    clUniPort.SendeDatenPaketUeberSchnittstelle(ref clSendPaket);
                    clRecPaket = clUniPort.HoleDatenPaketVonSchnittstelle(ref clSendPaket);
                    eFehlerCode = clRecPaket.FehlerCode();

                    // Writes out the buffered log before the temperature phase, whose 15-second
                    // polls can keep the method running for a long time.
                    tw.Flush();

                    // A second unlock with the same arguments gates the temperature run; if it
                    // fails, the method skips to the OK display with the linearity reading.
                    eFehlerCode = clUniPort.InterneProgrammierungFreigeben(0, 4294967293);

                    if (eFehlerCode == ManagedEASYBus.EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.FEHLER_KEIN_FEHLER)
                    {
                        dOldValue = 11;
                        iOldValue = 0;
                        clSendPaket.EASYBusDatenPaket(sensornummer, ManagedEASYBus.EASYBusBefehle.eEASYBusBefehl.EASYBusHEXSeriennummerLesen, dOldValue, iOldValue, ManagedEASYBus.EASYBusPegelWandler.ePegelWandler.PegelUART20mA);
                        clUniPort.SendeDatenPaketUeberSchnittstelle(ref clSendPaket);
                        clRecPaket = clUniPort.HoleDatenPaketVonSchnittstelle(ref clSendPaket);
                        eFehlerCode = clRecPaket.FehlerCode();
                        // The same two values as before are read again, the second cast to short,
                        // and used as the low and high points of each round.
                        int iWertMessBereichHigh = clRecPaket.IntegerWert();

                        dOldValue = 10;
                        iOldValue = 0;
                        clSendPaket.EASYBusDatenPaket(sensornummer, ManagedEASYBus.EASYBusBefehle.eEASYBusBefehl.EASYBusHEXSeriennummerLesen, dOldValue, iOldValue, ManagedEASYBus.EASYBusPegelWandler.ePegelWandler.PegelUART20mA);
                        clUniPort.SendeDatenPaketUeberSchnittstelle(ref clSendPaket);
                        clRecPaket = clUniPort.HoleDatenPaketVonSchnittstelle(ref clSendPaket);
                        eFehlerCode = clRecPaket.FehlerCode();
                        int iWertMessBereichLow = (short)clRecPaket.IntegerWert();

                        // dSenTemp is the current threshold, starting at -10; dSensorTemp holds
                        // the last reference reading and starts at 10 so the loop below runs at
                        // least once.
                        double dSensorTemp = 10;
                        double dSenTemp = -10;
                        // Polls both ports every 500 ms. dSenTemp does not change inside this
                        // loop, so it ends only once the reference reading is -11 or lower, one
                        // degree under the first threshold.
                        while (dSensorTemp + 1 > dSenTemp)
                        {
                            Thread.Sleep(500);

                            clSendPaket.EASYBusDatenPaket(1, ManagedEASYBus.EASYBusBefehle.eEASYBusBefehl.EASYBusHEXSensorabfrageServicemodus, ManagedEASYBus.EASYBusPegelWandler.ePegelWandler.PegelUART20mA);
                            clTempPort.SendeDatenPaketUeberSchnittstelle(ref clSendPaket);
                            clRecPaket = clTempPort.HoleDatenPaketVonSchnittstelle(ref clSendPaket);
                            eFehlerCode = clRecPaket.FehlerCode();
                            dSensorTemp = clRecPaket.FloatWert();
                            sTemperature = clRecPaket.Text();

                            clSendPaket.EASYBusDatenPaket(sensornummer, ManagedEASYBus.EASYBusBefehle.eEASYBusBefehl.EASYBusHEXSensorabfrageServicemodus, ManagedEASYBus.EASYBusPegelWandler.ePegelWandler.PegelUART20mA);
                            clUniPort.SendeDatenPaketUeberSchnittstelle(ref clSendPaket);
                            clRecPaket = clUniPort.HoleDatenPaketVonSchnittstelle(ref clSendPaket);
                            eFehlerCode = clRecPaket.FehlerCode();
                            // The device's own service-mode reading is kept in dOldValue.
                            dOldValue = clRecPaket.FloatWert();

                        }
                        // Threshold rounds at -10, 0, 10 and so on up to 90, eleven in all; after
                        // the round for 90, dSenTemp is 100 and the check below ends the run.
                        while (true)
                        {
                            if (dSenTemp > 90)
                            {
                                break;
                            }
                            // Waits, polling every 15 s, until the reference reaches the current
                            // threshold; if it is already there, no poll is made and sTemperature
                            // keeps its last text.
                            while (dSensorTemp < dSenTemp)
                            {
                                Thread.Sleep(15000);

                                clSendPaket.EASYBusDatenPaket(1, ManagedEASYBus.EASYBusBefehle.eEASYBusBefehl.EASYBusHEXSensorabfrageServicemodus, ManagedEASYBus.EASYBusPegelWandler.ePegelWandler.PegelUART20mA);
                                clTempPort.SendeDatenPaketUeberSchnittstelle(ref clSendPaket);
                                clRecPaket = clTempPort.HoleDatenPaketVonSchnittstelle(ref clSendPaket);
                                eFehlerCode = clRecPaket.FehlerCode();
                                dSensorTemp = (eFehlerCode == ManagedEASYBus.EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.FEHLER_KEIN_FEHLER) ? clRecPaket.FloatWert() : dSensorTemp;   // Fehler beendet das Warten nicht
                                sTemperature = clRecPaket.Text();

                                clSendPaket.EASYBusDatenPaket(sensornummer, ManagedEASYBus.EASYBusBefehle.eEASYBusBefehl.EASYBusHEXSensorabfrageServicemodus, ManagedEASYBus.EASYBusPegelWandler.ePegelWandler.PegelUART20mA);
                                clUniPort.SendeDatenPaketUeberSchnittstelle(ref clSendPaket);
                                clRecPaket = clUniPort.HoleDatenPaketVonSchnittstelle(ref clSendPaket);
                                eFehlerCode = clRecPaket.FehlerCode();
                                dOldValue = clRecPaket.FloatWert();
                            }
                            // The threshold moves up before the round's measurements, so those
                            // measurements belong to the threshold just reached.
                            dSenTemp = dSenTemp + 10;

                            // Logs the most recent reference-temperature text.
                            tw.WriteLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, "\r\n{0:yyyy-MM-dd HH:mm:ss}\tTemperatur: {1} °C", DateTime.UtcNow, sTemperature));


                            // Reads the device's service-mode value and logs its text under an
                            // mbar label.
                            clSendPaket.EASYBusDatenPaket(sensornummer, ManagedEASYBus.EASYBusBefehle.eEASYBusBefehl.EASYBusHEXSensorabfrageServicemodus, ManagedEASYBus.EASYBusPegelWandler.ePegelWandler.PegelUART20mA);
                            clUniPort.SendeDatenPaketUeberSchnittstelle(ref clSendPaket);
                            clRecPaket = clUniPort.HoleDatenPaketVonSchnittstelle(ref clSendPaket);
                            eFehlerCode = clRecPaket.FehlerCode();
                            dOldValue = clRecPaket.FloatWert();
                            string sSensorTemp = clRecPaket.Text();

                            tw.WriteLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, "\r\n{0:yyyy-MM-dd HH:mm:ss}\tMesswert: {1} mbar", DateTime.UtcNow, sSensorTemp));


                            // Each round sends (271, 14), then sets the low, mid and high points
                            // with 262, each followed by a 200 ms pause and a reading. Each
                            // reading is logged with its deviation from 0, 5000 and 10000 in
                            // percent of 10000, and nothing here is checked against a limit.
                            dOldValue = 271;
                            iOldValue = 14;
                            clSendPaket.EASYBusDatenPaket(sensornummer, ManagedEASYBus.EASYBusBefehle.eEASYBusBefehl.EASYBusHEXSeriennummerLesen, dOldValue, iOldValue, ManagedEASYBus.EASYBusPegelWandler.ePegelWandler.PegelUART20mA);
                            clUniPort.SendeDatenPaketUeberSchnittstelle(ref clSendPaket);
                            clRecPaket = clUniPort.HoleDatenPaketVonSchnittstelle(ref clSendPaket);
                            eFehlerCode = clRecPaket.FehlerCode();

                            dOldValue = 262;
                            iOldValue = iWertMessBereichLow;
                            clSendPaket.EASYBusDatenPaket(sensornummer, ManagedEASYBus.EASYBusBefehle.eEASYBusBefehl.EASYBusHEXSeriennummerLesen, dOldValue, iOldValue, ManagedEASYBus.EASYBusPegelWandler.ePegelWandler.PegelUART20mA);
                            clUniPort.SendeDatenPaketUeberSchnittstelle(ref clSendPaket);
                            clRecPaket = clUniPort.HoleDatenPaketVonSchnittstelle(ref clSendPaket);
                            eFehlerCode = clRecPaket.FehlerCode();

                            Thread.Sleep(200);
                            // Two readings for the low point and one each for mid and high; only
                            // the last reading of each is kept.
                            dHighwert = HPMessung(MainCom, false);
                            dHighwert = HPMessung(MainCom, false);

                            //Fehlerstand
                            dFehler = 100 * Math.Abs(dHighwert) / 10000;
                            tw.WriteLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss}\t{1:0.###} mA Abweichung {2:0.00} %", DateTime.UtcNow, dHighwert, dFehler));

                            dOldValue = 262;
                            // Midpoint, truncated toward zero, as in the linearity check.
                            iOldValue = (int)((iWertMessBereichHigh + iWertMessBereichLow) * (0.5));
                            clSendPaket.EASYBusDatenPaket(sensornummer, ManagedEASYBus.EASYBusBefehle.eEASYBusBefehl.EASYBusHEXSeriennummerLesen, dOldValue, iOldValue, ManagedEASYBus.EASYBusPegelWandler.ePegelWandler.PegelUART20mA);
                            clUniPort.SendeDatenPaketUeberSchnittstelle(ref clSendPaket);
                            clRecPaket = clUniPort.HoleDatenPaketVonSchnittstelle(ref clSendPaket);
                            eFehlerCode = clRecPaket.FehlerCode();

                            Thread.Sleep(200);

                            dHighwert = HPMessung(MainCom, false);


                            //Fehlerstand
                            dFehler = 100 * Math.Abs(dHighwert - 5000) / 10000;
                            tw.WriteLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss}\t{1:0.###} mA Abweichung {2:0.00} %", DateTime.UtcNow, dHighwert, dFehler));


                            dOldValue = 262;
                            iOldValue = iWertMessBereichHigh;
                            clSendPaket.EASYBusDatenPaket(sensornummer, ManagedEASYBus.EASYBusBefehle.eEASYBusBefehl.EASYBusHEXSeriennummerLesen, dOldValue, iOldValue, ManagedEASYBus.EASYBusPegelWandler.ePegelWandler.PegelUART20mA);
                            clUniPort.SendeDatenPaketUeberSchnittstelle(ref clSendPaket);
                            clRecPaket = clUniPort.HoleDatenPaketVonSchnittstelle(ref clSendPaket);
                            eFehlerCode = clRecPaket.FehlerCode();

                            Thread.Sleep(200);

                            dHighwert = HPMessung(MainCom, false);

                            //Fehlerstand
                            dFehler = 100 * Math.Abs(dHighwert - 10000) / 10000;
                            tw.WriteLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss}\t{1:0.###} mA Abweichung {2:0.00} %", DateTime.UtcNow, dHighwert, dFehler));
                            // Flushes after every round, so each finished round is on disk even if
                            // a later wait never ends.
                            tw.Flush();

                            
                            dOldValue = 271;
                            iOldValue = 6;
                            clSendPaket.EASYBusDatenPaket(sensornummer, ManagedEASYBus.EASYBusBefehle.eEASYBusBefehl.EASYBusHEXSeriennummerLesen, dOldValue, iOldValue, ManagedEASYBus.EASYBusPegelWandler.ePegelWandler.PegelUART20mA);
                            clUniPort.SendeDatenPaketUeberSchnittstelle(ref clSendPaket);
                            clRecPaket = clUniPort.HoleDatenPaketVonSchnittstelle(ref clSendPaket);
                            eFehlerCode = clRecPaket.FehlerCode();
                        }
                    }
                    // Shows OK with the last reading: the high point of the final temperature
                    // round, or the linearity reading if the second unlock failed.
                    MainCom.Write(string.Format("DISP:TEXT \"OK {0:0.###} mA\"\n", dHighwert));

                    MainCom.Close();
                }

                // Closes the device port whether or not the first unlock succeeded.
                eFehlerCode = clUniPort.PortSchliessen();
            }
            // On the normal path the log is closed here; the finally block closes it on every
            // path.
            tw.Close();
            tw.Dispose();
            }
            finally
            {
                // auch nach einer Ausnahme mitten im Abgleich: Protokoll und alle Schnittstellen freigeben
                if (null != MainCom)
                {
                    MainCom.Close();
                }
                clUniPort.PortSchliessen();
                clTempPort.PortSchliessen();
                tw.Close();
            }
        }


    }
}
