namespace ManagedEASYBus.EASYBusBefehle
{
    /// <summary>
    /// EASYBus-Befehle (Rahmen siehe clEASYBusDatenPaket): ein Wert unter 16 ist ein kurzer Code im Kopfblock,
    /// 0xF00 + f eine lange Nachricht (Code 15) mit der Funktionsnummer f im Block nach dem Kopf.
    /// Die Nummern des Busses: Messwert 0, Status 3, Seriennummer 12; Funktionen 176/177 Messbereich Min/Max,
    /// 200/201/202 Anzeigebereich Min/Max/Einheit, 214 Skalierung, 216 Offset, 254 Version, 0xF8 gerätespezifisch.
    /// Die übrigen Befehle (Schreiben, Messart, Bezeichner, Höhe, Freigabe, ...) haben eigene Funktionsnummern
    /// 0x10-0x39, die mit keiner dieser Nummern und keiner der von den Aufrufern als Zahl übergebenen
    /// (Werksprogrammierung: 3970, 3971, 4032, 4033, 4095) zusammenfallen.
    /// Namen in einer Gruppe sind Schreibweisen desselben Befehls.
    /// </summary>
    public enum eEASYBusBefehl
    {
        // Lesen
        ACHTUNG_NUR_TEST_Messe_in_V_A = 0,                  // Messwert: FloatWert = Wert, IntegerWert = Dezimalpunkt
        EASYBusHEXSensorabfrageServicemodus = ACHTUNG_NUR_TEST_Messe_in_V_A,
        ZMSendeMesswertGGT40Remote = ACHTUNG_NUR_TEST_Messe_in_V_A,
        EASYBusBefehlSerienNummerBefehl = 12,
        SerienNummerEinlesen = EASYBusBefehlSerienNummerBefehl,
        EASYBusBefehlVersionsNummer = 0xFFE,
        Programmkennung = EASYBusBefehlVersionsNummer,
        EASYBusBefehlStatusAbfrage = 3,
        EASYBusBefehlAnzeigeBereichMinAbfragen = 0xFC8,
        ACHTUNG_NUR_TEST_Messe_in_V_Min = EASYBusBefehlAnzeigeBereichMinAbfragen,
        EASYBusBefehlAnzeigeBereichMaxAbfragen = 0xFC9,
        ACHTUNG_NUR_TEST_Messe_in_V_Max = EASYBusBefehlAnzeigeBereichMaxAbfragen,
        EASYBusBefehlAnzeigeBereichEinheitAbfragen = 0xFCA,
        ACHTUNG_NUR_TEST_MesseEinheiten = EASYBusBefehlAnzeigeBereichEinheitAbfragen,
        EASYBusBefehlAnzeigeBereichMessArtAbfragen = 0xF10,
        ACHTUNG_NUR_TEST_MesseSpannungodrStrom = EASYBusBefehlAnzeigeBereichMessArtAbfragen,
        EASYBusBefehlMessBereichMinAbfragen = 0xFB0,
        ACHTUNG_NUR_TEST_GibEinstellungAus_Messebereich_min = EASYBusBefehlMessBereichMinAbfragen,
        EASYBusBefehlMessBereichMaxAbfragen = 0xFB1,
        ACHTUNG_NUR_TEST_GibEinstellungAus_Messebereich_max = EASYBusBefehlMessBereichMaxAbfragen,
        EASYBusBefehlMessBereichEinheitAbfragen = 0xF11,
        ACHTUNG_NUR_TEST_GibEinstellungAus_Megessen_einheit = EASYBusBefehlMessBereichEinheitAbfragen,
        EASYBusBefehlMessBereichMessArtAbfragen = 0xF12,
        ACHTUNG_NUR_TEST_GibEinstellungAus_gemessen_art = EASYBusBefehlMessBereichMessArtAbfragen,
        EASYBusBefehlNullLinieOffsetAbfragen = 0xFD8,
        ACHTUNG_NUR_TEST_GibNullPunktKorrekturOffsetAus = EASYBusBefehlNullLinieOffsetAbfragen,
        EASYBusBefehlSkalierungsFaktorAbfragen = 0xFD6,
        ACHTUNG_NUR_TEST_GibEinstellungAus_Korrekturfaktor = EASYBusBefehlSkalierungsFaktorAbfragen,
        ACHTUNG_NUR_TEST_GibAusNormalNull = 0xF13,             // Höhe über Normalnull in m
        ACHTUNG_NUR_TEST_GibKorrekturVonNullAus = 0xF14,       // Höhenkorrektur aktiv (FloatWert 32)
        EASYBusBefehlBezeichnerBefehl1 = 0xF18,                // je 2 Zeichen, niederwertiges Byte zuerst
        EASYBusBefehlBezeichnerBefehl2 = 0xF19,
        EASYBusBefehlBezeichnerBefehl3 = 0xF1A,
        EASYBusBefehlBezeichnerBefehl4 = 0xF1B,
        EASYBusBefehlBezeichnerBefehl5 = 0xF1C,
        EASYBusBefehlBezeichnerBefehl6 = 0xF1D,
        EASYBusBefehlBezeichnerBefehl7 = 0xF1E,
        EASYBusBefehlBezeichnerBefehl8 = 0xF1F,
        EASYBusBefehlInformationAbfragen = 0xF15,              // an alle (255): Antwort mit der eigenen Adresse

        // Schreiben (FloatWert + IntegerWert)
        EASYBusBefehlAnzeigeBereichMinSetzen = 0xF20,
        ACHTUNG_NUR_TEST_Messe_in_A_Min = EASYBusBefehlAnzeigeBereichMinSetzen,
        EASYBusBefehlAnzeigeBereichMaxSetzen = 0xF21,
        ACHTUNG_NUR_TEST_Messe_in_A_Max = EASYBusBefehlAnzeigeBereichMaxSetzen,
        EASYBusBefehlAnzeigeBereichEinheitSetzen = 0xF22,
        AnzeigeEinheit = EASYBusBefehlAnzeigeBereichEinheitSetzen,
        ACHTUNG_NUR_TEST_Messe_in_A_Einheiten = EASYBusBefehlAnzeigeBereichEinheitSetzen,
        EASYBusBefehlAnzeigeBereichMessArtSetzen = 0xF23,
        ACHTUNG_NUR_TEST_Messe_in_A_Stromart = EASYBusBefehlAnzeigeBereichMessArtSetzen,
        EASYBusBefehlNullLinieOffsetSetzen = 0xF24,
        AnzeigeWertOffset = EASYBusBefehlNullLinieOffsetSetzen,
        ACHTUNG_NUR_TEST_Messe_in_A_Offset = EASYBusBefehlNullLinieOffsetSetzen,
        EASYBusBefehlSkalierungsFaktorSetzen = 0xF25,
        AnzeigeWertScale = EASYBusBefehlSkalierungsFaktorSetzen,
        ACHTUNG_NUR_TEST_Messe_in_A_Scale = EASYBusBefehlSkalierungsFaktorSetzen,
        MeterÜberNormalHöhenNull = 0xF26,
        ACHTUNG_NUR_TEST_GibAusUeberNormalNull = MeterÜberNormalHöhenNull,
        MeterÜberNormalHöhenNullKorrekturAktiv = 0xF27,
        ACHTUNG_NUR_TEST_Messe_in_A_Einlesen = MeterÜberNormalHöhenNullKorrekturAktiv,

        // Gerätespezifische Funktion: FloatWert = Funktionsnummer (+256 = schreiben), IntegerWert = Wert
        ACHTUNG_NUR_TEST_Messe_in_A_GeraeetespezifischeFunktion = 0xFF8,
        EASYBusHEXSeriennummerLesen = ACHTUNG_NUR_TEST_Messe_in_A_GeraeetespezifischeFunktion,
        TiefPassfilterWert = ACHTUNG_NUR_TEST_Messe_in_A_GeraeetespezifischeFunktion,

        // Interne Programmierung freigeben (IntegerWert = Freigabecode)
        InterneProgrammierungFreigeben = 0xF2F,

        // Befehle weiterer Geräte (vom Gerät unbekannt)
        BefReadSavedProperties = 0xF30,
        BefReadTemperaturSteuerungAEIN = 0xF31,
        BefReadTemperaturSteuerungAAUS = 0xF32,
        BefUserOffset = 0xF33,
        BefReadStromSensor = 0xF34,
        BefReadStromOffsetTemp = 0xF35,
        BefReadStromSpanTemp = 0xF36,
        LESE_LETZTEN_WERT_DES_ROHESDATENARRAYS = 0xF37,
        OPERATORENERGEBNIS_UEBERTRAGUNG_BEI_ERREICHEN_OPERATOR_INDEX_EIN_STARTEN = 0xF38,
        OPERATORENERGEBNIS_UEBERTRAGUNG_UEBER_FUNK_STARTEN_STOPPEN_30_RE = 0xF39,
    }
}
