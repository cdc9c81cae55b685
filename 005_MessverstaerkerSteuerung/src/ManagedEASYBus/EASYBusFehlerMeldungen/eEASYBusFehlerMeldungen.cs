/*
 * Defines the status codes the EASYBus library hands back in place of exceptions. 0 means success
 * under several names, 1 to 60 and 100 to 107 name particular failures, and some later names are
 * only aliases for those numbers. A second enum names the codes a sensor module sends in place of
 * a reading, all from 100000001 upward.
 */
namespace ManagedEASYBus.EASYBusFehlerMeldungen
{
    /// <summary>
    /// Fehlermeldungen der EASYBus-Bibliothek. "Kein Fehler" ist 0 (unter acht Schreibweisen).
    /// Die Werte 1000, 1001, 1100 und 1101 bleiben frei (SprachAusgabe wertet sie unbenannt aus).
    /// </summary>
    public enum eEASYBusFehlerMeldungen
    {
        /// <summary>
        /// Eight names share 0, and Enum.ToString() on this value returns one of them without
        /// guaranteeing which, so compare with OK rather than by name.
        /// </summary>
        OK = 0,
        EASYBusKeinFehlerOK = OK,
        keineMeldung = OK,
        keinFehler = OK,
        FehlerKeinFehler = OK,
        FEHLER_KEIN_FEHLER = OK,
        Kein_Fehler = OK,
        ERR_EASYBUS_Null = OK,

        /// <summary>
        /// From here each name takes the previous value plus one, giving SensormodulAntwortetNicht
        /// 18, CRCCodeFalsch 20, NichtInitialisiert 58 and UnbekannterFehlerCode 60; inserting or
        /// removing a name in this block renumbers every later entry and the aliases that point at
        /// them.
        /// </summary>
        UngueltigeOderNichtUnterstuetztePortnummer = 1,
        PortBereitsGeoeffnet,
        PortNichtBereit,
        KannKeineWarteSchlangenEinrichten,
        FehlerInStandardParametern,
        PegelwandlerWirdNichtUnterstuetztOderIstUngueltig,
        HardwareNichtVorhanden,
        UngueltigeBytegroesse,
        NichtUnterstuetzteBaudrate,
        BreakZustandDetektiert,
        FrameFehlerDetektiert,
        ZeichenPufferUeberlaufAufgetreten,
        EingangsPufferUeberlaufAufgetreten,
        ParityFehlerDetektiert,
        KonnteDCBNichtBilden,
        KonnteSchnittstelleNichtInitialisieren,
        KonnteNachrichtNichtSenden,
        SensormodulAntwortetNicht,
        FalscheNachrichtenLaenge,
        CRCCodeFalsch,
        RueckgeleseneAdresseFalsch,
        KonntePortNichtSchliessen,
        Testcode,
        EchodatenNichtIdentisch,
        UebergebenerCodeUngueltig,
        UebertragungsfehlerDezimalpunktInformationUngueltig,
        UebertragungsfehlerFFeldNichtKorrekt,
        WertAusserhalbDesGueltigenBereichs,
        KeineEchodatenEmpfangen,
        EchodatenUnvollstaendig,
        RueckgabewertIstFehlercode,
        KonnteNachrichtNichtSendenCTSTimeout,
        NegativeQuittungVomSensormodul,
        KontrollCodeF2NichtKorrekt,
        NachrichtenlaengenBitsNichtKorrekt,
        EmpfangeneDatenImGesperrtenWertebereich,
        UebertragungsfehlerCRCCodeBeiEchodatenFalsch,
        KonnteNachrichtNichtSendenCTSWechselt,
        GesendeterWertUngleichEmpfangenerWertCRCIstOK,
        MehrAls240SensorModuleVorhanden,
        AnzahlDerZuLesendenDatenUeberschreitetMaximalenWert,
        SystemInitialisierungFehlerhaft,
        UnerwarteteAntwort,
        ModemAntwortetnicht,
        ModemAntwortFehlerhaft,
        EsKonnteKeineVerbindungAufgebautWerden,
        EsKonnteKeineVerbindungAufgebautWerdenTimeoutBeimWaehlversuch,
        ZustandDerModemVerbindungKannNichtFestgestelltWerden,
        FehlerBeimEmpfangDerPasswortanforderung,
        PasswortEingeben,
        ModemFehlerBeiPasswortEingabe,
        PasswortEingabeWarFalsch,
        ProblemBeimVerbindungsaufbauMitDemModem,
        AntwortKannNichtDekodiertWerden,
        DLLInitialisierungsFehlerUngueltigerZugriffAufSpeicherstelle,
        EBW240BreakOderUeberlastDetektiert,
        PegelwandlerUeberlastDetektiert,
        NichtInitialisiert,
        FehlerMeldungOhneText,
        UnbekannterFehlerCode,

        // Weitere Meldungen (ohne eigenen Text in SprachAusgabe)
        EASYBusFehlerBefehlUnbekannt = 100,
        EASYBusFehlerZB3ByteIntUnerwartetesFehlerbyte,  // Startwert vor dem Einlesen
        gerätLieferUnzureichend,                        // Startwert der Bereiche (mit 100000022)
        Kommunikationsfehler,
        UnbekannteMesseinheitInMessDaten,
        Sensor_nicht_vorhanden,                         // Messwert 100000001
        ERR_INTERN_PC2GERAET_HANDLER,
        FEHLER_ROSEN_AUFZEICHNUNG_BEENDET,              // Erweiterter Code 100000019

        // Andere Schreibweisen
        nichtInitialisiert = NichtInitialisiert,
        Wert_nicht_eingelesen = NichtInitialisiert,
        ERR_AD_FUELLSTAND_OHNE_SENSOR = Sensor_nicht_vorhanden,
        FEHLER_ROSEN_SCHLÜSSEL_UNGÜLTIG = WertAusserhalbDesGueltigenBereichs,
        wartet_auf_Pcode = RueckgabewertIstFehlercode,                         // mit 100000022: noch keine Daten
    }

    /// <summary>
    /// Erweiterte Fehlercodes, die ein Sensormodul statt eines Messwertes (>= 1e8) liefert.
    /// Aus den Aufrufern: 100000001 kein Sensor, 100000019 Aufzeichnung beendet, 100000022 noch nichts gelesen.
    /// </summary>
    public enum eEASYBusFliessPunktFehlerMeldungen
    {
        /// <summary>
        /// Each code is 100000000 plus a small number; 100000007 to 100000013 have no name, so
        /// casting such a reading to this enum gives an unnamed value whose ToString() is just the
        /// number.
        /// </summary>
        KeinSensor = 100000001,
        MessBereichUeberschritten = 100000002,
        MessBereichUnterschritten = 100000003,
        BerechnungNichtMoeglich = 100000004,
        SystemFehler = 100000005,
        BatterieLeer = 100000006,
        AufzeichungsFehlerEEPROMFehler = 100000014,
        AufzeichungsFehlerEEPROMCheckSummeFalsch = 100000015,
        AufzeichungsFehlerSystemNeustart = 100000016,
        AufzeichungsFehlerDatenZeiger = 100000017,
        AufzeichungsFehlerMarkierungDatenUngueltig = 100000018,
        AufzeichnungBeendet = 100000019,
        AufzeichnungGestartet = 100000020,
        DatenUngueltig = 100000021,
        KeineDatenVorhanden = 100000022,
    }
}
