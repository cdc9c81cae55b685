/*
 * Formats 32-bit serial numbers as split hexadecimal text and wraps one in a device identity
 * printed as a fixed device name plus that text.
 */
namespace ManagedEASYBus.EASYBusSerienNummern
{
    /// <summary>
    /// Seriennummern als Text: die 32 Bit hexadezimal, 3 + 5 Stellen (0xA0900017 -> "A09 00017").
    /// </summary>
    public static class clEASYBusSerienNummern
    {
        public static string SerienNummerAlsString(uint inui32SerienNummer)
        {
            // The top 12 bits become three hex digits and the low 20 bits five, both zero-padded:
            // 0x00100005 gives "001 00005".
            return string.Format("{0:X3} {1:X5}", inui32SerienNummer >> 20, inui32SerienNummer & 0xFFFFF);
        }

        public static string ToEASYBusSerialNumber(int ini32SerienNummer)
        {
            // unchecked keeps the bit pattern, so -1 becomes 0xFFFFFFFF and prints "FFF FFFFF".
            return SerienNummerAlsString(unchecked((uint)ini32SerienNummer));
        }
    }

    /// <summary>
    /// Kennzeichnung eines Gerätes über seine Seriennummer.
    /// </summary>
    public class clGeräteIdentifikation
    {
        private uint privui32SerienNummer;

        public clGeräteIdentifikation(uint inui32SerienNummer)
        {
            privui32SerienNummer = inui32SerienNummer;
        }

        public uint SerienNummer
        {
            get { return privui32SerienNummer; }
        }

        public string GeräteBezeichnung
        {
            // Every instance reports GDUSB1000, whatever its serial number.
            get { return "GDUSB1000"; }
        }

        public string SerienNummerText
        {
            get { return clEASYBusSerienNummern.SerienNummerAlsString(privui32SerienNummer); }
        }

        public override string ToString()
        {
            return GeräteBezeichnung + " " + SerienNummerText;
        }
    }
}
