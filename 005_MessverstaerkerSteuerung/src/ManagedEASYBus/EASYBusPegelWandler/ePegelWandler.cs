namespace ManagedEASYBus.EASYBusPegelWandler
{
    /// <summary>
    /// Pegelwandler zwischen PC und EASYBus. Geht nicht in den Rahmen ein.
    /// </summary>
    public enum ePegelWandler
    {
        EASYBusPegelWandlerEASYBus = 0,
        Sendepegel_EASY_BUS = EASYBusPegelWandlerEASYBus,
        PegelUART20mA = 1,
        RS232 = 2,
        GGT40 = 3,
        FUNKMODUL_SENDEN = 4,
        Nicht_Vorhanden = 5,
    }
}
