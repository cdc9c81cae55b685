namespace GDUSB1000.StartBedingungen
{
    /// <summary>
    /// Startbedingungen einer Aufzeichnung. Die Werte laufen ab 0 ohne Lücke (SelectedIndex = (int)Wert)
    /// und werden als IntegerWert der Gerätefunktion ObserverModusStartBedingung übertragen.
    /// </summary>
    public enum eStartBedingungen
    {
        /// <summary>
        /// Order is significant: the int value is sent to the device and used as SelectedIndex, so
        /// reordering or inserting members changes what the device receives.
        /// </summary>
        NichtStarten = 0,   // keine Bedingung: sofort starten
        GößerAls,           // Signal > Schwellwert 1
        KleinerAls,         // Signal < Schwellwert 2
        Zwischen,           // Schwellwert 1 < Signal < Schwellwert 2
        Außerhalb,          // Signal < Schwellwert 1 oder Signal > Schwellwert 2
        kein,               // keine Bedingung (Tracheostoma-Modus): sofort starten
    }
}
