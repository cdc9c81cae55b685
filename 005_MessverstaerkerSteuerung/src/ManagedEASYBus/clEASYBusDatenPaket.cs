using System;
using ManagedEASYBus.EASYBusBefehle;
using ManagedEASYBus.EASYBusFehlerMeldungen;
using ManagedEASYBus.EASYBusPegelWandler;

namespace ManagedEASYBus
{
    /// <summary>
    /// Ein EASYBus-Datenpaket (Anfrage oder Antwort) als Rahmen aus 3-Byte-Blöcken [b0, b1, c]:
    /// c = bitweises NICHT des CRC-8 (Polynom 0x07, Startwert 0, ohne Spiegelung) über b0, b1.
    /// Kopfblock: b0 = 255 - Adresse (255 = an alle), b1 = L = Anzahl der Nutzbytes von b1 bis zum Ende
    /// (ohne Prüfbytes) = 1 + 2 * k, k = Anzahl der folgenden Blöcke.
    /// Nutzdaten der k Blöcke (little endian): Befehlswort (Bits 0-11 Befehl, Bits 12-15 Gerätestatus),
    /// dann, wenn noch mindestens 8 Bytes folgen, ein double (FloatWert), dann 0, 2 (int16) oder 4 (int32)
    /// Bytes IntegerWert. Fehlende Werte gelten als 0.
    /// Anfragen: nur Befehl (k = 1) oder Befehl + double + int32 (k = 7); Antworten immer k = 7.
    /// Gerätestatus der Antwort: 0 OK, 1 Prüfbyte der Anfrage falsch, 2 Befehl unbekannt, 3 Wert unzulässig.
    /// Beispiel: FE 05 26 | 71 00 48 | F6 6E 98 = Adresse 1, Befehl 0x071, IntegerWert 28406.
    /// </summary>
    public class clEASYBusDatenPaket : IDisposable
    {
        private byte[] privDatenBytes = new byte[0];
        private eEASYBusFehlerMeldungen privFehlerCode = eEASYBusFehlerMeldungen.OK;

        /// <summary>Anfrage ohne Wert (nur Befehl).</summary>
        public void EASYBusDatenPaket(byte inui8Adresse, eEASYBusBefehl inBefehl, ePegelWandler inPegelWandler)
        {
            RahmenBilden(inui8Adresse, BitConverter.GetBytes((ushort)((int)inBefehl & 0xFFF)));
        }

        /// <summary>Anfrage mit FloatWert und IntegerWert.</summary>
        public void EASYBusDatenPaket(byte inui8Adresse, eEASYBusBefehl inBefehl, double indblFloatWert, int ini32IntegerWert, ePegelWandler inPegelWandler)
        {
            byte[] arrNutzDaten = new byte[14];
            BitConverter.GetBytes((ushort)((int)inBefehl & 0xFFF)).CopyTo(arrNutzDaten, 0);
            BitConverter.GetBytes(indblFloatWert).CopyTo(arrNutzDaten, 2);
            BitConverter.GetBytes(ini32IntegerWert).CopyTo(arrNutzDaten, 10);
            RahmenBilden(inui8Adresse, arrNutzDaten);
        }

        /// <summary>Paket aus empfangenen Bytes: übernimmt die Bytes und ermittelt die Antwort.</summary>
        public void EASYBusDatenPaket(byte[] inarrBytes, sbyte ini8Anzahl)
        {
            privDatenBytes = new byte[0];
            BytesAnhaengen(inarrBytes, ini8Anzahl);
            AntwortErmitteln();
        }

        /// <summary>Hängt Bytes an; die Werte werden aus den Bytes gelesen, der FehlerCode erst mit AntwortErmitteln.</summary>
        public void BytesHinzufuegen(byte[] inarrBytes, sbyte ini8Anzahl)
        {
            BytesAnhaengen(inarrBytes, ini8Anzahl);
        }

        /// <summary>Prüft die Bytes als Antwort und setzt den FehlerCode.</summary>
        public eEASYBusFehlerMeldungen AntwortErmitteln()
        {
            int i32Bloecke = privDatenBytes.Length / 3;
            privFehlerCode = eEASYBusFehlerMeldungen.OK;
            for (int i = 0; i < i32Bloecke; i++)
            {
                if (privDatenBytes[3 * i + 2] != PruefByte(privDatenBytes[3 * i], privDatenBytes[3 * i + 1]))
                {
                    privFehlerCode = eEASYBusFehlerMeldungen.CRCCodeFalsch;
                    return privFehlerCode;
                }
            }
            if (i32Bloecke < 2 || privDatenBytes.Length != 3 * i32Bloecke || privDatenBytes[1] != 2 * i32Bloecke - 1)
            {
                privFehlerCode = eEASYBusFehlerMeldungen.FalscheNachrichtenLaenge;
                return privFehlerCode;
            }
            switch (BitConverter.ToUInt16(NutzDaten(), 0) >> 12)
            {
                case 0:
                    if (EASYBusBefehl() == eEASYBusBefehl.ACHTUNG_NUR_TEST_Messe_in_V_A && FloatWert() >= 1e8)
                    {
                        privFehlerCode = (FloatWert() == (double)eEASYBusFliessPunktFehlerMeldungen.KeinSensor)
                            ? eEASYBusFehlerMeldungen.Sensor_nicht_vorhanden
                            : eEASYBusFehlerMeldungen.RueckgabewertIstFehlercode;
                    }
                    break;
                case 1:
                    privFehlerCode = eEASYBusFehlerMeldungen.NegativeQuittungVomSensormodul;
                    break;
                case 2:
                    privFehlerCode = eEASYBusFehlerMeldungen.EASYBusFehlerBefehlUnbekannt;
                    break;
                case 3:
                    privFehlerCode = eEASYBusFehlerMeldungen.WertAusserhalbDesGueltigenBereichs;
                    break;
                default:
                    privFehlerCode = eEASYBusFehlerMeldungen.UnerwarteteAntwort;
                    break;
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
            return (byte)(255 - (privDatenBytes.Length > 0 ? privDatenBytes[0] : 0));
        }

        public eEASYBusBefehl EASYBusBefehl()
        {
            byte[] arrNutzDaten = NutzDaten();
            return (eEASYBusBefehl)(arrNutzDaten.Length >= 2 ? BitConverter.ToUInt16(arrNutzDaten, 0) & 0xFFF : 0);
        }

        public double FloatWert()
        {
            byte[] arrNutzDaten = NutzDaten();
            return arrNutzDaten.Length >= 10 ? BitConverter.ToDouble(arrNutzDaten, 2) : 0.0;
        }

        public int IntegerWert()
        {
            byte[] arrNutzDaten = NutzDaten();
            int i32Start = arrNutzDaten.Length >= 10 ? 10 : 2;
            switch (arrNutzDaten.Length - i32Start)
            {
                case 2:
                    return BitConverter.ToInt16(arrNutzDaten, i32Start);
                case 4:
                    return BitConverter.ToInt32(arrNutzDaten, i32Start);
                default:
                    return 0;
            }
        }

        /// <summary>Der Messwert als Text (mit IntegerWert als Dezimalpunktposition) oder der Fehlertext.</summary>
        public string Text()
        {
            if (privFehlerCode == eEASYBusFehlerMeldungen.OK)
            {
                return EASYBusHilfsFunktionen.FloatAlsTextGenerieren(FloatWert(), IntegerWert());
            }
            // SprachAusgabe hat für Sensor_nicht_vorhanden keinen Text; der erweiterte Code 100000001 liefert "Kein Sensor"
            return SprachAusgabe.Text(privFehlerCode == eEASYBusFehlerMeldungen.Sensor_nicht_vorhanden ? eEASYBusFehlerMeldungen.RueckgabewertIstFehlercode : privFehlerCode, FloatWert());
        }

        public byte[] DatenBytes()
        {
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
                    i32Crc = (i32Crc & 0x80) != 0 ? ((i32Crc << 1) ^ 0x07) & 0xFF : (i32Crc << 1) & 0xFF;
                }
            }
            return (byte)~i32Crc;
        }

        internal void BytesAnhaengen(byte[] inarrBytes, int ini32Anzahl)
        {
            int i32Alt = privDatenBytes.Length;
            Array.Resize(ref privDatenBytes, i32Alt + ini32Anzahl);
            Array.Copy(inarrBytes, 0, privDatenBytes, i32Alt, ini32Anzahl);
        }

        private void RahmenBilden(byte inui8Adresse, byte[] inarrNutzDaten)
        {
            int i32Bloecke = inarrNutzDaten.Length / 2;
            privDatenBytes = new byte[3 * (i32Bloecke + 1)];
            privDatenBytes[0] = (byte)(255 - inui8Adresse);
            privDatenBytes[1] = (byte)(2 * i32Bloecke + 1);
            for (int i = 0; i < i32Bloecke; i++)
            {
                privDatenBytes[3 * i + 3] = inarrNutzDaten[2 * i];
                privDatenBytes[3 * i + 4] = inarrNutzDaten[2 * i + 1];
            }
            for (int i = 0; i <= i32Bloecke; i++)
            {
                privDatenBytes[3 * i + 2] = PruefByte(privDatenBytes[3 * i], privDatenBytes[3 * i + 1]);
            }
            privFehlerCode = eEASYBusFehlerMeldungen.OK;
        }

        /// <summary>Die Nutzbytes (b0, b1) der vollständigen Blöcke nach dem Kopfblock.</summary>
        private byte[] NutzDaten()
        {
            int i32Bloecke = Math.Max(0, privDatenBytes.Length / 3 - 1);
            byte[] arrNutzDaten = new byte[2 * i32Bloecke];
            for (int i = 0; i < i32Bloecke; i++)
            {
                arrNutzDaten[2 * i] = privDatenBytes[3 * i + 3];
                arrNutzDaten[2 * i + 1] = privDatenBytes[3 * i + 4];
            }
            return arrNutzDaten;
        }
    }
}
