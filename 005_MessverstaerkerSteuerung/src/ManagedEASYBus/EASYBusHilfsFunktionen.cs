namespace ManagedEASYBus
{
    public static class EASYBusHilfsFunktionen
    {
        /// <summary>
        /// Wert als Text mit so vielen Nachkommastellen, wie die Dezimalpunktposition angibt.
        /// </summary>
        public static string FloatAlsTextGenerieren(double indblWert, int ini32DezimalPunktPosition)
        {
            return indblWert.ToString("F" + ini32DezimalPunktPosition);
        }
    }
}
