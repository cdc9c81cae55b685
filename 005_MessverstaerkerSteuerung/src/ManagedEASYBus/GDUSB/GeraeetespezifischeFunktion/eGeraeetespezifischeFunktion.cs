namespace ManagedEASYBus.GDUSB.GeraeetespezifischeFunktion
{
    /// <summary>
    /// Funktionsnummern des GDUSB1000 für den Befehl 0xFF8 (im FloatWert; +256 = schreiben).
    /// </summary>
    public enum eGeraeetespezifischeFunktion
    {
        ObserverModus = 89,                             // Zykluszeit in ms
        ObserverModusTiefpassfilterZeitkonstante = 90,  // Wert * 100
        ObserverModusSchwellWert1TriggerBei = 91,       // Rohwert = Schwelle * 10^Dezimalpunkt
        ObserverModusSchwellWert2TriggerBei = 92,
        ObserverModusSchwellWert3TriggerBei = 93,
        ObserverModusSchwellWert4TriggerBei = 94,
        ObserverModusZielZeitSetzen = 95,               // Stoppzeit in s
        ObserverModusStartBedingung = 96,
        ObserverModusStoppBedingung = 97,
        ObserverModusJSON = 98,                         // 0/1
    }
}
