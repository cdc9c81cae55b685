/*
 * Checks that the error and status texts of both libraries switch language together once the
 * culture of both generated resource classes is set. Afterwards it clears that shared static
 * culture again.
 */
using System.Globalization;
using ManagedEASYBus.EASYBusFehlerMeldungen;
using ProgrammStatus.StatusCode;
using Xunit;
using FehlerText = ManagedEASYBus.EASYBusFehlerMeldungen.SprachAusgabe;
using StatusText = ProgrammStatus.SprachAusgabe;

namespace USBScanSoft.Tests
{
    /// <summary>Sprachumschaltung: die Texte der Bibliotheken kommen aus den Satelliten en-US\*.resources.dll.</summary>
    public class SprachenTests
    {
        /// <summary>
        /// Sets the same culture on both resource classes; null removes the override, so lookups
        /// fall back to the thread's UI culture.
        /// </summary>
        private static void SpracheSetzen(string instrSprache)
        {
            CultureInfo ciSprache = instrSprache == null ? null : new CultureInfo(instrSprache);
            ManagedEASYBus.Properties.Resources.Culture = ciSprache;
            ProgrammStatus.Properties.Resources.Culture = ciSprache;
        }

        [Fact]
        public void FehlerUndStatusTexteFolgenDerGewaehltenSprache()
        {
            try
            {
                SpracheSetzen("en-US");
                Assert.Equal("Sensor module does not respond", FehlerText.Text(eEASYBusFehlerMeldungen.SensormodulAntwortetNicht));
                Assert.Equal("Recording started", StatusText.Text(eStatusCode.AufzeichnungGestartet));

                SpracheSetzen("de-DE");
                Assert.Equal("Sensormodul antwortet nicht", FehlerText.Text(eEASYBusFehlerMeldungen.SensormodulAntwortetNicht));
                Assert.Equal("Aufzeichnung Gestartet", StatusText.Text(eStatusCode.AufzeichnungGestartet));
            }
            finally
            {
                // Runs even when an assertion fails, because Culture is static and would otherwise
                // carry over into other tests in the process.
                SpracheSetzen(null);
            }
        }
    }
}
