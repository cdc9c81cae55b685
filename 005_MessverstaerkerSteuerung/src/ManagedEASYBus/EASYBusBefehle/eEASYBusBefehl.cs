namespace ManagedEASYBus.EASYBusBefehle
{
    /// <summary>
    /// EASYBus-Befehle; der Wert ist die Befehlsnummer (Bits 0-11 des Befehlswortes, siehe clEASYBusDatenPaket).
    /// Namen in einer Gruppe sind Schreibweisen desselben Befehls. Befehle ohne Namen werden von den
    /// Aufrufern als Zahl übergeben (Werksprogrammierung: 3970, 3971, 4032, 4033, 4095).
    /// </summary>
    public enum eEASYBusBefehl
    {
        // Lesen
        ACHTUNG_NUR_TEST_Messe_in_V_A = 0,                  // Messwert: FloatWert = Wert, IntegerWert = Dezimalpunkt
        EASYBusHEXSensorabfrageServicemodus = ACHTUNG_NUR_TEST_Messe_in_V_A,
        ZMSendeMesswertGGT40Remote = ACHTUNG_NUR_TEST_Messe_in_V_A,
        EASYBusBefehlSerienNummerBefehl = 1,
        SerienNummerEinlesen = EASYBusBefehlSerienNummerBefehl,
        EASYBusBefehlVersionsNummer = 2,
        Programmkennung = EASYBusBefehlVersionsNummer,
        EASYBusBefehlStatusAbfrage = 3,
        EASYBusBefehlAnzeigeBereichMinAbfragen = 4,
        ACHTUNG_NUR_TEST_Messe_in_V_Min = EASYBusBefehlAnzeigeBereichMinAbfragen,
        EASYBusBefehlAnzeigeBereichMaxAbfragen = 5,
        ACHTUNG_NUR_TEST_Messe_in_V_Max = EASYBusBefehlAnzeigeBereichMaxAbfragen,
        EASYBusBefehlAnzeigeBereichEinheitAbfragen = 6,
        ACHTUNG_NUR_TEST_MesseEinheiten = EASYBusBefehlAnzeigeBereichEinheitAbfragen,
        EASYBusBefehlAnzeigeBereichMessArtAbfragen = 7,
        ACHTUNG_NUR_TEST_MesseSpannungodrStrom = EASYBusBefehlAnzeigeBereichMessArtAbfragen,
        EASYBusBefehlMessBereichMinAbfragen = 8,
        ACHTUNG_NUR_TEST_GibEinstellungAus_Messebereich_min = EASYBusBefehlMessBereichMinAbfragen,
        EASYBusBefehlMessBereichMaxAbfragen = 9,
        ACHTUNG_NUR_TEST_GibEinstellungAus_Messebereich_max = EASYBusBefehlMessBereichMaxAbfragen,
        EASYBusBefehlMessBereichEinheitAbfragen = 10,
        ACHTUNG_NUR_TEST_GibEinstellungAus_Megessen_einheit = EASYBusBefehlMessBereichEinheitAbfragen,
        EASYBusBefehlMessBereichMessArtAbfragen = 11,
        ACHTUNG_NUR_TEST_GibEinstellungAus_gemessen_art = EASYBusBefehlMessBereichMessArtAbfragen,
        EASYBusBefehlNullLinieOffsetAbfragen = 12,
        ACHTUNG_NUR_TEST_GibNullPunktKorrekturOffsetAus = EASYBusBefehlNullLinieOffsetAbfragen,
        EASYBusBefehlSkalierungsFaktorAbfragen = 13,
        ACHTUNG_NUR_TEST_GibEinstellungAus_Korrekturfaktor = EASYBusBefehlSkalierungsFaktorAbfragen,
        ACHTUNG_NUR_TEST_GibAusNormalNull = 14,             // Höhe über Normalnull in m
        ACHTUNG_NUR_TEST_GibKorrekturVonNullAus = 15,       // Höhenkorrektur aktiv (FloatWert 32)
        EASYBusBefehlBezeichnerBefehl1 = 16,                // je 2 Zeichen, niederwertiges Byte zuerst
        EASYBusBefehlBezeichnerBefehl2 = 17,
        EASYBusBefehlBezeichnerBefehl3 = 18,
        EASYBusBefehlBezeichnerBefehl4 = 19,
        EASYBusBefehlBezeichnerBefehl5 = 20,
        EASYBusBefehlBezeichnerBefehl6 = 21,
        EASYBusBefehlBezeichnerBefehl7 = 22,
        EASYBusBefehlBezeichnerBefehl8 = 23,
        EASYBusBefehlInformationAbfragen = 24,              // an alle (255): Antwort mit der eigenen Adresse

        // Schreiben (FloatWert + IntegerWert)
        EASYBusBefehlAnzeigeBereichMinSetzen = 36,
        ACHTUNG_NUR_TEST_Messe_in_A_Min = EASYBusBefehlAnzeigeBereichMinSetzen,
        EASYBusBefehlAnzeigeBereichMaxSetzen = 37,
        ACHTUNG_NUR_TEST_Messe_in_A_Max = EASYBusBefehlAnzeigeBereichMaxSetzen,
        EASYBusBefehlAnzeigeBereichEinheitSetzen = 38,
        AnzeigeEinheit = EASYBusBefehlAnzeigeBereichEinheitSetzen,
        ACHTUNG_NUR_TEST_Messe_in_A_Einheiten = EASYBusBefehlAnzeigeBereichEinheitSetzen,
        EASYBusBefehlAnzeigeBereichMessArtSetzen = 39,
        ACHTUNG_NUR_TEST_Messe_in_A_Stromart = EASYBusBefehlAnzeigeBereichMessArtSetzen,
        EASYBusBefehlNullLinieOffsetSetzen = 44,
        AnzeigeWertOffset = EASYBusBefehlNullLinieOffsetSetzen,
        ACHTUNG_NUR_TEST_Messe_in_A_Offset = EASYBusBefehlNullLinieOffsetSetzen,
        EASYBusBefehlSkalierungsFaktorSetzen = 45,
        AnzeigeWertScale = EASYBusBefehlSkalierungsFaktorSetzen,
        ACHTUNG_NUR_TEST_Messe_in_A_Scale = EASYBusBefehlSkalierungsFaktorSetzen,
        MeterÜberNormalHöhenNull = 46,
        ACHTUNG_NUR_TEST_GibAusUeberNormalNull = MeterÜberNormalHöhenNull,
        MeterÜberNormalHöhenNullKorrekturAktiv = 47,
        ACHTUNG_NUR_TEST_Messe_in_A_Einlesen = MeterÜberNormalHöhenNullKorrekturAktiv,

        // Gerätespezifische Funktion: FloatWert = Funktionsnummer (+256 = schreiben), IntegerWert = Wert
        ACHTUNG_NUR_TEST_Messe_in_A_GeraeetespezifischeFunktion = 0xFF8,
        EASYBusHEXSeriennummerLesen = ACHTUNG_NUR_TEST_Messe_in_A_GeraeetespezifischeFunktion,
        TiefPassfilterWert = ACHTUNG_NUR_TEST_Messe_in_A_GeraeetespezifischeFunktion,

        // Interne Programmierung freigeben (IntegerWert = Freigabecode)
        InterneProgrammierungFreigeben = 0xFFE,

        // Befehle weiterer Geräte (vom Gerät unbekannt)
        BefReadSavedProperties = 200,
        BefReadTemperaturSteuerungAEIN = 201,
        BefReadTemperaturSteuerungAAUS = 202,
        BefUserOffset = 203,
        BefReadStromSensor = 204,
        BefReadStromOffsetTemp = 205,
        BefReadStromSpanTemp = 206,
        LESE_LETZTEN_WERT_DES_ROHESDATENARRAYS = 207,
        OPERATORENERGEBNIS_UEBERTRAGUNG_BEI_ERREICHEN_OPERATOR_INDEX_EIN_STARTEN = 208,
        OPERATORENERGEBNIS_UEBERTRAGUNG_UEBER_FUNK_STARTEN_STOPPEN_30_RE = 209,
    }
}
