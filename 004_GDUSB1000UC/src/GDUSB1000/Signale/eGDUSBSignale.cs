namespace GDUSB1000.Signale
{
    /// <summary>
    /// Signale des GDUSB1000, auf die Start- und Stoppbedingung einer Aufzeichnung schauen.
    /// Die Werte laufen ab 0 ohne Lücke (die ComboBoxen setzen SelectedIndex = (int)Wert).
    /// </summary>
    public enum eGDUSBSignale
    {
        /// <summary>
        /// This is the only member. Casting any other int to this enum still yields the AnzeigeWert
        /// text.
        /// </summary>
        AnzeigeWert = 0,    // Messwert des EASYBus-Sensormoduls
    }
}
