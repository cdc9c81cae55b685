namespace ManagedEASYBus.EASYBusStatusFlags
{
    /// <summary>
    /// Bits des Systemstatus (EASYBusBefehlStatusAbfrage); 0 = alles in Ordnung.
    /// </summary>
    public enum eStatusFlags
    {
        /// <summary>
        /// The bits can be set together, so test each one with a mask; comparing the whole value
        /// against a single member misses combined states.
        /// </summary>
        MaxAlarm = 0x0001,
        MinAlarm = 0x0002,
        MessBereichUeberschritten = 0x0004,
        MessBereichUnterschritten = 0x0008,
        SensorFehler = 0x0010,
        SystemFehler = 0x0020,
    }
}
