namespace ManagedEASYBus.EASYBusMessArten
{
    /// <summary>
    /// Messarten eines EASYBus-Sensormoduls; der Wert ist der Messartcode, den das Modul als IntegerWert liefert.
    /// ZeitPunktSkale und ZeitWertPaare kennzeichnen die Zeitachse eines Diagramms.
    /// </summary>
    public enum eEASYBusMessArten
    {
        Unbekannt = 0,
        Temperatur = 1,
        AbsolutDruck = 2,
        Abstand = 3,
        Strom = 4,
        Spannung = 5,
        Strömung = 6,
        Widerstand = 7,
        Lichtstärke = 8,
        Zeit = 9,
        Geschwindigkeit = 10,
        RelativeLuftfeuchtigkeit = 11,
        rHWert = 12,
        pHWert = 13,
        SauerstoffSättigungGelöst = 14,
        Leistung = 15,
        LautstärkePegel = 16,
        Gewicht = 17,
        PPM = 18,
        ZeitPunktSkale = 19,
        ZeitWertPaare = 20,

        // Andere Schreibweise
        Unbekannte_MessArt = Unbekannt,
    }
}
