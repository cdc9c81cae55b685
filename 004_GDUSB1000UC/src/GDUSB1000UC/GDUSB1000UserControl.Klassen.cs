/*
 * Three nested data holders used by the control. clEinstellungen is the settings snapshot returned
 * by EinstellungenNachExternÜbergeben and applied by EinstellungenVonExternVornehmen.
 * evtargWertGeändert pairs an outgoing data packet with a COM port number for the onWertÄndern
 * event. InitGDUSB1000UserControl carries the starting values that the constructor and the first
 * combo box fills read through privInitialisation. Each is filled only by its constructor and
 * exposes read-only properties, so a changed value needs a new instance.
 */
using System;
using ManagedEASYBus;
using ManagedEASYBus.EASYBusMessArten;
using ManagedEASYBus.EASYBusEinheiten;
using EASYBusEinheiten = ManagedEASYBus.EASYBusEinheiten;


namespace GDUSB1000UC
{
    public partial class GDUSB1000UserControl
    {
        /// <summary>
        /// Klasse zum übergeben aller Parameter
        /// </summary>
        public class clEinstellungen
        {
            /// <summary>
            /// Fields are set once in the constructor; there are no setters.
            /// </summary>
            private ManagedEASYBus.EASYBusEinheiten.eEASYBusEinheiten privAnzeigeEinheit;

            private Double privdblOffset;

            private Double privdblScale;

            private GDUSB1000.Signale.eGDUSBSignale privStoppSignal;

            private GDUSB1000.Signale.eGDUSBSignale privStartSignal;

            private GDUSB1000.StartBedingungen.eStartBedingungen privStartBedingung;

            private GDUSB1000.StoppBedingungen.eStoppBedingung privStoppBedingung;

            /// <summary>
            /// Cycle time in milliseconds, as parsed from tbZyklusZeitInMilliSekunden.
            /// </summary>
            private UInt32 privui32ZyklusZeit;

            /// <summary>
            /// Parameter der Klasse vorbelegen
            /// </summary>
            /// <param name="inAnzeigeEinheit"></param>
            /// <param name="indblOffset"></param>
            /// <param name="indblScale"></param>
            /// <param name="inStoppSignal"></param>
            /// <param name="inStartSignal"></param>
            /// <param name="inStartBedingung"></param>
            /// <param name="inStoppBedingung"></param>
            /// <param name="inui32ZyklusZeit"></param>
            public clEinstellungen(EASYBusEinheiten.eEASYBusEinheiten inAnzeigeEinheit,
                                   Double indblOffset,Double indblScale,
                                   GDUSB1000.Signale.eGDUSBSignale inStoppSignal,GDUSB1000.Signale.eGDUSBSignale inStartSignal,
                                   GDUSB1000.StartBedingungen.eStartBedingungen inStartBedingung,GDUSB1000.StoppBedingungen.eStoppBedingung inStoppBedingung,
                                   UInt32 inui32ZyklusZeit)
            {
                // The parameters list the stop signal before the start signal, unlike the field
                // order. EinstellungenNachExternÜbergeben passes them in that order.
                privAnzeigeEinheit = inAnzeigeEinheit;
                privdblOffset = indblOffset;
                privdblScale = indblScale;
                privStoppSignal=inStoppSignal;
                privStartSignal=inStartSignal;
                privStartBedingung=inStartBedingung;
                privStoppBedingung=inStoppBedingung;
                privui32ZyklusZeit = inui32ZyklusZeit;
            }

            /// <summary>
            /// Anzeige Einheit
            /// </summary>
            public EASYBusEinheiten.eEASYBusEinheiten AnzeigeEinheit
            {
                get { return privAnzeigeEinheit; }
            }

            /// <summary>
            /// benutzerdefinierter Offset
            /// </summary>
            public Double Offset
            {
                get { return privdblOffset; }
            }

            /// <summary>
            /// Benutzerdiniererte Scale
            /// </summary>
            public Double Scale
            {
                get { return privdblScale; }
            }

            /// <summary>
            /// StoppSignal
            /// </summary>
            public GDUSB1000.Signale.eGDUSBSignale StoppSignal
            {
                get { return privStoppSignal; }
            }

            /// <summary>
            /// StartSignal
            /// </summary>
            public GDUSB1000.Signale.eGDUSBSignale StartSignal
            {
                get { return privStartSignal; }
            }

            /// <summary>
            /// StartBedingung
            /// </summary>
            public GDUSB1000.StartBedingungen.eStartBedingungen StartBedingung
            {
                get { return privStartBedingung; }
            }

            /// <summary>
            /// StoppBedingung
            /// </summary>
            public GDUSB1000.StoppBedingungen.eStoppBedingung StoppBedingung
            {
                get { return privStoppBedingung; }
            }

            /// <summary>
            /// Aufzeichnungsrate
            /// </summary>
            public UInt32 ZyklusZeit
            {
                get { return privui32ZyklusZeit; }
            }

        }


        /// <summary>
        /// Klasse zum austauschen von Eventargumenten
        /// </summary>
        public class evtargWertGeändert : EventArgs
        {
            private clEASYBusDatenPaket privAusgehendesDatenPaket;
            
            /// <summary>
            /// ComPort des zu setzenden Datenpaketes
            /// </summary>
            private Int16 privComPortNummer;

            /// <summary>
            /// Initialisieren einer evtargWertGeändert Klasse
            /// </summary>
            /// <param name="ini16ComPortNummer"></param>
            /// <param name="inDatenPaket"></param>
            public evtargWertGeändert(Int16 ini16ComPortNummer,clEASYBusDatenPaket inDatenPaket)
            {
                // When the value comes from the control's ComPortNummer property, it is -1 for an
                // interface name that does not parse as a COM port.
                privComPortNummer = ini16ComPortNummer;
                privAusgehendesDatenPaket = inDatenPaket;
            }

            /// <summary>
            /// ComPort des zu setzenden Datenpakets
            /// </summary>
            public Int16 ComPortNummer
            {
                get { return privComPortNummer; }
            }

            /// <summary>
            /// Getten des zu setzenden Datenpaketes
            /// </summary>
            public clEASYBusDatenPaket AusgehendesDatenPaket
            {
                get { return privAusgehendesDatenPaket; }
            }


        }

        #region InitGDUSB1000UserControl
        /// <summary>
        /// Starting values for one control instance. The constructor applies selections, cycle
        /// time, stop time and recording tick from it, and the combo box fills use it on their
        /// first fill.
        /// </summary>
        public class InitGDUSB1000UserControl
        {
            private GDUSB1000.StartBedingungen.eStartBedingungen privStartBedingung;

            private GDUSB1000.Signale.eGDUSBSignale privStartSignal;

            private GDUSB1000.StoppBedingungen.eStoppBedingung privStoppBedingung;

            private GDUSB1000.Signale.eGDUSBSignale privStoppSignal;
            
            private Int32 privi32StoppVerzögerung;

            private Int32 privi32ZyklusZeit;

            private Int32 privi32PreTriggerBytes;

            private Boolean privbVerwendeKanalInAufzeichnung;

            /// <summary>
            /// The interface name drives the header and the port number. It is checked for "USB" or
            /// "COM", and ComPortNummer removes "COM" and parses the rest, so "COM3" gives 3.
            /// </summary>
            private String privstrSchnittstelle;

            /// <summary>
            /// Written into tbSchwellWert5 by the constructor; that field is labelled as threshold
            /// 5 or stop time in seconds.
            /// </summary>
            private Int32 privi32TriggerSchwelle5OderStoppZeit;

            private Boolean privbGrossAnzeigeAktivieren;

            /// <summary>
            /// Initialisierungsparameter vom GDUSB1000
            /// </summary>
            /// <param name="inStartSignal"></param>
            /// <param name="inStartBedingung"></param>
            /// <param name="inStoppSignal"></param>
            /// <param name="inStoppBedingung"></param>
            /// <param name="ini32StoppVerzögerung"></param>
            /// <param name="ini32ZyklusZeit"></param>
            /// <param name="ini32PreTriggerBytes"></param>
            /// <param name="inbVerwendeKanalInAufzeichnung"></param>
            /// <param name="instrSchnittstelle"></param>
            /// <param name="ini32TriggerSchwelle5OderStoppZeit"></param>
            /// <param name="inbGrossAnzeigeAktivieren"></param>
            public InitGDUSB1000UserControl(GDUSB1000.StartBedingungen.eStartBedingungen inStartBedingung,
                                            GDUSB1000.Signale.eGDUSBSignale inStartSignal,
                                            GDUSB1000.StoppBedingungen.eStoppBedingung inStoppBedingung,
                                            GDUSB1000.Signale.eGDUSBSignale inStoppSignal,
                                            Int32 ini32StoppVerzögerung,Int32 ini32ZyklusZeit,Int32 ini32PreTriggerBytes,
                                            Boolean inbVerwendeKanalInAufzeichnung,String instrSchnittstelle,
                                            Int32 ini32TriggerSchwelle5OderStoppZeit,Boolean inbGrossAnzeigeAktivieren)
            {
                       // Constructor order is start condition, start signal, stop condition, stop
                       // signal, which differs from the clEinstellungen constructor.
                       privStartBedingung=inStartBedingung;
                       privStartSignal=inStartSignal;
                       privStoppBedingung=inStoppBedingung;
                       privStoppSignal=inStoppSignal;
                       
                       privi32StoppVerzögerung=ini32StoppVerzögerung;
                       privi32ZyklusZeit=ini32ZyklusZeit;
                       privi32PreTriggerBytes=ini32PreTriggerBytes;
                       privbVerwendeKanalInAufzeichnung=inbVerwendeKanalInAufzeichnung;

                       privstrSchnittstelle = instrSchnittstelle;
                       privi32TriggerSchwelle5OderStoppZeit = ini32TriggerSchwelle5OderStoppZeit;
                       privbGrossAnzeigeAktivieren = inbGrossAnzeigeAktivieren;
            }

            /// <summary>
            /// Startbedingung
            /// </summary>
            public GDUSB1000.StartBedingungen.eStartBedingungen StartBedingung
            {
                get { return privStartBedingung; }
            }

            /// <summary>
            /// Kanal für die Startbedingung
            /// </summary>
            public GDUSB1000.Signale.eGDUSBSignale StartSignal
            {
                get { return privStartSignal; }
            }

            /// <summary>
            /// Stoppbedingung
            /// </summary>
            public GDUSB1000.StoppBedingungen.eStoppBedingung StoppBedingung
            {
                get { return privStoppBedingung; }
            }

            /// <summary>
            /// Kanal für die Stoppbedingung
            /// </summary>
            public GDUSB1000.Signale.eGDUSBSignale StoppSignal
            {
                get { return privStoppSignal; }
            }

            public Int32 StoppVerzögerung
            {
                get { return privi32StoppVerzögerung; }
            }

            /// <summary>
            /// Initial text of the cycle time field; SetzeAnzeigeWert does not change it.
            /// </summary>
            public Int32 ZyklusZeit
            {
                get { return privi32ZyklusZeit; }
            }

            public Int32 PreTriggerBytes
            {
                get { return privi32PreTriggerBytes; }
            }

            /// <summary>
            /// Initial tick of the recording checkbox.
            /// </summary>
            public Boolean VerwendeKanalInAufzeichnung
            {
                get { return privbVerwendeKanalInAufzeichnung; }
            }

            public String Schnittstelle
            {
                get { return privstrSchnittstelle; }
            }

            public Int32 TriggerSchwelle5OderStoppZeitInSekunden
            {
                get { return privi32TriggerSchwelle5OderStoppZeit; }
            }

            public Boolean GrossAnzeigeAktivieren
            {
                get 
                {
                    return privbGrossAnzeigeAktivieren; 
                }               
            }

        }
        #endregion
    }
}
