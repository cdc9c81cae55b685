using System;
using ManagedEASYBus.EASYBusBefehle;
using ManagedEASYBus.EASYBusFehlerMeldungen;
using ManagedEASYBus.EASYBusPegelWandler;

namespace ManagedEASYBus
{
    /// <summary>
    /// Ein EASYBus-Datenpaket (Anfrage oder Antwort) im Rahmenformat des Busses, aus 3-Byte-Blöcken [x, y, c]:
    /// auf der Leitung steht x invertiert (255 - x), y unverändert, c = NICHT CRC-8 (Polynom 0x07, Startwert 0)
    /// über die zwei Leitungsbytes. Ein Datenwort ist x &lt;&lt; 8 | y (x zurückgerechnet).
    /// Kopfblock: x = Adresse (255 = an alle), y = Code &lt;&lt; 4 | Priorität &lt;&lt; 3 | Länge &lt;&lt; 1 | Richtung
    /// (0 Anfrage, 1 Antwort); Länge = Anzahl der Blöcke nach dem Kopf (0, 1, 2; 3 = mehr, siehe BloeckeNachKopf).
    /// Ein kurzer Befehl (unter 16) ist der Code selbst; ein langer (0xF00 + f) hat Code 15 und im Block nach dem Kopf
    /// [f, 0], den die Antwort wiederholt. Danach die Werte:
    /// - 16 Bit (ein Wort): Dezimalstellen = oberste zwei Bits, Wert = untere 14 Bits - 2048;
    /// - 32 Bit (zwei Worte): Dezimalstellen = oberste fünf Bits - 15, Wert = untere 27 Bits mit Vorzeichen (Bit 26)
    ///   + 0x02000000;
    /// - Fehler statt Wert: untere 14 Bits ab 16352 bzw. untere 27 Bits ab 0x07F5E100 + 16352; n = der Teil über
    ///   der Grenze, FloatWert = 100000000 + n (100000001 = kein Sensor);
    /// - ganzzahlige Antworten (Seriennummer, Status, Einheit, Bezeichner, ...) tragen ihre Worte unverändert.
    /// Eine Anfrage mit Werten trägt FloatWert als 32-Bit-Wert und IntegerWert als 32 Bit unverändert, ebenso die
    /// Antwort auf die gerätespezifische Funktion 0xFF8 (Unterfunktion und Wert).
    /// Beispiel: FE 05 26 | 71 00 48 | F6 6E 98 = Antwort von Adresse 1 auf Code 0: 24.14 mit 2 Dezimalstellen.
    /// </summary>
    public class clEASYBusDatenPaket : IDisposable
    {
        /// <summary>
        /// Fourteen-bit raw values from this limit up to 16383 carry an error number instead of a
        /// measurement. Example: raw 16353 gives n = 1 and FloatWert 100000001.
        /// </summary>
        private const int privi32FehlerGrenze16 = 16352;
        /// <summary>
        /// Twenty-seven-bit raw values at or above this limit are error numbers. n is the raw value
        /// minus this limit, the same rule as for 16-bit values.
        /// </summary>
        private const int privi32FehlerGrenze32 = 0x07F5E100 + privi32FehlerGrenze16;

        // Befehle, deren Antwort ein Wert mit Dezimalstellen ist; alle anderen antworten ganzzahlig
        private static readonly eEASYBusBefehl[] privKommaWertBefehle =
        {
            eEASYBusBefehl.ACHTUNG_NUR_TEST_Messe_in_V_A, (eEASYBusBefehl)6, (eEASYBusBefehl)7,
            eEASYBusBefehl.EASYBusBefehlMessBereichMinAbfragen, eEASYBusBefehl.EASYBusBefehlMessBereichMaxAbfragen,
            eEASYBusBefehl.EASYBusBefehlAnzeigeBereichMinAbfragen, eEASYBusBefehl.EASYBusBefehlAnzeigeBereichMaxAbfragen,
            eEASYBusBefehl.EASYBusBefehlAnzeigeBereichMinSetzen, eEASYBusBefehl.EASYBusBefehlAnzeigeBereichMaxSetzen,
            eEASYBusBefehl.EASYBusBefehlNullLinieOffsetAbfragen, eEASYBusBefehl.EASYBusBefehlNullLinieOffsetSetzen,
            eEASYBusBefehl.EASYBusBefehlSkalierungsFaktorAbfragen, eEASYBusBefehl.EASYBusBefehlSkalierungsFaktorSetzen,
        };

        private byte[] privDatenBytes = new byte[0];
        private eEASYBusFehlerMeldungen privFehlerCode = eEASYBusFehlerMeldungen.OK;

        /// <summary>Anfrage ohne Wert (nur Befehl).</summary>
        public void EASYBusDatenPaket(byte inui8Adresse, eEASYBusBefehl inBefehl, ePegelWandler inPegelWandler)
        {
            RahmenBilden(inui8Adresse, inBefehl, new ushort[0]);
        }

        /// <summary>Anfrage mit FloatWert und IntegerWert.</summary>
        public void EASYBusDatenPaket(byte inui8Adresse, eEASYBusBefehl inBefehl, double indblFloatWert, int ini32IntegerWert, ePegelWandler inPegelWandler)
        {
            uint ui32FloatWert = Wort32AusKommaWert(indblFloatWert);
            uint ui32IntegerWert = unchecked((uint)ini32IntegerWert);
            // High word first, for both values.
            RahmenBilden(inui8Adresse, inBefehl, new ushort[] { (ushort)(ui32FloatWert >> 16), (ushort)ui32FloatWert,
                                                               (ushort)(ui32IntegerWert >> 16), (ushort)ui32IntegerWert });
        }

        /// <summary>Paket aus empfangenen Bytes: übernimmt die Bytes und ermittelt die Antwort.</summary>
        public void EASYBusDatenPaket(byte[] inarrBytes, sbyte ini8Anzahl)
        {
            // The earlier bytes are discarded so the packet holds only the bytes given here.
            privDatenBytes = new byte[0];
            BytesHinzufuegen(inarrBytes, ini8Anzahl);
            AntwortErmitteln();
        }

        /// <summary>Hängt Bytes an; die Werte werden aus den Bytes gelesen, der FehlerCode erst mit AntwortErmitteln.</summary>
        public void BytesHinzufuegen(byte[] inarrBytes, sbyte ini8Anzahl)
        {
            int i32Alt = privDatenBytes.Length;
            // Only the first ini8Anzahl bytes of inarrBytes are taken, so one call adds at most
            // 127 bytes.
            Array.Resize(ref privDatenBytes, i32Alt + ini8Anzahl);
            Array.Copy(inarrBytes, 0, privDatenBytes, i32Alt, ini8Anzahl);
        }

        /// <summary>Prüft die Bytes als Antwort und setzt den FehlerCode.</summary>
        public eEASYBusFehlerMeldungen AntwortErmitteln()
        {
            privFehlerCode = eEASYBusFehlerMeldungen.OK;
            // Every complete block is checked before the length, and the first bad check byte ends
            // the check. Bytes of an incomplete trailing block are not checked here.
            for (int i = 0; i < Bloecke(); i++)
            {
                if (privDatenBytes[3 * i + 2] != PruefByte(privDatenBytes[3 * i], privDatenBytes[3 * i + 1]))
                {
                    privFehlerCode = eEASYBusFehlerMeldungen.CRCCodeFalsch;
                    return privFehlerCode;
                }
            }
            double dblWert;
            int i32Integer;
            // An empty packet, a partial block, or a block count that differs from the header in
            // either direction all count as a wrong length.
            if (Bloecke() == 0 || privDatenBytes.Length % 3 != 0 || FehlendeBloecke() != 0)
            {
                privFehlerCode = eEASYBusFehlerMeldungen.FalscheNachrichtenLaenge;
            }
            else if (WertDekodieren(out dblWert, out i32Integer))
            {
                // Only the exact KeinSensor value maps to a missing sensor; every other error
                // number is reported as an error code.
                privFehlerCode = (dblWert == (double)eEASYBusFliessPunktFehlerMeldungen.KeinSensor)
                    ? eEASYBusFehlerMeldungen.Sensor_nicht_vorhanden
                    : eEASYBusFehlerMeldungen.RueckgabewertIstFehlercode;
            }
            return privFehlerCode;
        }

        public eEASYBusFehlerMeldungen FehlerCode()
        {
            return privFehlerCode;
        }

        public void FehlerCode(eEASYBusFehlerMeldungen inFehlerCode)
        {
            privFehlerCode = inFehlerCode;
        }

        public byte Adresse()
        {
            // An empty packet yields 255.
            return (byte)(255 - (privDatenBytes.Length > 0 ? privDatenBytes[0] : 0));
        }

        public eEASYBusBefehl EASYBusBefehl()
        {
            int i32Code = Code();
            // A long command is 0xF00 combined with f from the upper byte of block 1. Without a
            // function block this yields 0xF00.
            return (eEASYBusBefehl)(i32Code < 15 ? i32Code : 0xF00 | (Bloecke() > 1 ? Wort(1) >> 8 : 0));
        }

        public double FloatWert()
        {
            double dblWert;
            int i32Integer;
            // The value is decoded again from the bytes on every call. On an error this returns
            // 100000000 + n instead of a measurement.
            WertDekodieren(out dblWert, out i32Integer);
            return dblWert;
        }

        public int IntegerWert()
        {
            double dblWert;
            int i32Integer;
            WertDekodieren(out dblWert, out i32Integer);
            return i32Integer;
        }

        /// <summary>Der Messwert als Text (mit IntegerWert als Dezimalpunktposition) oder der Fehlertext.</summary>
        public string Text()
        {
            // The error code changes only through AntwortErmitteln, RahmenBilden or the setter.
            // After BytesHinzufuegen, call AntwortErmitteln before relying on this branch.
            if (privFehlerCode == eEASYBusFehlerMeldungen.OK)
            {
                return EASYBusHilfsFunktionen.FloatAlsTextGenerieren(FloatWert(), IntegerWert());
            }
            return SprachAusgabe.Text(privFehlerCode, FloatWert());
        }

        public byte[] DatenBytes()
        {
            // This returns a copy, so changing it leaves the packet unchanged.
            return (byte[])privDatenBytes.Clone();
        }

        public int AnzahlDerVorhandeneDatenBytes()
        {
            return privDatenBytes.Length;
        }

        /// <summary>Das Paket hält keine Ressourcen und bleibt nach Dispose verwendbar.</summary>
        public void Dispose()
        {
        }

        /// <summary>Prüfbyte eines Blocks: NICHT CRC-8 (Polynom 0x07, Startwert 0) über zwei Bytes.</summary>
        private static byte PruefByte(byte inui8Byte0, byte inui8Byte1)
        {
            int i32Crc = 0;
            foreach (byte ui8Byte in new[] { inui8Byte0, inui8Byte1 })
            {
                i32Crc ^= ui8Byte;
                for (int i = 0; i < 8; i++)
                {
                    // The mask keeps the register at 8 bits after each shift. Two zero bytes give
                    // CRC 0 and therefore check byte 0xFF.
                    i32Crc = (i32Crc & 0x80) != 0 ? ((i32Crc << 1) ^ 0x07) & 0xFF : (i32Crc << 1) & 0xFF;
                }
            }
            return (byte)~i32Crc;
        }

        /// <summary>Wie viele Blöcke zum vollständigen Rahmen noch fehlen (nach dem, was die vorhandenen Blöcke sagen).</summary>
        internal int FehlendeBloecke()
        {
            // With no bytes yet, this reports one missing block so a reader keeps waiting for the
            // header. A negative result means more blocks are present than the header announces.
            return Bloecke() == 0 ? 1 : 1 + BloeckeNachKopf() - Bloecke();
        }

        /// <summary>
        /// Blöcke nach dem Kopf: die Länge aus dem Kopfblock; Länge 3 (mehr) heißt bei einer Anfrage mit Werten
        /// (Funktionsblock +) vier Blöcke, bei einer Antwort Funktionsblock und 32-Bit-Wert, bei 0xFF8 zwei Werte.
        /// </summary>
        private int BloeckeNachKopf()
        {
            int i32Laenge = (Wort(0) >> 1) & 3;
            bool boolLang = Code() == 15;
            if (i32Laenge < 3)
            {
                return i32Laenge;
            }
            // A response with length 3 holds the function block and a two-word value. Until block
            // 1 has arrived, a long command reads as 0xF00, so for 0xFF8 the count rises from 3 to
            // 5 once the function block comes in.
            if ((Wort(0) & 1) == 1 && EASYBusBefehl() != eEASYBusBefehl.ACHTUNG_NUR_TEST_Messe_in_A_GeraeetespezifischeFunktion)
            {
                return 3;
            }
            // This covers a request, or the 0xFF8 response: four value words plus the function
            // block for a long command. Example: a long request with values is 1 + 1 + 4 = 6
            // blocks in all.
            return (boolLang ? 1 : 0) + 4;
        }

        /// <summary>
        /// Liest die Werte nach Kopf- und Funktionsblock: zwei Werte (FloatWert, IntegerWert), einen Kommawert
        /// (Wert, Dezimalstellen) oder eine Ganzzahl (IntegerWert). Liefert true, wenn statt des Wertes ein Fehler steht.
        /// </summary>
        private bool WertDekodieren(out double outdblWert, out int outi32Integer)
        {
            // A long message has its function block at block 1, so its values start at block 2.
            int i32Start = Code() == 15 ? 2 : 1;
            int i32Anzahl = Bloecke() - i32Start;
            outdblWert = 0.0;
            outi32Integer = 0;
            // Four value words are always read as a 32-bit comma value followed by a 32-bit
            // integer, whatever the command.
            if (i32Anzahl == 4)
            {
                outi32Integer = unchecked((int)Wort32(i32Start + 2));
                int i32Dezimalstellen;
                return KommaWert32(Wort32(i32Start), out outdblWert, out i32Dezimalstellen);
            }
            // Commands not in the comma list are decoded as integers and never report an error:
            // one word, two words as 32 bits, otherwise 0.
            if (Array.IndexOf(privKommaWertBefehle, EASYBusBefehl()) < 0)
            {
                outi32Integer = i32Anzahl == 1 ? Wort(i32Start) : i32Anzahl == 2 ? unchecked((int)Wort32(i32Start)) : 0;
                return false;
            }
            if (i32Anzahl == 2)
            {
                return KommaWert32(Wort32(i32Start), out outdblWert, out outi32Integer);
            }
            if (i32Anzahl == 1)
            {
                // Example: word 0x916E has low bits 0x116E = 4462 and top bits 2, so (4462 - 2048)
                // / 100 = 24.14.
                int i32Roh = Wort(i32Start) & 0x3FFF;
                outi32Integer = Wort(i32Start) >> 14;
                outdblWert = i32Roh >= privi32FehlerGrenze16 ? 100000000.0 + i32Roh - privi32FehlerGrenze16 : (i32Roh - 2048) / Math.Pow(10, outi32Integer);
                return i32Roh >= privi32FehlerGrenze16;
            }
            return false;
        }

        private static bool KommaWert32(uint inui32Wort, out double outdblWert, out int outi32Dezimalstellen)
        {
            int i32Roh = (int)(inui32Wort & 0x07FFFFFF);
            // The top five bits give 0..31, so the decimals range from -15 to 16. A negative count
            // multiplies the value, e.g. top bits 14 scale it by 10.
            outi32Dezimalstellen = (int)(inui32Wort >> 27) - 15;
            if (i32Roh >= privi32FehlerGrenze32)
            {
                outdblWert = 100000000.0 + i32Roh - privi32FehlerGrenze32;
                return true;
            }
            // Flip bit 26, then subtract 0x02000000, which undoes the encoding in
            // Wort32AusKommaWert. Example: 0x8E00096E has top bits 17, so 2 decimals; the raw
            // value 0x0600096E gives 2414, which reads as 24.14.
            outdblWert = ((i32Roh ^ 0x04000000) - 0x02000000) / Math.Pow(10, outi32Dezimalstellen);
            return false;
        }

        /// <summary>32-Bit-Wert mit so vielen Dezimalstellen (bis 5), wie der Wert braucht.</summary>
        private static uint Wort32AusKommaWert(double indblWert)
        {
            int i32Dezimalstellen = 0;
            // Decimals are added while the scaled value is not whole (to within 1e-6), there are
            // fewer than 5, and the next scale stays below 0x02000000. Example: 24.14 gives 241.4
            // and then 2414, so 2 decimals. Whole numbers and zero keep 0, and negative decimals
            // are never produced.
            while (i32Dezimalstellen < 5 && Math.Abs(indblWert * Math.Pow(10, i32Dezimalstellen) - Math.Round(indblWert * Math.Pow(10, i32Dezimalstellen))) > 1e-6
                   && Math.Abs(indblWert * Math.Pow(10, i32Dezimalstellen + 1)) < 0x02000000)
            {
                i32Dezimalstellen++;
            }
            int i32Wert = (int)Math.Round(indblWert * Math.Pow(10, i32Dezimalstellen));
            // The top five bits carry decimals + 15. The value is offset by 0x02000000 with bit 26
            // flipped and kept to 27 bits; 24.14 becomes 0x8E00096E.
            return (uint)(i32Dezimalstellen + 15) << 27 | (uint)((i32Wert + 0x02000000) ^ 0x04000000) & 0x07FFFFFF;
        }

        private void RahmenBilden(byte inui8Adresse, eEASYBusBefehl inBefehl, ushort[] inarrWerte)
        {
            // Commands below 16 fit the 4-bit code field directly; everything else is sent as a
            // long command with code 15.
            int i32Code = (int)inBefehl < 16 ? (int)inBefehl : 15;
            System.Collections.Generic.List<ushort> lstWorte = new System.Collections.Generic.List<ushort>();
            if (i32Code == 15)
            {
                // The low byte of a long command goes into the function block; 0xFF8 gives f =
                // 0xF8.
                lstWorte.Add((ushort)(((int)inBefehl & 0xFF) << 8));
            }
            lstWorte.AddRange(inarrWerte);
            // The length field saturates at 3. A request with four value words, or with a function
            // block plus values, sets 3, and the receiver then counts the blocks through
            // BloeckeNachKopf. Priority and direction stay 0, which marks this as a request.
            lstWorte.Insert(0, (ushort)(inui8Adresse << 8 | i32Code << 4 | Math.Min(lstWorte.Count, 3) << 1));
            privDatenBytes = new byte[3 * lstWorte.Count];
            for (int i = 0; i < lstWorte.Count; i++)
            {
                privDatenBytes[3 * i] = (byte)(255 - (lstWorte[i] >> 8));
                privDatenBytes[3 * i + 1] = (byte)lstWorte[i];
                // The check byte covers the bytes as they go on the wire, meaning the inverted x,
                // not the data word.
                privDatenBytes[3 * i + 2] = PruefByte(privDatenBytes[3 * i], privDatenBytes[3 * i + 1]);
            }
            // A freshly built request counts as OK.
            privFehlerCode = eEASYBusFehlerMeldungen.OK;
        }

        private int Bloecke()
        {
            // Bytes of an incomplete trailing block are not counted.
            return privDatenBytes.Length / 3;
        }

        /// <summary>Der Code aus dem Kopfblock (15 = lange Nachricht).</summary>
        private int Code()
        {
            return Bloecke() > 0 ? (Wort(0) >> 4) & 0xF : 0;
        }

        /// <summary>Das Datenwort des Blocks: x (zurückgerechnet) &lt;&lt; 8 | y.</summary>
        private int Wort(int ini32Block)
        {
            // x is stored inverted on the wire, so it is turned back here.
            return (255 - privDatenBytes[3 * ini32Block]) << 8 | privDatenBytes[3 * ini32Block + 1];
        }

        private uint Wort32(int ini32Block)
        {
            // The shift can set the int sign bit; the uint cast keeps the bit pattern.
            return (uint)(Wort(ini32Block) << 16 | Wort(ini32Block + 1));
        }
    }
}
