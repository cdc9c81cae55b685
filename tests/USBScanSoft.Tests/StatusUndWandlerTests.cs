/*
 * Tests a status text lookup from the resources and the listing of CP210x converters from the
 * registry. The second test writes a silabser Enum list and per-device PortName values under HKLM,
 * so it needs write access there. It removes both trees in finally.
 */
using System;
using Microsoft.Win32;
using ProgrammStatus;
using ProgrammStatus.StatusCode;
using SiLabs;
using Xunit;

namespace USBScanSoft.Tests
{
    public class StatusUndWandlerTests
    {
        [Fact]
        public void StatusTextKommtAusDerResxUndUnbekannterCodeWirft()
        {
            Assert.Equal("Aufzeichnung Gestartet", SprachAusgabe.Text(eStatusCode.AufzeichnungGestartet));
            // Throws<Exception> matches only the exact type Exception, so a derived exception type
            // would fail this check.
            Assert.Throws<Exception>(() => SprachAusgabe.Text(eStatusCode.ZyklusZeitGelesen));
        }

        [Fact]
        public void WandlerAuflistenFindetNurGDUSB1000UndDessenComPort()
        {
            const string strEnum = @"SYSTEM\CurrentControlSet\Services\silabser\Enum";
            const string strGDUSB = @"USB\VID_10C4&PID_EA60\G9ud1x0001";
            const string strAnderes = @"USB\VID_10C4&PID_EA60\G9uw1s0002";
            string[] arrPfade;

            // false suppresses the error if the key is absent; without the list the call must
            // report RegistryPfadNichtVorhanden.
            Registry.LocalMachine.DeleteSubKeyTree(strEnum, false);
            Assert.Equal(CP210x.e_FehlerMeldungen.RegistryPfadNichtVorhanden, CP210x.VorhandeneWandlerAuflisten(CP210x.e_DORTAREN_USB_Geräte.GDUSB_1000, out arrPfade));
            try
            {
                using (RegistryKey k = Registry.LocalMachine.CreateSubKey(strEnum))
                {
                    // Entry "0" holds the other device, so a result of only strGDUSB shows the
                    // list is filtered, not just read from the first entry.
                    k.SetValue("Count", 2, RegistryValueKind.DWord);
                    k.SetValue("0", strAnderes);
                    k.SetValue("1", strGDUSB);
                }
                foreach (var p in new[] { Tuple.Create(strGDUSB, "COM7"), Tuple.Create(strAnderes, "COM8") })
                {
                    using (RegistryKey k = Registry.LocalMachine.CreateSubKey(@"SYSTEM\CurrentControlSet\Enum\" + p.Item1 + @"\Device Parameters"))
                    {
                        k.SetValue("PortName", p.Item2);
                    }
                }

                Assert.Equal(CP210x.e_FehlerMeldungen.OK, CP210x.VorhandeneWandlerAuflisten(CP210x.e_DORTAREN_USB_Geräte.GDUSB_1000, out arrPfade));
                Assert.Equal(new[] { strGDUSB }, arrPfade);
                // COM7 from PortName yields 7, and the serial number is the last segment of the
                // device path.
                Assert.Equal(7, CP210x.ComPortNummer(arrPfade[0]));
                Assert.Equal("G9ud1x0001", CP210x.GeräteSerienNummer(arrPfade[0]));
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(strEnum, false);
                Registry.LocalMachine.DeleteSubKeyTree(@"SYSTEM\CurrentControlSet\Enum\USB", false);
            }
        }
    }
}
