/*
 * Turns a status code from eStatusCode into its display text by switching on the code and
 * returning the matching string from the Resources class. Callers pass a code and get a message
 * back. A code without a matching case raises an exception, so each new enum member that should be
 * displayable needs a case here as well.
 */
using System;
using ProgrammStatus.StatusCode;
using ProgrammStatus.Properties;

namespace ProgrammStatus
{
  /// <summary>
  /// Static and without fields, so Text keeps no state between calls and can be called from
  /// anywhere in any order.
  /// </summary>
  public static class SprachAusgabe
  {
    /// <summary>
    /// Führt die Ausgabeumsetzung des enum auf einem Text durch
    /// </summary>
    /// <param name="inStatusCode">Die wiederzugebende Textausgabe</param>
    public static string Text( eStatusCode inStatusCode )
    {
      // Holds the chosen text. Its initial value never reaches the caller, because each case
      // overwrites it and the default case throws before the return.
      string Antwort = "";

      // Matches on the enum value, so a code such as SeriennummerGelesen, numeric 102, selects
      // Resources.SeriennummerGelesen. An integer cast to eStatusCode that names no member reaches
      // the default case.
      switch( inStatusCode )
      {
        // A resource property is read only when its case is hit, so each call reads exactly one
        // resource string.
        case eStatusCode.UeberwachungsDLLGestartet: Antwort = Resources.UeberwachungsDLLGestartet; break;
        case eStatusCode.SucheVorhandeneGDUSBGestartet: Antwort = Resources.SucheVorhandeneGDUSBGestartet; break;
        case eStatusCode.SucheVorhandeneGDUSBBeendet: Antwort = Resources.SucheVorhandeneGDUSBBeendet ; break;
        case eStatusCode.InitialisiereGDUSBVerbindung: Antwort = Resources.InitialisiereGDUSBVerbindung ; break;
        case eStatusCode.SetzteGDUSBZurück: Antwort = Resources.SetzteGDUSBZurück ; break;
        case eStatusCode.SeriennummerGelesen: Antwort = Resources.SeriennummerGelesen ; break;
        case eStatusCode.AnzeigeEinheitGelesen: Antwort = Resources.AnzeigeEinheitGelesen ; break;
        case eStatusCode.AnzeigeEinheitGesetzt : Antwort = Resources.AnzeigeEinheitGelesen ; break;
        case eStatusCode.AnzeigeMessartGelesen: Antwort = Resources.AnzeigeMessartGelesen ; break;
        case eStatusCode.AnzeigeMinWertGelesen: Antwort = Resources.AnzeigeMinWertGelesen ; break;
        case eStatusCode.AnzeigeMaxWertGelesen: Antwort = Resources.AnzeigeMaxWertGelesen ; break;
        case eStatusCode.AnzeigeWertGelesen: Antwort = Resources.AnzeigeWertGelesen ; break;
        case eStatusCode.OffsetGelesen: Antwort = Resources.OffsetGelesen ; break;
        case eStatusCode.OffsetGesetzt: Antwort = Resources.OffsetGelesen ; break;
        case eStatusCode.ScaleGelesen: Antwort = Resources.ScaleGelesen ; break;
        case eStatusCode.ScaleGesetzt : Antwort = Resources.ScaleGelesen ; break;
        case eStatusCode.TiefPassFilterGelesen : Antwort = Resources.TiefPassFilterGelesen ; break;
        case eStatusCode.TiefPassFilterGesetzt: Antwort = Resources.TiefPassFilterGelesen ; break;
        case eStatusCode.StartBedingungGelesen: Antwort = Resources.StartBedingungGelesen ; break;
        case eStatusCode.MeeresHöhenKorrekturGelesen: Antwort = Resources.MeeresHöhenKorrekturGelesen; break;
        case eStatusCode.MeeresHöhenKorrekturGesetzt : Antwort = Resources.MeeresHöhenKorrekturGelesen ; break;
        case eStatusCode.AltitudeGelesen : Antwort = Resources.AltitudeGelesen ; break;
        case eStatusCode.AltitudeGesetzt : Antwort = Resources.AltitudeGelesen ; break;
        case eStatusCode.AufzeichnungGestartet: Antwort = Resources.AufzeichnungGestartet ; break;
        case eStatusCode.AufzeichnungAbgebrochen: Antwort = Resources.AufzeichnungAbgebrochen ; break;
        case eStatusCode.AufzeichnungBeendet: Antwort = Resources.AufzeichnungBeendet ; break;
        case eStatusCode.PreTriggerGesetzt: Antwort = Resources.PreTriggerGesetzt ; break;
        case eStatusCode.Schwellwert1Gesetzt: Antwort = Resources.Schwellwert1Gesetzt ; break;
        case eStatusCode.Schwellwert2Gesetzt: Antwort = Resources.Schwellwert2Gesetzt ; break;
        case eStatusCode.Schwellwert3Gesetzt: Antwort = Resources.Schwellwert3Gesetzt ; break;
        case eStatusCode.Schwellwert4Gesetzt: Antwort = Resources.Schwellwert4Gesetzt ; break;
        case eStatusCode.StartBedingungGesetzt: Antwort = Resources.StartBedingungGesetzt; break;
        case eStatusCode.StoppBedingungGesetzt: Antwort = Resources.StoppBedingungGesetzt; break;
        case eStatusCode.StoppVerzögerungGesetzt: Antwort = Resources.StoppVerzögerungGesetzt; break;
        case eStatusCode.StoppZeitGesetzt: Antwort = Resources.StoppZeitGesetzt; break;
        case eStatusCode.EchtZeitUhrGesetzt: Antwort = Resources.EchtZeitUhrGesetzt; break;
        case eStatusCode.ZyklusZeitGesetzt: Antwort = Resources.ZyklusZeitGesetzt; break;
        case eStatusCode.TrenneGDUSBVerbindung: Antwort = Resources.TrenneGDUSBVerbindung; break;
        // Reached by every member without a case here, for example ZyklusZeitGelesen (111) or
        // Schwellwert1Gelesen (114). Callers must either pass only listed codes or catch this
        // exception, which carries a fixed German message and not the code that caused it.
        default: throw new Exception("StatusCode enum nicht in Textsuche vorhanden!");
      }

      // Only reached after a case has assigned a resource text.
      return Antwort;
    }
  }
}
