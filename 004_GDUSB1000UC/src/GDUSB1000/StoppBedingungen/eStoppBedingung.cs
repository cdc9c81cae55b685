namespace GDUSB1000.StoppBedingungen
{
    /// <summary>
    /// Stoppbedingungen einer Aufzeichnung. Die Werte laufen ab 0 ohne Lücke (SelectedIndex = (int)Wert)
    /// und werden als IntegerWert der Gerätefunktion ObserverModusStoppBedingung übertragen.
    /// </summary>
    public enum eStoppBedingung
    {
        /// <summary>
        /// Order is significant: the int value is sent to the device and used as SelectedIndex. New
        /// members belong at the end so the existing values 0 to 7 keep their meaning.
        /// </summary>
        NichtStoppen = 0,               // nur manueller Stopp
        NichtStoppen_manuellerStopp,    // Stopp nach der Stoppzeit (Schwellwert 5) oder manuell
        GößerAls,                       // Signal > Schwellwert 3
        KleinerAls,                     // Signal < Schwellwert 4
        Zwischen,                       // Schwellwert 3 < Signal < Schwellwert 4
        Außerhalb,                      // Signal < Schwellwert 3 oder Signal > Schwellwert 4
        kein,                           // keine Bedingung (Tracheostoma-Modus): nur manueller Stopp
        LaengeNach5Sekunden,            // Stopp nach der Stoppzeit (Schwellwert 5)
    }
}
