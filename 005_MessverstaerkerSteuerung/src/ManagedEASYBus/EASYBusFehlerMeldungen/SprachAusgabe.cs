/*
 * Turns an EASYBus status code into readable message text taken from the project's resource
 * strings. A caller passes an eEASYBusFehlerMeldungen value and, optionally, a double. The
 * two-argument Text method picks the resource string through one large switch. The double matters
 * only for RueckgabewertIstFehlercode: if it is at least 1e+08, it is cast to
 * eEASYBusFliessPunktFehlerMeldungen and a more specific message replaces the generic one. The
 * one-argument overload forwards -1, so it never reaches that refinement. No state is kept, so
 * calls need no particular order.
 */
using ManagedEASYBus;

namespace ManagedEASYBus.EASYBusFehlerMeldungen
{
  /// <summary>
  /// Holds only the two lookup methods and has no fields, so each result depends only on the
  /// arguments and the resource strings.
  /// </summary>
  public static class SprachAusgabe
  {
    /// <summary>
    /// Convenience form for codes that have no extra numeric detail; for example,
    /// Text(RueckgabewertIstFehlercode) returns the generic RueckgabewertIstFehlercode text,
    /// because the forwarded -1 is below the threshold.
    /// </summary>
    public static string Text(eEASYBusFehlerMeldungen inEASYBusFehlerMeldungen)
    {
      // -1 is chosen so the test indblErweiterteFehlerMeldung >= 1e+08 fails and the nested switch
      // is skipped.
      return Text(inEASYBusFehlerMeldungen, -1);
    }

    /// <summary>
    /// The second argument is read only in the RueckgabewertIstFehlercode case; for every other
    /// code it has no effect on the result.
    /// </summary>
    public static string Text(eEASYBusFehlerMeldungen inEASYBusFehlerMeldungen, double indblErweiterteFehlerMeldung)
    {
      // Every branch of the switch below, including default, overwrites this value, so the empty
      // string is never what the method returns.
      string rueckmeldung = string.Empty;

      // Case labels must be distinct constants, so a code can map to only one branch here. Several
      // codes may still share a resource string, as Sensor_nicht_vorhanden and the recording codes
      // further down do.
      switch (inEASYBusFehlerMeldungen)
      {
        case eEASYBusFehlerMeldungen.OK:
          // The strings come from the generated resource class, so their language follows that
          // class's Culture setting or, if it is unset, the current UI culture.
          rueckmeldung = Properties.Resources.OK;
          break;
        case eEASYBusFehlerMeldungen.UngueltigeOderNichtUnterstuetztePortnummer:
          rueckmeldung = Properties.Resources.UngueltigeOderNichtUnterstuetztePortnummer;
          break;
        case eEASYBusFehlerMeldungen.PortBereitsGeoeffnet:
          rueckmeldung = Properties.Resources.PortBereitsGeoeffnet;
          break;
        case eEASYBusFehlerMeldungen.PortNichtBereit:
          rueckmeldung = Properties.Resources.PortNichtBereit;
          break;
        case eEASYBusFehlerMeldungen.KannKeineWarteSchlangenEinrichten:
          rueckmeldung = Properties.Resources.KannKeineWarteSchlangenEinrichten;
          break;
        case eEASYBusFehlerMeldungen.FehlerInStandardParametern:
          rueckmeldung = Properties.Resources.FehlerInStandardParametern;
          break;
        case eEASYBusFehlerMeldungen.PegelwandlerWirdNichtUnterstuetztOderIstUngueltig:
          rueckmeldung = Properties.Resources.PegelwandlerWirdNichtUnterstuetztOderIstUngueltig;
          break;
        case eEASYBusFehlerMeldungen.HardwareNichtVorhanden:
          rueckmeldung = Properties.Resources.HardwareNichtVorhanden;
          break;
        case eEASYBusFehlerMeldungen.UngueltigeBytegroesse:
          rueckmeldung = Properties.Resources.UngueltigeBytegroesse;
          break;
        case eEASYBusFehlerMeldungen.NichtUnterstuetzteBaudrate:
          rueckmeldung = Properties.Resources.NichtUnterstuetzteBaudrate;
          break;
        case eEASYBusFehlerMeldungen.BreakZustandDetektiert:
          rueckmeldung = Properties.Resources.BreakZustandDetektiert;
          break;
        case eEASYBusFehlerMeldungen.FrameFehlerDetektiert:
          rueckmeldung = Properties.Resources.FrameFehlerDetektiert;
          break;
        case eEASYBusFehlerMeldungen.ZeichenPufferUeberlaufAufgetreten:
          rueckmeldung = Properties.Resources.ZeichenPufferUeberlaufAufgetreten;
          break;
        case eEASYBusFehlerMeldungen.EingangsPufferUeberlaufAufgetreten:
          rueckmeldung = Properties.Resources.EingangsPufferUeberlaufAufgetreten;
          break;
        case eEASYBusFehlerMeldungen.ParityFehlerDetektiert:
          rueckmeldung = Properties.Resources.ParityFehlerDetektiert;
          break;
        case eEASYBusFehlerMeldungen.KonnteDCBNichtBilden:
          rueckmeldung = Properties.Resources.KonnteDCBNichtBilden;
          break;
        case eEASYBusFehlerMeldungen.KonnteSchnittstelleNichtInitialisieren:
          rueckmeldung = Properties.Resources.KonnteSchnittstelleNichtInitialisieren;
          break;
        case eEASYBusFehlerMeldungen.KonnteNachrichtNichtSenden:
          rueckmeldung = Properties.Resources.KonnteNachrichtNichtSenden;
          break;
        case eEASYBusFehlerMeldungen.SensormodulAntwortetNicht:
          rueckmeldung = Properties.Resources.SensormodulAntwortetNicht;
          break;
        case eEASYBusFehlerMeldungen.FalscheNachrichtenLaenge:
          rueckmeldung = Properties.Resources.FalscheNachrichtenLaenge;
          break;
        case eEASYBusFehlerMeldungen.CRCCodeFalsch:
          rueckmeldung = Properties.Resources.CRCCodeFalsch;
          break;
        case eEASYBusFehlerMeldungen.RueckgeleseneAdresseFalsch:
          rueckmeldung = Properties.Resources.RueckgeleseneAdresseFalsch;
          break;
        case eEASYBusFehlerMeldungen.KonntePortNichtSchliessen:
          rueckmeldung = Properties.Resources.KonntePortNichtSchliessen;
          break;
        case eEASYBusFehlerMeldungen.Testcode:
          rueckmeldung = Properties.Resources.Testcode;
          break;
        case eEASYBusFehlerMeldungen.EchodatenNichtIdentisch:
          rueckmeldung = Properties.Resources.EchodatenNichtIdentisch;
          break;
        case eEASYBusFehlerMeldungen.UebergebenerCodeUngueltig:
          rueckmeldung = Properties.Resources.UebergebenerCodeUngueltig;
          break;
        case eEASYBusFehlerMeldungen.UebertragungsfehlerDezimalpunktInformationUngueltig:
          rueckmeldung = Properties.Resources.UebertragungsfehlerDezimalpunktInformationUngueltig;
          break;
        case eEASYBusFehlerMeldungen.UebertragungsfehlerFFeldNichtKorrekt:
          rueckmeldung = Properties.Resources.UebertragungsfehlerFFeldNichtKorrekt;
          break;
        case eEASYBusFehlerMeldungen.WertAusserhalbDesGueltigenBereichs:
          rueckmeldung = Properties.Resources.WertAusserhalbDesGueltigenBereichs;
          break;
        case eEASYBusFehlerMeldungen.KeineEchodatenEmpfangen:
          rueckmeldung = Properties.Resources.KeineEchodatenEmpfangen;
          break;
        case eEASYBusFehlerMeldungen.EchodatenUnvollstaendig:
          rueckmeldung = Properties.Resources.EchodatenUnvollstaendig;
          break;
        case eEASYBusFehlerMeldungen.RueckgabewertIstFehlercode:
          // The generic text is set first and stays in place whenever the extra value is below
          // 1e+08; for example, -1 or 5e7 both yield the plain RueckgabewertIstFehlercode message.
          rueckmeldung = Properties.Resources.RueckgabewertIstFehlercode;
          // Only values from 1e+08 upward are read as an extended code. Smaller doubles are
          // treated as having no extra detail.
          if (indblErweiterteFehlerMeldung >= 1e+08)
          {
            // The explicit double-to-enum cast drops any fraction, so 150000000.9 is matched as if
            // it were 150000000 before being compared with the members below.
            switch ((eEASYBusFliessPunktFehlerMeldungen)indblErweiterteFehlerMeldung)
            {
              case eEASYBusFliessPunktFehlerMeldungen.MessBereichUeberschritten:
                rueckmeldung = Properties.Resources.MessBereichUeberschritten;
                break;
              case eEASYBusFliessPunktFehlerMeldungen.MessBereichUnterschritten:
                rueckmeldung = Properties.Resources.MessBereichUnterschritten;
                break;
              case eEASYBusFliessPunktFehlerMeldungen.BerechnungNichtMoeglich:
                rueckmeldung = Properties.Resources.BerechnungNichtMoeglich;
                break;
              case eEASYBusFliessPunktFehlerMeldungen.SystemFehler:
                rueckmeldung = Properties.Resources.SystemFehler;
                break;
              case eEASYBusFliessPunktFehlerMeldungen.BatterieLeer:
                rueckmeldung = Properties.Resources.BatterieLeer;
                break;
              case eEASYBusFliessPunktFehlerMeldungen.KeinSensor:
                rueckmeldung = Properties.Resources.KeinSensor;
                break;
              case eEASYBusFliessPunktFehlerMeldungen.AufzeichungsFehlerEEPROMFehler:
                rueckmeldung = Properties.Resources.AufzeichungsFehlerEEPROMFehler;
                break;
              case eEASYBusFliessPunktFehlerMeldungen.AufzeichungsFehlerEEPROMCheckSummeFalsch:
                rueckmeldung = Properties.Resources.AufzeichungsFehlerEEPROMCheckSummeFalsch;
                break;
              case eEASYBusFliessPunktFehlerMeldungen.AufzeichungsFehlerSystemNeustart:
                rueckmeldung = Properties.Resources.AufzeichungsFehlerSystemNeustart;
                break;
              case eEASYBusFliessPunktFehlerMeldungen.AufzeichungsFehlerDatenZeiger:
                rueckmeldung = Properties.Resources.AufzeichungsFehlerDatenZeiger;
                break;
              case eEASYBusFliessPunktFehlerMeldungen.AufzeichungsFehlerMarkierungDatenUngueltig:
                rueckmeldung = Properties.Resources.AufzeichungsFehlerMarkierungDatenUngueltig;
                break;
              case eEASYBusFliessPunktFehlerMeldungen.KeineDatenVorhanden:
                rueckmeldung = Properties.Resources.KeineDatenVorhanden;
                break;
              case eEASYBusFliessPunktFehlerMeldungen.DatenUngueltig:
                rueckmeldung = Properties.Resources.DatenUngueltig;
                break;
              case eEASYBusFliessPunktFehlerMeldungen.AufzeichnungBeendet:
                rueckmeldung = Properties.Resources.AufzeichnungBeendet;
                break;
              case eEASYBusFliessPunktFehlerMeldungen.AufzeichnungGestartet:
                rueckmeldung = Properties.Resources.AufzeichnungGestartet;
                break;
              // A value at or above 1e+08 that matches none of the listed members gives the
              // unknown-code text rather than the generic RueckgabewertIstFehlercode text, so the
              // caller can tell an unrecognised detail from a missing one.
              default:
                rueckmeldung = Properties.Resources.UnbekannterFehlerCode;
                break;
            }
          }
          // The breaks inside the nested switch leave only that switch; this break is what leaves
          // the outer one.
          break;
        // This reuses the KeinSensor resource, the same text the floating-point KeinSensor code
        // produces. Both paths therefore show an identical message, and editing that resource
        // changes both.
        case eEASYBusFehlerMeldungen.Sensor_nicht_vorhanden:
          rueckmeldung = Properties.Resources.KeinSensor;
          break;
        // The two CTS-related send failures here and further down each have their own resource,
        // separate from the plain KonnteNachrichtNichtSenden text.
        case eEASYBusFehlerMeldungen.KonnteNachrichtNichtSendenCTSTimeout:
          rueckmeldung = Properties.Resources.KonnteNachrichtNichtSendenCTSTimeout;
          break;
        case eEASYBusFehlerMeldungen.NegativeQuittungVomSensormodul:
          rueckmeldung = Properties.Resources.NegativeQuittungVomSensormodul;
          break;
        case eEASYBusFehlerMeldungen.KontrollCodeF2NichtKorrekt:
          rueckmeldung = Properties.Resources.KontrollCodeF2NichtKorrekt;
          break;
        case eEASYBusFehlerMeldungen.NachrichtenlaengenBitsNichtKorrekt:
          rueckmeldung = Properties.Resources.NachrichtenlaengenBitsNichtKorrekt;
          break;
        case eEASYBusFehlerMeldungen.EmpfangeneDatenImGesperrtenWertebereich:
          rueckmeldung = Properties.Resources.EmpfangeneDatenImGesperrtenWertebereich;
          break;
        case eEASYBusFehlerMeldungen.UebertragungsfehlerCRCCodeBeiEchodatenFalsch:
          rueckmeldung = Properties.Resources.UebertragungsfehlerCRCCodeBeiEchodatenFalsch;
          break;
        case eEASYBusFehlerMeldungen.KonnteNachrichtNichtSendenCTSWechselt:
          rueckmeldung = Properties.Resources.KonnteNachrichtNichtSendenCTSWechselt;
          break;
        case eEASYBusFehlerMeldungen.GesendeterWertUngleichEmpfangenerWertCRCIstOK:
          rueckmeldung = Properties.Resources.GesendeterWertUngleichEmpfangenerWertCRCIstOK;
          break;
        // Each remaining named code maps one-to-one onto the resource of the same name, so adding
        // a code means adding both a case here and a matching resource entry.
        case eEASYBusFehlerMeldungen.MehrAls240SensorModuleVorhanden:
          rueckmeldung = Properties.Resources.MehrAls240SensorModuleVorhanden;
          break;
        case eEASYBusFehlerMeldungen.AnzahlDerZuLesendenDatenUeberschreitetMaximalenWert:
          rueckmeldung = Properties.Resources.AnzahlDerZuLesendenDatenUeberschreitetMaximalenWert;
          break;
        case eEASYBusFehlerMeldungen.SystemInitialisierungFehlerhaft:
          rueckmeldung = Properties.Resources.SystemInitialisierungFehlerhaft;
          break;
        case eEASYBusFehlerMeldungen.UnerwarteteAntwort:
          rueckmeldung = Properties.Resources.UnerwarteteAntwort;
          break;
        case eEASYBusFehlerMeldungen.ModemAntwortetnicht:
          rueckmeldung = Properties.Resources.ModemAntwortetnicht;
          break;
        case eEASYBusFehlerMeldungen.ModemAntwortFehlerhaft:
          rueckmeldung = Properties.Resources.ModemAntwortFehlerhaft;
          break;
        case eEASYBusFehlerMeldungen.EsKonnteKeineVerbindungAufgebautWerden:
          rueckmeldung = Properties.Resources.EsKonnteKeineVerbindungAufgebautWerden;
          break;
        case eEASYBusFehlerMeldungen.EsKonnteKeineVerbindungAufgebautWerdenTimeoutBeimWaehlversuch:
          rueckmeldung = Properties.Resources.EsKonnteKeineVerbindungAufgebautWerdenTimeoutBeimWaehlversuch;
          break;
        case eEASYBusFehlerMeldungen.ZustandDerModemVerbindungKannNichtFestgestelltWerden:
          rueckmeldung = Properties.Resources.ZustandDerModemVerbindungKannNichtFestgestelltWerden;
          break;
        case eEASYBusFehlerMeldungen.FehlerBeimEmpfangDerPasswortanforderung:
          rueckmeldung = Properties.Resources.FehlerBeimEmpfangDerPasswortanforderung;
          break;
        case eEASYBusFehlerMeldungen.PasswortEingeben:
          rueckmeldung = Properties.Resources.PasswortEingeben;
          break;
        case eEASYBusFehlerMeldungen.ModemFehlerBeiPasswortEingabe:
          rueckmeldung = Properties.Resources.ModemFehlerBeiPasswortEingabe;
          break;
        case eEASYBusFehlerMeldungen.PasswortEingabeWarFalsch:
          rueckmeldung = Properties.Resources.PasswortEingabeWarFalsch;
          break;
        case eEASYBusFehlerMeldungen.ProblemBeimVerbindungsaufbauMitDemModem:
          rueckmeldung = Properties.Resources.ProblemBeimVerbindungsaufbauMitDemModem;
          break;
        case eEASYBusFehlerMeldungen.AntwortKannNichtDekodiertWerden:
          rueckmeldung = Properties.Resources.AntwortKannNichtDekodiertWerden;
          break;
        case eEASYBusFehlerMeldungen.DLLInitialisierungsFehlerUngueltigerZugriffAufSpeicherstelle:
          rueckmeldung = Properties.Resources.DLLInitialisierungsFehlerUngueltigerZugriffAufSpeicherstelle;
          break;
        case eEASYBusFehlerMeldungen.EBW240BreakOderUeberlastDetektiert:
          rueckmeldung = Properties.Resources.EBW240BreakOderUeberlastDetektiert;
          break;
        case eEASYBusFehlerMeldungen.PegelwandlerUeberlastDetektiert:
          rueckmeldung = Properties.Resources.PegelwandlerUeberlastDetektiert;
          break;
        case eEASYBusFehlerMeldungen.NichtInitialisiert:
          rueckmeldung = Properties.Resources.NichtInitialisiert;
        break;
       // FehlerMeldungOhneText still returns a resource string; whatever that resource holds is
       // passed back unchanged.
       case eEASYBusFehlerMeldungen.FehlerMeldungOhneText:
          rueckmeldung = Properties.Resources.FehlerMeldungOhneText;
        break;
        // These four labels catch raw numeric values that reach the method through a cast. Because
        // duplicate case labels do not compile, none of the named members above uses 1000, 1001,
        // 1100 or 1101. Giving a named member one of those values would require removing the
        // matching numeric case.
        case (eEASYBusFehlerMeldungen)1000:
          rueckmeldung = Properties.Resources.AufzeichnungGestartet;
          break;
        // 1001 and 1101 both produce AufzeichnungBeendet, so a caller cannot tell them apart from
        // the text alone.
        case (eEASYBusFehlerMeldungen)1001:
          rueckmeldung = Properties.Resources.AufzeichnungBeendet;
          break;
        // 1100 reuses the same system-restart recording text as the
        // AufzeichungsFehlerSystemNeustart member of the floating-point codes.
        case (eEASYBusFehlerMeldungen)1100:
          rueckmeldung = Properties.Resources.AufzeichungsFehlerSystemNeustart;
          break;
        case (eEASYBusFehlerMeldungen)1101:
          rueckmeldung = Properties.Resources.AufzeichnungBeendet;
          break;
       // The named UnbekannterFehlerCode label is stacked onto default, so it and any value not
       // matched above give the same text. That covers undefined numbers cast to the enum, such as
       // (eEASYBusFehlerMeldungen)12345.
       case eEASYBusFehlerMeldungen.UnbekannterFehlerCode:
        default :
          rueckmeldung = Properties.Resources.UnbekannterFehlerCode;
          break;
      }

      // Exactly one resource string is returned per call; when the extended refinement applies, it
      // is the nested switch's choice, not the generic RueckgabewertIstFehlercode text.
      return rueckmeldung;
    }
  }
}
