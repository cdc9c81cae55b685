namespace ProgrammStatus.StatusCode
{
  // Die verwendeten Status Codes dessen Text in der
  // jeweiligen Spracheinstellung ausgegeben wird:
  //
  // Folgen sind:
  // 1-10: Dll-Verwaltung Setup und Frage der verfügbaren übertragungseinheiten
  // 20-30: Dll-Verwaltung Messwert Aufzeichnung

  public enum eStatusCode
  {
    /// <summary>
    /// Zero is the enum's default, so an unassigned eStatusCode field or a default(eStatusCode)
    /// reads as this value.
    /// </summary>
    UeberwachungsDLLGestartet=  0,
    /// <summary>
    /// The values are explicit, so stored or compared numbers keep their meaning only if existing
    /// values stay unchanged. New entries must use free numbers.
    /// </summary>
    SucheVorhandeneGDUSBGestartet    = 10, // Beschreibt den Start der Suche nach verfügbaren Usb Einheiten für das Programm
    SucheVorhandeneGDUSBBeendet    = 11, // Beschreibt das Ende der Suche nach verfügbaren Usb Einheiten für das Programm
    /// <summary>
    /// The recording lifecycle uses 20 to 22: started, aborted, then normal end.
    /// </summary>
    AufzeichnungGestartet         = 20, // Aufzeichnung oder Überwachung wird durchgeführt
    AufzeichnungAbgebrochen       = 21, // Abbruch der Überwachung oder Aufzeichnung
    AufzeichnungBeendet           = 22, // Normales Ende der Überwachung oder Aufzeichnung
    /// <summary>
    /// Codes 100 to 122 cover the connection setup and values read from the unit. Codes 103 to 122
    /// each have a matching set code.
    /// </summary>
    InitialisiereGDUSBVerbindung  = 100, // Programm startet einen Verbindungsversuch zur GDUSB
    SetzteGDUSBZurück             = 101, // Programm setzt Div. Verbindungsdaten auf der GDUSB zurück
    SeriennummerGelesen           = 102, // Programm hat die Seriennummer der Einheit erhalten
    AnzeigeEinheitGelesen         = 103, // Programm hat die Anzeige Einheit von der GDUSB gelesen
    AnzeigeMessartGelesen         = 104, // Programm hat die Messart gelesen
    AnzeigeMinWertGelesen         = 105, // Programm hat den MinWert der Anzeige erhalten
    AnzeigeMaxWertGelesen         = 106, // Programm hat den MaxWert erhalten
    AnzeigeWertGelesen            = 107, // Programm hat eine Messergebnis gelesen
    OffsetGelesen                 = 108, // Programm hat den Eichwert des Samplers gelesen
    ScaleGelesen                  = 109, // Programm hat Scale gelesen
    TiefPassFilterGelesen         = 110, // Programm hat TiefPassFilterdaten gelesen
    ZyklusZeitGelesen             = 111, // Programm hat ZyklusZeit gelesen
    StartBedingungGelesen         = 112, // Programm hat StartBedingung gelesen
    StoppBedingungGelesen         = 113, // Programm hat StoppBedingung gelesen
    Schwellwert1Gelesen           = 114, // Programm hat Schwellwert1 gelesen
    Schwellwert2Gelesen           = 115, // Programm hat Schwellwert2 gelesen
    Schwellwert3Gelesen           = 116, // Programm hat Schwellwert3 gelesen
    Schwellwert4Gelesen           = 117, // Programm hat Schwellwert4 gelesen
    PreTriggerGelesen             = 118, // Programm hat PreTrigger gelesen
    StoppZeitGelesen              = 119, // Programm hat StoppZeit gelesen
    StoppVerzögerungGelesen       = 120, // Programm hat der Verzögerungsdaten gelesen
    MeeresHöhenKorrekturGelesen   = 121, // Programm hat die MeeresHöhen-Kor. gelesen
    AltitudeGelesen               = 122, // Programm hat die MeeresHöhe gelesen

    /// <summary>
    /// Each set code from 200 to 219 is its read code plus 97, in the same order. For example,
    /// OffsetGelesen 108 + 97 = OffsetGesetzt 205. Inserting a value in one group without the other
    /// breaks this pairing.
    /// </summary>
    AnzeigeEinheitGesetzt         = 200, // Programm hat die AnzeigeEinheit gesetzt
    AnzeigeMessartGesetzt         = 201, // Programm hat die Messart gesetzt
    AnzeigeMinWertGesetzt         = 202, // Programm hat den MinWert der Anzeige gesetzt
    AnzeigeMaxWertGesetzt         = 203, // Programm hat den MaxWert gesetzt
    AnzeigeWertGesetzt            = 204, // Programm hat einen Messergebniswert gesetzt
    OffsetGesetzt                 = 205, // Programm hat den Eichwert des Samplers gesetzt
    ScaleGesetzt                  = 206, // Programm hat Scale gesetzt
    TiefPassFilterGesetzt         = 207, // Programm hat TiefPassFilterdaten gesetzt
    ZyklusZeitGesetzt             = 208, // Programm hat ZyklusZeit gesetzt
    StartBedingungGesetzt         = 209, // Programm hat StartBedingung gesetzt
    StoppBedingungGesetzt         = 210, // Programm hat StoppBedingung gesetzt
    Schwellwert1Gesetzt           = 211, // Programm hat Schwellwert1 gesetzt
    Schwellwert2Gesetzt           = 212, // Programm hat Schwellwert2 gesetzt
    Schwellwert3Gesetzt           = 213, // Programm hat Schwellwert3 gesetzt
    Schwellwert4Gesetzt           = 214, // Programm hat Schwellwert4 gesetzt
    PreTriggerGesetzt             = 215, // Programm hat PreTrigger gesetzt
    StoppZeitGesetzt              = 216, // Programm hat StoppZeit gesetzt
    StoppVerzögerungGesetzt       = 217, // Programm hat der Verzögerungsdaten gesetzt
    MeeresHöhenKorrekturGesetzt   = 218, // Programm hat die MeeresHöhen-Kor. gesetzt
    AltitudeGesetzt               = 219, // Programm hat die MeeresHöhie gesetzt
    /// <summary>
    /// This code and the one after it have no read counterpart.
    /// </summary>
    EchtZeitUhrGesetzt            = 220, // Programm hat die EchtZeitUhr gesetzt
    TrenneGDUSBVerbindung         = 221  // Programm trennt die USB-Verbindung
  }
}
