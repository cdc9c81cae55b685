/*
 * Reads a device's stored calibration and user values over an EASYBus serial link into a text file
 * for that device. It also takes one reading from an instrument driven by SCPI-style text commands
 * on a second serial port. The first method opens interface 1 at 4800 baud and reads the device
 * number from address 1. It uses that number to enable internal programming, then sends a fixed
 * sequence of read commands to address 0xFD and writes one semicolon-separated line per reply. The
 * second method paces its commands by polling the DSR line, caps each wait with a stopwatch, and
 * returns the parsed reading scaled by 1000. The two methods share no state.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Globalization;
using System.Data.SQLite;
using ManagedEASYBus;
using EASYBusBefehle = ManagedEASYBus.EASYBusBefehle;
using EASYBusPegelWandler = ManagedEASYBus.EASYBusPegelWandler;
using EASYBusFehlerMeldungen = ManagedEASYBus.EASYBusFehlerMeldungen;

namespace USBMehrfachAusleseSoftware
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {

        /// <summary>
        /// Returns no status. If the port cannot be opened, nothing is read. Exceptions from the
        /// file or the link propagate once the finally block has closed the port.
        /// </summary>
        public void WerksUndUserDatenSichern()
        {
            clEASYBusDatenPaket TXPaket = new clEASYBusDatenPaket();
            clEASYBusDatenPaket RXPaket = new clEASYBusDatenPaket();
            int iIntegerWert = 0;
            double dbFloatWert = 0;

            clEASYBusKommunikation clKommunikation = new ManagedEASYBus.clEASYBusKommunikation();
            // The baud rate is set before the interface is initialised and opened, and interface
            // number 1 is fixed.
            clKommunikation.BaudRate(4800);
            clKommunikation.InitialisiereSerielleSchnittstelle(1);
            EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen eFehler = clKommunikation.PortOeffnen();

            // The returned code and the port state must both agree before any traffic is sent;
            // otherwise the method returns without reading or closing anything.
            if ((eFehler == ManagedEASYBus.EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.FehlerKeinFehler) && (clKommunikation.ComPortIstGeoeffnet()))
            {
                try
                {
                //Hardware-Version, MPNr auslesen
                iIntegerWert = 0;
                dbFloatWert = 0;
                iIntegerWert = 0;
                // This request goes to address 1 with a zero payload. The reply's integer field is
                // taken as the device number, which is used for both the enable step and the file
                // name.
                TXPaket.EASYBusDatenPaket(1,
                                    EASYBusBefehle.eEASYBusBefehl.BefReadSavedProperties,
                                    dbFloatWert,
                                    iIntegerWert,
                                    EASYBusPegelWandler.ePegelWandler.RS232);
                clKommunikation.SendeDatenPaketUeberSchnittstelle(ref TXPaket);

                RXPaket = clKommunikation.HoleDatenPaketVonSchnittstelle(ref TXPaket);
                eFehler = RXPaket.FehlerCode();

                int iMPNr;
                iMPNr = RXPaket.IntegerWert();

                // Only this result decides whether the reads run. The device number and a fixed
                // constant are passed to the link object. On any code other than no-error, control
                // goes straight to closing the port.
                eFehler = clKommunikation.InterneProgrammierungFreigeben(iMPNr, 0xFFFFFFFD);
                if (eFehler == ManagedEASYBus.EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.FehlerKeinFehler)
                {

                    dbFloatWert = 0;
                    iIntegerWert = 0;
                    // From here every request goes to address 0xFD. The reply to this first
                    // request is fetched but not written to the file.
                    TXPaket.EASYBusDatenPaket(0xFD,
                                        EASYBusBefehle.eEASYBusBefehl.BefReadSavedProperties,
                                        dbFloatWert,
                                        iIntegerWert,
                                        EASYBusPegelWandler.ePegelWandler.RS232);
                    clKommunikation.SendeDatenPaketUeberSchnittstelle(ref TXPaket);

                    RXPaket = clKommunikation.HoleDatenPaketVonSchnittstelle(ref TXPaket);
                    eFehler = RXPaket.FehlerCode();
                    // Creates one file per device in a fixed folder, named from its number
                    // converted to serial-number text. The writer replaces any existing file of
                    // that name, and the using block flushes and closes it before the port is
                    // closed.
                    using (System.IO.StreamWriter sw = new System.IO.StreamWriter(string.Format(@"C:\GMUD MP Daten\{0}.dat", ManagedEASYBus.EASYBusSerienNummern.clEASYBusSerienNummern.ToEASYBusSerialNumber(iMPNr))))
                    {
                        //Heizung an SAE1a=Nein auslesen
                        dbFloatWert = 0;
                        iIntegerWert = 0;
                        TXPaket.EASYBusDatenPaket(0xFD,
                                            EASYBusBefehle.eEASYBusBefehl.BefReadTemperaturSteuerungAEIN,
                                            dbFloatWert,
                                            iIntegerWert,
                                            EASYBusPegelWandler.ePegelWandler.RS232);
                        clKommunikation.SendeDatenPaketUeberSchnittstelle(ref TXPaket);

                        RXPaket = clKommunikation.HoleDatenPaketVonSchnittstelle(ref TXPaket);
                        eFehler = RXPaket.FehlerCode();
                        // The format uses only placeholders 1 and 2, so the error code passed as
                        // argument 0 never appears. Each line holds the integer and float fields;
                        // invariant formatting keeps a dot as the decimal separator, e.g. 12;3.5.
                        sw.WriteLine(string.Format(NumberFormatInfo.InvariantInfo, "{1};{2}", (int)RXPaket.FehlerCode(), RXPaket.IntegerWert(), RXPaket.FloatWert()));
                        //Heizung an SAE1a=Ja auslesen
                        dbFloatWert = 0;
                        iIntegerWert = 0;
                        TXPaket.EASYBusDatenPaket(0xFD,
                                            EASYBusBefehle.eEASYBusBefehl.BefReadTemperaturSteuerungAAUS,
                                            dbFloatWert,
                                            iIntegerWert,
                                            EASYBusPegelWandler.ePegelWandler.RS232);
                        clKommunikation.SendeDatenPaketUeberSchnittstelle(ref TXPaket);

                        RXPaket = clKommunikation.HoleDatenPaketVonSchnittstelle(ref TXPaket);
                        eFehler = RXPaket.FehlerCode();
                        sw.WriteLine(string.Format(NumberFormatInfo.InvariantInfo, "{1};{2}", (int)RXPaket.FehlerCode(), RXPaket.IntegerWert(), RXPaket.FloatWert()));

                        //Heizung  auslesen
                        for (int Index = 8; Index < 30; Index++)
                        {
                            // The loop index travels in the float field as the selector, running 8
                            // through 29 for 22 lines. The integer field stays 0 from the earlier
                            // reset.
                            dbFloatWert = Index;
                            TXPaket.EASYBusDatenPaket(0xFD,
                                            EASYBusBefehle.eEASYBusBefehl.BefUserOffset,
                                            dbFloatWert,
                                            iIntegerWert,
                                            EASYBusPegelWandler.ePegelWandler.RS232);
                            clKommunikation.SendeDatenPaketUeberSchnittstelle(ref TXPaket);

                            RXPaket = clKommunikation.HoleDatenPaketVonSchnittstelle(ref TXPaket);
                            eFehler = RXPaket.FehlerCode();
                            // Writes the index and the reply integer cut to 16 bits by the short
                            // cast, so a reply of 65535 is written as -1.
                            sw.WriteLine(string.Format(NumberFormatInfo.InvariantInfo, "{1};{2}", (int)RXPaket.FehlerCode(), Index, (short)RXPaket.IntegerWert()));
                        }

                        //Heizung  auslesen
                        for (int Index = 0; Index <= 8; Index++)
                        {
                            // Same pattern with indexes 0 through 8 inclusive, giving 9 lines.
                            dbFloatWert = Index;
                            TXPaket.EASYBusDatenPaket(0xFD,
                                                EASYBusBefehle.eEASYBusBefehl.BefReadStromSensor,
                                                dbFloatWert,
                                                iIntegerWert,
                                                EASYBusPegelWandler.ePegelWandler.RS232);
                            clKommunikation.SendeDatenPaketUeberSchnittstelle(ref TXPaket);

                            RXPaket = clKommunikation.HoleDatenPaketVonSchnittstelle(ref TXPaket);
                            eFehler = RXPaket.FehlerCode();
                            sw.WriteLine(string.Format(NumberFormatInfo.InvariantInfo, "{1};{2}", (int)RXPaket.FehlerCode(), Index, (short)RXPaket.IntegerWert()));
                        }

                        //Heizung an SAE1a=Nein auslesen
                        dbFloatWert = 0;
                        iIntegerWert = 0;
                        // The two temperature-control reads are repeated here, so the file holds
                        // them twice: as its first two lines and again after the 31 loop lines.
                        TXPaket.EASYBusDatenPaket(0xFD,
                                            EASYBusBefehle.eEASYBusBefehl.BefReadTemperaturSteuerungAEIN,
                                            dbFloatWert,
                                            iIntegerWert,
                                            EASYBusPegelWandler.ePegelWandler.RS232);
                        clKommunikation.SendeDatenPaketUeberSchnittstelle(ref TXPaket);

                        RXPaket = clKommunikation.HoleDatenPaketVonSchnittstelle(ref TXPaket);
                        eFehler = RXPaket.FehlerCode();
                        sw.WriteLine(string.Format(NumberFormatInfo.InvariantInfo, "{1};{2}", (int)RXPaket.FehlerCode(), RXPaket.IntegerWert(), RXPaket.FloatWert()));
                        //Heizung an SAE1a=Ja auslesen
                        dbFloatWert = 0;
                        iIntegerWert = 0;
                        TXPaket.EASYBusDatenPaket(0xFD,
                                            EASYBusBefehle.eEASYBusBefehl.BefReadTemperaturSteuerungAAUS,
                                            dbFloatWert,
                                            iIntegerWert,
                                            EASYBusPegelWandler.ePegelWandler.RS232);
                        clKommunikation.SendeDatenPaketUeberSchnittstelle(ref TXPaket);

                        RXPaket = clKommunikation.HoleDatenPaketVonSchnittstelle(ref TXPaket);
                        eFehler = RXPaket.FehlerCode();
                        sw.WriteLine(string.Format(NumberFormatInfo.InvariantInfo, "{1};{2}", (int)RXPaket.FehlerCode(), RXPaket.IntegerWert(), RXPaket.FloatWert()));

                        //Offset P0 auslesen
                        dbFloatWert = 0;
                        iIntegerWert = 0;
                        // This and the next read form the last two lines. Each file therefore
                        // holds 37 lines: 2 + 22 + 9 + 2 + 2.
                        TXPaket.EASYBusDatenPaket(0xFD,
                                            EASYBusBefehle.eEASYBusBefehl.BefReadStromOffsetTemp,
                                            dbFloatWert,
                                            iIntegerWert,
                                            EASYBusPegelWandler.ePegelWandler.RS232);
                        clKommunikation.SendeDatenPaketUeberSchnittstelle(ref TXPaket);

                        RXPaket = clKommunikation.HoleDatenPaketVonSchnittstelle(ref TXPaket);
                        eFehler = RXPaket.FehlerCode();
                        sw.WriteLine(string.Format(NumberFormatInfo.InvariantInfo, "{1};{2}", (int)RXPaket.FehlerCode(), RXPaket.IntegerWert(), RXPaket.FloatWert()));

                        //Offset P100 auslesen
                        dbFloatWert = 0;
                        iIntegerWert = 0;
                        TXPaket.EASYBusDatenPaket(0xFD,
                                            EASYBusBefehle.eEASYBusBefehl.BefReadStromSpanTemp,
                                            dbFloatWert,
                                            iIntegerWert,
                                            EASYBusPegelWandler.ePegelWandler.RS232);
                        clKommunikation.SendeDatenPaketUeberSchnittstelle(ref TXPaket);

                        RXPaket = clKommunikation.HoleDatenPaketVonSchnittstelle(ref TXPaket);
                        eFehler = RXPaket.FehlerCode();
                        sw.WriteLine(string.Format(NumberFormatInfo.InvariantInfo, "{1};{2}", (int)RXPaket.FehlerCode(), RXPaket.IntegerWert(), RXPaket.FloatWert()));
                    }
                }

                }
                finally
                {
                // auch wenn der Datenordner fehlt oder ein Lesen scheitert
                eFehler = clKommunikation.PortSchliessen();
                }
            }
        }

        /// <summary>
        /// Sends one measurement query, handshakes on DSR around each exchange, and returns the
        /// reading times 1000. inbInit chooses the query: true sends MEAS:VOLT:DC?, false sends
        /// READ?. Every wait ends on its stopwatch limit without raising an error, so the worst
        /// case before returning is over 3.1 s. The only error thrown here is for an unparsable
        /// reply. The port must already be open, and Thread.Sleep blocks the calling thread
        /// throughout.
        /// </summary>
        public double HPMessung(System.IO.Ports.SerialPort HPSerialPort,
                            bool inbInit)
        {
            System.Diagnostics.Stopwatch clStopper = new System.Diagnostics.Stopwatch();

            // Clears the instrument's status first. The 10 ms pause comes before DSR is polled.
            HPSerialPort.Write("*CLS\n");
            System.Threading.Thread.Sleep(10);

            bool blDsrGesetzt = false;
            clStopper.Start();
            // Waits up to 750 ms for DSR to be asserted; on timeout the code carries on
            // regardless.
            while (!blDsrGesetzt)
            {
                blDsrGesetzt = HPSerialPort.DsrHolding;
                System.Threading.Thread.Sleep(10);
                if (clStopper.ElapsedMilliseconds > 750)
                {
                    break;
                }
            }

            clStopper.Restart();
            if (inbInit)
            {
                HPSerialPort.Write("MEAS:VOLT:DC?\n");
            }
            else
            {
                HPSerialPort.Write("READ?\n");
            }
            // Two-step handshake: wait up to 50 ms for DSR to drop after the command, then up to
            // 750 ms for it to rise again before reading. If DSR never drops, the first loop
            // simply times out.
            blDsrGesetzt = HPSerialPort.DsrHolding;
            while (blDsrGesetzt)
            {
                blDsrGesetzt = HPSerialPort.DsrHolding;
                System.Threading.Thread.Sleep(2);
                if (clStopper.ElapsedMilliseconds > 50)
                {
                    break;
                }
            }

            blDsrGesetzt = false;
            clStopper.Restart();
            while (!blDsrGesetzt)
            {
                blDsrGesetzt = HPSerialPort.DsrHolding;
                System.Threading.Thread.Sleep(2);
                if (clStopper.ElapsedMilliseconds > 750)
                {
                    break;
                }
            }

            // ReadExisting returns only what is already buffered, so a reply still arriving is cut
            // off and then fails the parse below.
            string str = HPSerialPort.ReadExisting();
            clStopper.Restart();
            // The event status query uses the same handshake. Its reply is read and discarded,
            // which empties the receive buffer before the next call.
            HPSerialPort.Write("*ESR?\n");

            blDsrGesetzt = HPSerialPort.DsrHolding;
            while (blDsrGesetzt)
            {
                blDsrGesetzt = HPSerialPort.DsrHolding;
                System.Threading.Thread.Sleep(2);
                if (clStopper.ElapsedMilliseconds > 50)
                {
                    break;
                }
            }

            blDsrGesetzt = false;
            clStopper.Restart();
            while (!blDsrGesetzt)
            {
                blDsrGesetzt = HPSerialPort.DsrHolding;
                System.Threading.Thread.Sleep(2);
                if (clStopper.ElapsedMilliseconds > 750)
                {
                    break;
                }
            }

            HPSerialPort.ReadExisting();
            // Line endings are removed before parsing; the parse flags accept other surrounding
            // whitespace.
            str = str.Replace("\r\n", "");
            double I = 0;
            // Invariant culture with exponent support accepts replies such as +1.23456E-02, which
            // parses to 0.0123456.
            if (!double.TryParse(str, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite |
                                      NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingSign |
                                      NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands |
                                      NumberStyles.AllowExponent, NumberFormatInfo.InvariantInfo,
                                      out I))
            {
                // Messgerät aus, abgesteckt oder Antwort unlesbar: kein Messwert
                throw new Exception(string.Format("Keine gültige Antwort des Messgeräts: \"{0}\"", str));
            }
            // Scales by 1000 for both display and return: 0.0123456 becomes 12.3456.
            I *= 1000;

            clStopper.Restart();
            // Sends the value with three decimals and a dot separator to the instrument's display,
            // for example I: 12.346 mA.
            HPSerialPort.Write(string.Format(NumberFormatInfo.InvariantInfo, "DISP:TEXT \"I: {0:0.000} mA\"\n", I));
            // blDsrGesetzt still holds the outcome of the previous wait. This drop-wait runs only
            // if DSR came up after the status query, and is skipped after a timeout.
            while (blDsrGesetzt)
            {
                blDsrGesetzt = HPSerialPort.DsrHolding;
                System.Threading.Thread.Sleep(2);
                if (clStopper.ElapsedMilliseconds > 50)
                {
                    break;
                }
            }

            blDsrGesetzt = false;
            clStopper.Restart();
            while (!blDsrGesetzt)
            {
                blDsrGesetzt = HPSerialPort.DsrHolding;
                System.Threading.Thread.Sleep(2);
                if (clStopper.ElapsedMilliseconds > 750)
                {
                    break;
                }
            }

            // Returns the scaled value; the display step does not change it.
            return I;
        }
    }
}
