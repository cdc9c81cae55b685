using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Interop;
using System.Windows.Media.Animation;
using System.Windows.Forms;

using USBMehrfachAusleseSoftware.Properties;

using ManagedEASYBus;
using Microsoft.Win32;
using Application = System.Windows.Application;
using DispatcherTimer = System.Windows.Threading.DispatcherTimer;
using MessageBox = System.Windows.MessageBox;
using OpenFileDialog = System.Windows.Forms.OpenFileDialog;
using SaveFileDialog = Microsoft.Win32.SaveFileDialog;
using System.Globalization;
using System.ComponentModel.Design.Serialization;
using System.Security.Cryptography;

using System.Data.SQLite;
using System.Windows.Markup;
using System.Security.Policy;

using System.IO.Ports;

using SiLabs; // GUI Steuerung
using GDUSB1000.GDUSBBackgroundWorker;
using ManagedEASYBus.EASYBusBefehle;
using EASYBusEigenschaften;
using ManagedEASYBus.EASYBusSerienNummern;
using ManagedEASYBus.GDUSB;
using ManagedEASYBus.GDUSB.GeraeetespezifischeFunktion;
using EASYBusFehlerMeldungen = ManagedEASYBus.EASYBusFehlerMeldungen;
using GDUSB1000UC;

namespace USBMehrfachAusleseSoftware
{
	/// <summary>
	/// Interaktionslogik für MainWindow.xaml
	/// </summary>
	/// Die Hauptklasse in der mal alles so halbwegs im Zusammenhang erstmal gemacht wird
	/// 
	public partial class MainWindow : Window
	{
		private void bgwGDUSBSuchenUndAuflisten_DoWork(object sender, DoWorkEventArgs e)
		{
			// Erzeugen der gewünschte Sprache im neuen Thread
			var userCulture = new CultureInfo(Settings.Default.settingProgrammSprache);
			// The background worker runs on its own thread, so the culture from the program
			// setting is set here too; otherwise resource texts and number formats on this thread
			// would follow the system culture.
			Thread.CurrentThread.CurrentCulture = userCulture;
			Thread.CurrentThread.CurrentUICulture = userCulture;
			// Progress 0 carries no state and is always reported before the per-port reports that
			// use progress 1.
			bgwGDUSBSuchenUndAuflisten.ReportProgress(0, null);
			DateTime dtAlt = DateTime.UtcNow;

			string[] sArrDORTAREN_USB_COMPort;
			CP210x.e_FehlerMeldungen enu_SiLabsFehler;
			// Keine "Erfolgreich" Meldung bei Aufruf.
			enu_SiLabsFehler = CP210x.VorhandeneWandlerAuflisten(CP210x.e_DORTAREN_USB_Geräte.GDUSB_1000, out sArrDORTAREN_USB_COMPort);
			// Only a successful port listing rebuilds the device array. Any other result leaves
			// the old array and the list untouched, and the result is still 0.
			if(CP210x.e_FehlerMeldungen.OK == enu_SiLabsFehler)
			{
				foreach(string aComPort in sArrDORTAREN_USB_COMPort)
				{
					// Each port found is reported with progress 1 and the port string, before any
					// device object exists for it.
					bgwGDUSBSuchenUndAuflisten.ReportProgress(1, aComPort);
					Thread.Sleep(0);
				}
				// The previous device objects get their threads ended before the array is
				// replaced, so only the new instances remain active on the ports.
				if( (null != privArrGDUSB1000) && (0 < privArrGDUSB1000.Length) )
				{
					for (short i16Lauf = 0; i16Lauf < privArrGDUSB1000.Length; i16Lauf++)
					{
						privArrGDUSB1000[i16Lauf].ThreadsBeenden(false); // Alle noch vorhandene Threads beenden
					}
				}

				// The array is sized to the number of ports found. An entry stays null when the
				// port string yields a port number of zero or less.
				privArrGDUSB1000 = new clGDUSBEinlesen[sArrDORTAREN_USB_COMPort.Length];
				{
					short i16ComPortNummer;
					for (short i16Lauf = 0; i16Lauf < privArrGDUSB1000.Length; i16Lauf++)
					{
						i16ComPortNummer = (short)CP210x.ComPortNummer(sArrDORTAREN_USB_COMPort[i16Lauf]);
						if(0 < i16ComPortNummer)
						{
							privArrGDUSB1000[i16Lauf] = (new clGDUSBEinlesen(i16ComPortNummer));
							// Every device raises its transfer-finished event on its own thread;
							// the handler passes the work on to the dispatcher.
							privArrGDUSB1000[i16Lauf].onEASYBusDatenÜbertragungBeendet += new clGDUSBEinlesen.EASYBusEventArgsEventHandler(MainWindow_onEASYBusDatenÜbertragungBeendet);

							Thread.Sleep(0);
						}
					}
					// Warten bis alle Benutzeroberflächenobjekte da sind
					while(tvVerfuegbareGDUSBs.Items.Count < privArrGDUSB1000.Length)
					{
						Thread.Sleep(0);
					}
					for (short i16Lauf = 0; i16Lauf < privArrGDUSB1000.Length; i16Lauf++)
					{
						// Einstellungen einlesen
						privArrGDUSB1000[i16Lauf].EinstellungenEinlesen(1);
					}
					// This loop polls until no device reports a running thread. Sleep(0) only
					// yields the time slice. A cancel request stops the wait and marks the result
					// as cancelled.
					bool blLaeuft = true;
					while(blLaeuft)
					{
						blLaeuft = false;
						for (short i16Lauf = 0; i16Lauf < privArrGDUSB1000.Length; i16Lauf++)
						{
							blLaeuft |= privArrGDUSB1000[i16Lauf].ThreadLäuft;
						}
						Thread.Sleep(0);
						if (bgwGDUSBSuchenUndAuflisten.CancellationPending)
						{
							e.Cancel = true;
							break;
						}
					}
					// Ermittle die Zeit der Threads
					DateTime dtNeu = DateTime.UtcNow;
					TimeSpan tmsp = dtNeu - dtAlt;
				}
			}
			// The result is 0 on every path, including cancellation and a failed port listing.
			e.Result = 0;
		}

		private void onEASYBusDatenÜbertragungBeendet(EASYBusEigenschaften.EASYBusEventArgs e)
		{
			// The displays are updated only while no recording is running, meaning the counter is
			// zero or less; otherwise the event is dropped.
			if(0 >= privi32LaufendeGDUSBAufzeichnungen)
			{ // Nur wenn nichts läuft die Anzeigen aktualisieren

				clEASYBusDatenPaket clKopieEingehend;
				clEASYBusDatenPaket clKopieAusgehend;
				try
				{
					// The handler works on its own copies of both packets. A copy keeps its
					// default error code unless the original carries something other than
					// ERR_EASYBUS_Null.
					clKopieEingehend = new clEASYBusDatenPaket();
					clKopieAusgehend = new clEASYBusDatenPaket();
					// Hole den Message
					clKopieEingehend.BytesHinzufuegen(e.EingehendesDatenPaket.DatenBytes(), (sbyte)e.EingehendesDatenPaket.AnzahlDerVorhandeneDatenBytes());
					// Kopie vom Defaut Fehler erstellen
					if(EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.ERR_EASYBUS_Null != e.EingehendesDatenPaket.FehlerCode())
					{	// Dann wurde der Defaut Fehler überschrieben, kann hier mal passieren
						clKopieEingehend.FehlerCode(e.EingehendesDatenPaket.FehlerCode());
					}	
					if(EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.ERR_EASYBUS_Null != e.AusgehendesDatenPaket.FehlerCode())
					{ // Kopie vom Defaut Fehler erstellen
						clKopieAusgehend.FehlerCode(e.AusgehendesDatenPaket.FehlerCode());
					}
					// Hole den Message
					clKopieAusgehend.BytesHinzufuegen(e.AusgehendesDatenPaket.DatenBytes(), (sbyte)e.AusgehendesDatenPaket.AnzahlDerVorhandeneDatenBytes());
					if (null != clKopieEingehend)
					{ // Wenn es Werte aus dem EasyBus gab dann weiter machen
						if (Settings.Default.settingEASYBusLoggingAktiv || Visibility.Visible == richTextBox1.Visibility)
						{
							try
							{
								String sAusgabe;
								// Datenaufzeichung
								sAusgabe = String.Format("Adresse: {0} -> {1}\r\n", clKopieAusgehend.Adresse(), clKopieEingehend.Adresse());
								sAusgabe += String.Format("FehlerCode: {0} -> {1}\r\n", clKopieAusgehend.FehlerCode(), clKopieEingehend.FehlerCode());
								if (eEASYBusBefehl.ACHTUNG_NUR_TEST_Messe_in_A_GeraeetespezifischeFunktion == clKopieAusgehend.EASYBusBefehl())
								{ // Dieser Befehl hat einen bestimmter Wert der mehr Info beinhaltet als nur den EASYBus Befehl
									// For a device-specific function, the float value is read as
									// the function number. Values of 256 or more have 256 taken
									// off, so 258 is logged as function 2.
									eGeraeetespezifischeFunktion eErlaubteGeraeetespezifischeFunktion = (eGeraeetespezifischeFunktion)clKopieAusgehend.FloatWert();
									if ((int)eErlaubteGeraeetespezifischeFunktion >= 256)
									{
										eErlaubteGeraeetespezifischeFunktion = (eGeraeetespezifischeFunktion)(clKopieAusgehend.FloatWert() - 256);
									}
									sAusgabe += String.Format("Befehl: {0} ->", eErlaubteGeraeetespezifischeFunktion);
								}
								else
								{
									sAusgabe += String.Format("Befehl: {0} ->", clKopieAusgehend.EASYBusBefehl());
								}
								if (eEASYBusBefehl.ACHTUNG_NUR_TEST_Messe_in_A_GeraeetespezifischeFunktion == clKopieEingehend.EASYBusBefehl())
								{ // Dieser Befehl hat einen bestimmter Wert der mehr Info beinhaltet als nur den EASYBus Befehl
									eGeraeetespezifischeFunktion eErlaubteGeraeetespezifischeFunktion = (eGeraeetespezifischeFunktion)clKopieEingehend.FloatWert();
									if ((int)eErlaubteGeraeetespezifischeFunktion >= 256)
									{
										eErlaubteGeraeetespezifischeFunktion = (eGeraeetespezifischeFunktion)(clKopieEingehend.FloatWert() - 256);
									}
									sAusgabe += String.Format("{0}\r\n", eErlaubteGeraeetespezifischeFunktion);
								}
								else
								{
									sAusgabe += String.Format("{0}\r\n", clKopieEingehend.EASYBusBefehl());
								}
								sAusgabe += String.Format("nInteger: {0} -> {1}\r\n", clKopieAusgehend.IntegerWert(), clKopieEingehend.IntegerWert());
								sAusgabe += String.Format("nFloatWert: {0} -> {1}\r\n", clKopieAusgehend.FloatWert(), clKopieEingehend.FloatWert());

								// Letztes Verzeichnis auslesen
								FileInfo fiLetzes = new FileInfo(Assembly.GetEntryAssembly().Location);
								String sTempPath = fiLetzes.DirectoryName;
								// Datei laden aus dem Verzeichnis
								String sDateiName = sTempPath + @"\ebEASYBus.log";

								if (!File.Exists(sDateiName))
								{
									FileStream fs = File.Create(sDateiName);
									// Flush and close the file
									fs.Close();
									fs.Dispose();
								}
								using (StreamWriter swLogFile = new StreamWriter(sDateiName, true))
								{
									swLogFile.Write(sAusgabe);
									swLogFile.Close();
									swLogFile.Dispose();
								}

								// The newest entry is inserted above the first block, so the box
								// shows the latest transfer at the top.
								if (Visibility.Visible == richTextBox1.Visibility)
								{// Einen Rich Text Box Absatz erstellen
									System.Windows.Documents.Paragraph paragraph1 = new System.Windows.Documents.Paragraph();
									// Bißchen kleiner als normal damit's übersichtlicher bleibt
									paragraph1.FontSize = 11;
									// Dichter zusammen damit's übersichtlicher bleibt
									paragraph1.Margin = new System.Windows.Thickness(0);
									// Ausgabe Absatz hinzufügen
									paragraph1.Inlines.Add(sAusgabe);
									if (richTextBox1.Document.Blocks.Count > 0)
									{
										// Neuer Eintrag kommt bei 1
										richTextBox1.Document.Blocks.InsertBefore(richTextBox1.Document.Blocks.FirstBlock, paragraph1);
									}
									else
									{
										richTextBox1.Document.Blocks.Add(paragraph1);
									}
								}
							}
							catch (Exception exc)
							{
								StackTrace stackTrace = new StackTrace(true);
								ExceptionInfo(stackTrace, exc, true);
							}
						}
					}
					// Finde die Listbox
					if	(	(null != clKopieEingehend)
						&&	(null != tvVerfuegbareGDUSBs)
						&&	(0 < tvVerfuegbareGDUSBs.Items.Count)
						&&	(tvVerfuegbareGDUSBs.HasItems)
						)
					{
						bool blSensorAbgesteckt = false;
						// GDUSB 1000 UserControl durchgucken
						for (int iLauf = 0; iLauf < tvVerfuegbareGDUSBs.Items.Count; iLauf++)
						{
							// The type is compared exactly, so a class derived from
							// GDUSB1000UserControl is skipped.
							if ((tvVerfuegbareGDUSBs.Items[iLauf] != null) && (tvVerfuegbareGDUSBs.Items[iLauf].GetType() == typeof(GDUSB1000UserControl)))
							{
								GDUSB1000UserControl uc1000 = (GDUSB1000UserControl)tvVerfuegbareGDUSBs.Items[iLauf];
								// A reply is matched to its control by COM port number.
								if(uc1000.ComPortNummer == e.ComPortNummer)
								{
									// Das ist wohl der richtige COM Port
									switch(clKopieAusgehend.EASYBusBefehl())
									{
											case eEASYBusBefehl.ACHTUNG_NUR_TEST_Messe_in_V_A:
												uc1000.SetzeAnzeigeWert(clKopieEingehend.FehlerCode(), clKopieEingehend.FloatWert(), clKopieEingehend.IntegerWert());
											// A sensor counts as unplugged on
											// ERR_AD_FUELLSTAND_OHNE_SENSOR, or on
											// ERR_INTERN_PC2GERAET_HANDLER together with exactly
											// this float value.
											if (EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.ERR_AD_FUELLSTAND_OHNE_SENSOR == clKopieEingehend.FehlerCode()
												|| (EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.ERR_INTERN_PC2GERAET_HANDLER  == clKopieEingehend.FehlerCode() && 1.00000013e+08 == clKopieEingehend.FloatWert()))
												{ // Sensor ist abgesteckt
													blSensorAbgesteckt = true;
													uc1000.SensorIstAbgesteckt = true;
												}
											else
											{
												var errormsg = clKopieEingehend.FehlerCode();
											}
											if(privbTracheostomaGUI)
											{
												if(EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.ERR_EASYBUS_Null == clKopieEingehend.FehlerCode())
												{
													lsAktuellerDruckwert.Content = String.Format("{0} {1}", clKopieEingehend.Text(), privArrGDUSB1000[0].GDUSB1000Abstrahierung.AnzeigeBereichEinheit.ToString());
													// Offset correction is enabled only for an
													// error-free reading whose value is not 0.0.
													if(0.0 == clKopieEingehend.FloatWert())
													{
														lOffsetCorrection.Foreground = Brushes.Gray;
														lOffsetCorrection.IsEnabled = false;
													}
													else
													{
														lOffsetCorrection.Foreground = Brushes.Black;
														lOffsetCorrection.IsEnabled = true;
													}
												}
												else
												{
													lsAktuellerDruckwert.Content = clKopieEingehend.Text();
													lOffsetCorrection.Foreground = Brushes.Gray;
													lOffsetCorrection.IsEnabled = false;
												}
											}
											break;
										case eEASYBusBefehl.SerienNummerEinlesen:
											uc1000.SetzeSerienNummer(clKopieEingehend.FehlerCode(), (UInt32)clKopieEingehend.IntegerWert());
											break;
										case eEASYBusBefehl.Programmkennung:
											uc1000.GDUSB1000Eigenschaften.ProgrammKennungSetzen(clKopieEingehend.FehlerCode(), clKopieEingehend.IntegerWert());
											break;
										case eEASYBusBefehl.ACHTUNG_NUR_TEST_Messe_in_V_Min: // Min Wert von der Anzeige
										case eEASYBusBefehl.ACHTUNG_NUR_TEST_Messe_in_A_Min: // Min Wert von der Anzeige
											uc1000.SetzeAnzeigeWertMin(clKopieEingehend.FehlerCode(), clKopieEingehend.FloatWert(), clKopieEingehend.IntegerWert());
											break;
										case eEASYBusBefehl.ACHTUNG_NUR_TEST_Messe_in_V_Max: // Max Wert von der Anzeige
										case eEASYBusBefehl.ACHTUNG_NUR_TEST_Messe_in_A_Max: // Max Wert von der Anzeige
											uc1000.SetzeAnzeigeWertMax(clKopieEingehend.FehlerCode(), clKopieEingehend.FloatWert(), clKopieEingehend.IntegerWert());
											break;
										case eEASYBusBefehl.ACHTUNG_NUR_TEST_MesseEinheiten: // Schaue in welcher Einheit Gemessen wird.
										case eEASYBusBefehl.ACHTUNG_NUR_TEST_Messe_in_A_Einheiten: // Schaue in welcher Einheit Gemessen wird.
											uc1000.SetzeAnzeigeEinheit(clKopieEingehend.FehlerCode(), clKopieEingehend.IntegerWert());
											break;
										case eEASYBusBefehl.ACHTUNG_NUR_TEST_MesseSpannungodrStrom: // Schaue in welcher Messart Gemessen wird.
										case eEASYBusBefehl.ACHTUNG_NUR_TEST_Messe_in_A_Stromart: // Schaue in welcher Messart Gemessen wird.
											uc1000.SetzeAnzeigeMessArt(clKopieEingehend.FehlerCode(), clKopieEingehend.IntegerWert());
											break;
										case eEASYBusBefehl.ACHTUNG_NUR_TEST_GibEinstellungAus_Megessen_einheit:
											uc1000.GDUSB1000Eigenschaften.MessbereichEinheitSetzen(clKopieEingehend.FehlerCode(), clKopieEingehend.IntegerWert());
											break;
										case eEASYBusBefehl.ACHTUNG_NUR_TEST_GibEinstellungAus_gemessen_art:
											uc1000.GDUSB1000Eigenschaften.MessbereichMessArtSetzen(clKopieEingehend.FehlerCode(), clKopieEingehend.IntegerWert());
											break;
										case eEASYBusBefehl.ACHTUNG_NUR_TEST_GibEinstellungAus_Messebereich_min:
											uc1000.GDUSB1000Eigenschaften.MessbereichMinSetzen(clKopieEingehend.FehlerCode(), clKopieEingehend.FloatWert(), clKopieEingehend.IntegerWert());
											break;
										case eEASYBusBefehl.ACHTUNG_NUR_TEST_GibEinstellungAus_Messebereich_max:
											uc1000.GDUSB1000Eigenschaften.MessbereichMaxSetzen(clKopieEingehend.FehlerCode(), clKopieEingehend.FloatWert(), clKopieEingehend.IntegerWert());
											break;
										case eEASYBusBefehl.ACHTUNG_NUR_TEST_GibAusNormalNull:
										case eEASYBusBefehl.ACHTUNG_NUR_TEST_GibAusUeberNormalNull:
											uc1000.SetzeMeterÜberNormalHöhenNull(clKopieEingehend.FehlerCode(), clKopieEingehend.IntegerWert());
											break;
										case eEASYBusBefehl.ACHTUNG_NUR_TEST_GibKorrekturVonNullAus: // Wird immer auf 0 gehalten
										case eEASYBusBefehl.ACHTUNG_NUR_TEST_Messe_in_A_Einlesen: // Liest den Nullpunkt
											// The zero-point state is updated only when the float
											// value sent, truncated to an integer, is 32.
											if(32 == (int)clKopieAusgehend.FloatWert()) // Wenn in den Nullmode gewechselt wird
											{
												uc1000.SetzeMeterÜberNormalHöhenNullKorrekturAktiv(clKopieEingehend.FehlerCode(), clKopieEingehend.IntegerWert());
											}
											break;
										case eEASYBusBefehl.ACHTUNG_NUR_TEST_GibNullPunktKorrekturOffsetAus: // Schaue den Offset Parameter aus.
										case eEASYBusBefehl.ACHTUNG_NUR_TEST_Messe_in_A_Offset: // Schaue den Offset Parameter aus.
											uc1000.SetzeOffset(clKopieEingehend.FehlerCode(), clKopieEingehend.FloatWert());
											break;
										case eEASYBusBefehl.ACHTUNG_NUR_TEST_GibEinstellungAus_Korrekturfaktor: // Schaue den Scale Parameter aus.
										case eEASYBusBefehl.ACHTUNG_NUR_TEST_Messe_in_A_Scale: // Schaue den Scale Parameter aus.
											uc1000.SetzeScale(clKopieEingehend.FehlerCode(), clKopieEingehend.FloatWert());
											break;
										case eEASYBusBefehl.ACHTUNG_NUR_TEST_Messe_in_A_GeraeetespezifischeFunktion: // Variable zum schauen welche Kommandos rein gekommen ist
											{
												eGeraeetespezifischeFunktion eAntwortkennung;
												eGeraeetespezifischeFunktion eUrsprungsKennung;

												eUrsprungsKennung = (eGeraeetespezifischeFunktion)(clKopieAusgehend.FloatWert());
												eAntwortkennung = (eGeraeetespezifischeFunktion)(clKopieEingehend.FloatWert());
												// A value above 256 has 256 taken off, so 258
												// becomes function 2.
												if (256 < clKopieAusgehend.FloatWert())
												{
													eUrsprungsKennung = (eGeraeetespezifischeFunktion)(clKopieAusgehend.FloatWert() - 256);
												}
												if (256 < clKopieEingehend.FloatWert())
												{
													eAntwortkennung = (eGeraeetespezifischeFunktion)(clKopieEingehend.FloatWert() - 256);
												}
												// The reply is processed when it names the same
												// function as the request, or when it carries an
												// error code, so errors always reach the control.
												if ((eAntwortkennung == eUrsprungsKennung) || (EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.ERR_EASYBUS_Null != clKopieEingehend.FehlerCode()))
												{ // Kennung vom Ursprungs Befehl ist identisch oder ein Fehler ist in der Antwort
													switch (eAntwortkennung)
													{ // Fals Fall für Geräte Spezifische Funktion
														case eGeraeetespezifischeFunktion.ObserverModus: // auslesen der Zeit bei USB/ACC
															uc1000.GDUSB1000Eigenschaften.ZyklusZeitSetzen(clKopieEingehend.FehlerCode(), clKopieEingehend.IntegerWert());
															break;
														case eGeraeetespezifischeFunktion.ObserverModusTiefpassfilterZeitkonstante: // auslesen, ist die zeitkonstante des RC Filters bei USB/ACC für Messwerte abschwächung.
															Double dZeitKonstante;
															// The device sends the time constant in hundredths,
															// so 250 becomes 2.5.
															dZeitKonstante = (clKopieEingehend.IntegerWert() / 100.0d);
															uc1000.SetzeTiefPassFilter(clKopieEingehend.FehlerCode(), dZeitKonstante);
															break;
														case eGeraeetespezifischeFunktion.ObserverModusSchwellWert1TriggerBei: /* Lese Schwellwert1 imWerkaus */
															{
																Int16 i16PositionVomKomma = 0;
																Double dSchwellWert = 0.0;
																uc1000.GDUSB1000Eigenschaften.AnzeigeDezimalpunktPosition(out i16PositionVomKomma);
																// The integer is cut to a signed 16-bit value and
																// then scaled by the decimal point position. For
																// example, 65436 becomes -100, and with position 2
																// it becomes -1.00.
																dSchwellWert = ((Double)(short)(clKopieEingehend.IntegerWert()) / Math.Pow(10.0d, i16PositionVomKomma));
																uc1000.GDUSB1000Eigenschaften.SchwellWert1Setzen(clKopieEingehend.FehlerCode(), dSchwellWert);
															}
															break;
														case eGeraeetespezifischeFunktion.ObserverModusSchwellWert2TriggerBei: /* Lese Schwellwert2 imWerkaus */
															{
																Int16 i16PositionVomKomma = 0;
																Double dSchwellWert = 0.0;
																uc1000.GDUSB1000Eigenschaften.AnzeigeDezimalpunktPosition(out i16PositionVomKomma);
																dSchwellWert = ((Double)(short)(clKopieEingehend.IntegerWert()) / Math.Pow(10.0d, i16PositionVomKomma));
																uc1000.GDUSB1000Eigenschaften.SchwellWert2Setzen(clKopieEingehend.FehlerCode(), dSchwellWert);
															}
															break;
														case eGeraeetespezifischeFunktion.ObserverModusSchwellWert3TriggerBei: /* Lese Schwellwert3 imWerkaus */
															{
																Int16 i16PositionVomKomma = 0;
																Double dSchwellWert = 0.0;
																uc1000.GDUSB1000Eigenschaften.AnzeigeDezimalpunktPosition(out i16PositionVomKomma);
																dSchwellWert = ((Double)(short)(clKopieEingehend.IntegerWert()) / Math.Pow(10.0d, i16PositionVomKomma));
																uc1000.GDUSB1000Eigenschaften.SchwellWert3Setzen(clKopieEingehend.FehlerCode(), dSchwellWert);
															}
															break;
														case eGeraeetespezifischeFunktion.ObserverModusSchwellWert4TriggerBei: /* Lese Schwellwert4 imWerkaus */
															{
																Int16 i16PositionVomKomma = 0;
																Double dSchwellWert = 0.0;
																uc1000.GDUSB1000Eigenschaften.AnzeigeDezimalpunktPosition(out i16PositionVomKomma);
																dSchwellWert = ((Double)(short)(clKopieEingehend.IntegerWert()) / Math.Pow(10.0d, i16PositionVomKomma));
																uc1000.GDUSB1000Eigenschaften.SchwellWert4Setzen(clKopieEingehend.FehlerCode(), dSchwellWert);
															}
															break;
														case eGeraeetespezifischeFunktion.ObserverModusZielZeitSetzen: /* Lese die Ziel Zeit imWerkaus */
															// The stop time is passed on truncated to 16 bits.
															uc1000.GDUSB1000Eigenschaften.StoppZeitSetzen(clKopieEingehend.FehlerCode(), (Int16)clKopieEingehend.IntegerWert());
															break;
														case eGeraeetespezifischeFunktion.ObserverModusStartBedingung: /* Lese die Bedingung für die Messung StartBedingung imWerkaus */
															uc1000.GDUSB1000Eigenschaften.StartBedingungSetzen(clKopieEingehend.FehlerCode(), clKopieEingehend.IntegerWert());
															break;
														case eGeraeetespezifischeFunktion.ObserverModusStoppBedingung: /* Lese die Bedingung für die Messung StoppBedingung imWerkaus */
															uc1000.GDUSB1000Eigenschaften.StoppBedingungSetzen(clKopieEingehend.FehlerCode(), clKopieEingehend.IntegerWert());
															break;
														case eGeraeetespezifischeFunktion.ObserverModusJSON: /* Aktuelle Anzeige in JSON imWerkaus */
															if (1 == clKopieEingehend.IntegerWert())  // Mache nur wenn der erste Wert stimmt
															{
																String sJSONAuslesung = uc1000.GDUSB1000Eigenschaften.JSON;
															}
															break;
														default:
															break;
													}
												}
											}
											break;
										default:
											break;
									}


									// Removal happens only when the setting allows it. The device
									// with the same serial number has its threads ended, and its
									// list item is removed.
									if (blSensorAbgesteckt)
									{
										if (Properties.Settings.Default.settingEntferneGDUSBOhneSensor)
										{ // Nur wenn der Parameter true ist dann entferne den
											Int32 iRemoveFromArray = 0; // Z. merker
											foreach (clGDUSBEinlesen aGDUSB in privArrGDUSB1000)
											{ // Threads vom Gerät mit der gleichen SerienNummer beenden
												UInt32 u32ComPortSerienNummer = 0;
												aGDUSB.GDUSB1000Abstrahierung.SerienNummer(out u32ComPortSerienNummer);
												if (uc1000.SerienNummer == u32ComPortSerienNummer)
												{
													aGDUSB.ThreadsBeenden(false);
													break;
												}
												iRemoveFromArray++;
											}
											// Removing at iLauf is only possible because the break
											// below leaves the loop right afterwards.
											tvVerfuegbareGDUSBs.Items.RemoveAt(iLauf);
										}
									}
									else if (uc1000.SensorIstAbgesteckt)
									{
										// Once a poll reply arrives without the unplugged
										// condition, the flag is cleared and that device's
										// settings are read again.
										if (!blSensorAbgesteckt && eEASYBusBefehl.ACHTUNG_NUR_TEST_Messe_in_V_A == clKopieAusgehend.EASYBusBefehl())
										{ // Wenns vorher abgesteckt war aber POLL wieder sinnvolle daten bringt
											uc1000.SensorIstAbgesteckt = false;
											// Nochmal die Konfig einlesen alles wieder OK.
											foreach (clGDUSBEinlesen aGDUSB in privArrGDUSB1000)
											{
												UInt32 u32ComPortSerienNummer = 0;
												aGDUSB.GDUSB1000Abstrahierung.SerienNummer(out u32ComPortSerienNummer);
												if (uc1000.SerienNummer == u32ComPortSerienNummer)
												{
													aGDUSB.EinstellungenEinlesen(1);
													break;
												}
											}
										}
									}
									// Only the first control with a matching COM port is handled.
									break;
								}
							}
						}
					}
				}
				catch(Exception e2)
				{
					StackTrace stackTrace = new StackTrace(true);
					ExceptionInfo(stackTrace, e2, true);
				}
			}
		}

		private void MainWindow_onEASYBusDatenÜbertragungBeendet(object source, EASYBusEigenschaften.EASYBusEventArgs e)
		{
			// This event comes from a device thread. The GUI work is queued on the dispatcher at
			// Background priority without waiting, so the device thread is never blocked by the
			// UI.
			Action<EASYBusEigenschaften.EASYBusEventArgs> actionUpdateGUIOnFinish = onEASYBusDatenÜbertragungBeendet; // Brücke zwischen den MultiThreads
			this.Dispatcher.BeginInvoke(actionUpdateGUIOnFinish, DispatcherPriority.Background, new object[]{e});
		}

		private void GDUSB1000_onEASYBusDatenEingegangen(object source, MessDatenEventArgs e)
		{
			// Da die komplette GUI im Main Thread läuft, muss der neue Thread der das Event auslößt einen invoke auf das Main Thread handle machen um die GUI richtig zu stellen
			// Hier gibt es ein Paar weitere Codestellen wo ein invoke auf das Main Thread handle gemacht wird, damit's reibungslos läuft.
			this.Dispatcher.BeginInvoke((Action)(() => {
				try	
					{ // Da werden die Diagramm daten aktualisiert und das Diagramm dann im Timer Tick erstellt
						WertePaarHinzufügen(e.SerienNummer, e.ZeitPunkt, e.MessWert, e.MinWert, e.MaxWert, e.FehlerCode, e.ErweiterterFehlerCode);
					}
					catch (Exception exc)
					{
						StackTrace stackTrace = new StackTrace(true);
						ExceptionInfo(stackTrace, exc, true);
					}
				})
				, DispatcherPriority.Normal // Priorität Normal jetzt ok da die Serielle Schnittstelle im ausleseThread ist.
				, null);

			// Wenn das Trach-GUI aktiv ist, dann wird die Zeit zum Trigger der Messung abgezählt. 
			// Ist die einmal abgelaufen kommt der Button zum erneuen Messen.
			if(privbTracheostomaGUI)
			{
				// Send priority puts this check ahead of other queued dispatcher work.
				this.Dispatcher.BeginInvoke((Action)(() =>
				{
					try
					{
						// The next button appears only when neither button is enabled and no
						// storing or parameter calculation is in progress.
						if (false == imgNextButton.IsEnabled && false == imgRepeatButton.IsEnabled && TracheostomaStates.eStates.StoringData != privTracheostomaState && TracheostomaStates.eStates.StoringCSVData != privTracheostomaState && TracheostomaStates.eStates.CalculatingSystemParameters != privTracheostomaState)
						{
							// Beide Buttons sind noch nicht/nicht mehr da, also dann einen machen.
							imgNextButton.IsEnabled = true;
							imgNextButton.Visibility = Visibility.Visible;
						}
					}
					catch (Exception exc)
					{
						StackTrace stackTrace = new StackTrace(true);
						ExceptionInfo(stackTrace, exc, true);
					}
				})
					, DispatcherPriority.Send
					, null);
			}
		}

		private void Current_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
		{
			Exception e2 = e.Exception;
			string sCaption = string.Format("Exception in {0}", e2.Source);

			string sText = string.Format(	"\tException\r\n{0}\r\n-----------------------------------------\r\n\tStackTrace\r\n{1}\r\n-----------------------------------------\r\n\tTargetSite:\r\n{2}",
											e2.Message, e2.StackTrace, e2.TargetSite);
			
			// Every inner exception is appended in turn, so the message shows the full chain,
			// outermost first.
			while(null != e2.InnerException)
			{
				e2 = e2.InnerException;
				sText += string.Format(	"\r\n------------------------------------------------------------------------------\r\n\tInnerException\r\n{0}\r\n------------------------------------------------------------------------------\r\n\tStackTrace\r\n{1}\r\n------------------------------------------------------------------------------\r\n\tTargetSite\r\n{2}",
										e2.Message, e2.StackTrace, e2.TargetSite);
			}

			MessageBox.Show(sText, sCaption); // Was da nicht alles passieren kann ?!
		}

		/// <summary>
		/// The tick handler is detached here and attached again in the finally block. This way a
		/// tick that fires while the redraw is still queued starts no second redraw.
		/// </summary>
		private void tmrZähler_Tick(object sender, EventArgs e)
		{
			// Zum 1. Timerdurchlauf ist noch kein Delegat vorhanden, ist auch nicht weiter schlimm.
			if(true == privbWerteHinzugefuegt)
			{
				// timer anhalten, daten grafik neuzeichnen
				tmrZähler.Tick -= new EventHandler(tmrZähler_Tick);

				this.Dispatcher.BeginInvoke((Action)(() =>
				{
					try
					{ // Try Block, Finde die werte der Diagramkurve raus
					// These are sentinels: any curve with points moves them. If no curve holds
					// points, the axis limits are set from these extreme values.
					DateTime dtNeueGrenze = DateTime.MinValue;
					DateTime dtAlteGrenze = DateTime.MaxValue;
					if ((null != zcChart) && (null != zcChart.GraphPane) && (null != zcChart.GraphPane.CurveList))
					{
						foreach(ZedGraph.CurveItem ci in zcChart.GraphPane.CurveList)
						{
							if((null != ci) && (0 < ci.Points.Count))
							{
								// X values are OLE Automation dates. The last point is taken as
								// the newest and the first as the oldest.
								DateTime dtKurve = DateTime.FromOADate(ci.Points[ci.Points.Count - 1].X);
								if (dtKurve > dtNeueGrenze)
								{
									dtNeueGrenze = dtKurve;
								}
								dtKurve = DateTime.FromOADate(ci.Points[0].X);
								if (dtKurve < dtAlteGrenze)
								{
									dtAlteGrenze = dtKurve;
								}
							}
							if (null != ci)
							{ // Zeiger auf die MOdule durchgehen für den Updateprozess
								foreach(wpfModulGroßAnzeige mga in ModulGrossAnzeigen)
								{
									if((null != mga) && (null != ci) && (mga.IsVisible))
									{
										// A curve is tied to its module through its name, which
										// must equal the folder from the settings plus the serial
										// number and ".db3".
										String tempLogFilePath = String.Format(@"{0}\{1}.db3", Settings.Default.settingLetztesSpeicherVerzeichnis, clEASYBusSerienNummern.SerienNummerAlsString(mga.EASYBusSerienNummer));
										if(ci.Name == tempLogFilePath)
										{ // Das ist das Modul des Curveitems
											if(0 < ci.Points.Count)
											{// Nur wenn es Daten gibt die letzten Werte holen
												DateTime dtKurve = DateTime.FromOADate(ci.Points[ci.Points.Count - 1].X);
												// Die Tag Informationen sind leider nicht Speicherbar und beim Einlesen ist da auch null drin also muss ein neues Tag bei der Curve eingefügt werden
												double fWert = 0.0;
												double fZweiterWert = 0.0;
												EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen eEASYBusFehlerCode = EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen.ERR_EASYBUS_Null;
												// A point without a Tag, such as one read back from
												// a file, uses Y as the measured value. Otherwise
												// the Tag is an object array holding the error code
												// at 0 and a second value at 1.
												if (null == ci.Points[ci.Points.Count - 1].Tag)
												{ // Wenn da beim letzen nix drin war dann den Y als Messwert nehmen
													fWert = ci.Points[ci.Points.Count - 1].Y;
												}
												else
												{ // Ansonsten die Werte aus dem TAG Anteil übernehmen.
													object[] Werte = (object[])ci.Points[ci.Points.Count - 1].Tag;
													int i32FehlerCode = (int)Werte[0];
													// An error code not defined in the enum leaves
													// ERR_EASYBUS_Null.
													if (Enum.IsDefined(typeof(EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen), i32FehlerCode))
													{
														eEASYBusFehlerCode = (EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen)i32FehlerCode;
													}
													fZweiterWert = (double)Werte[1];
												}
												mga.SetzeNeuenMesswert(dtKurve, fWert, eEASYBusFehlerCode, fZweiterWert);
											}
											break;
										}

									}
								}
							}
						}
						zcChart.GraphPane.XAxis.Scale.Max = dtNeueGrenze.ToOADate();
						zcChart.ScrollMaxX = dtNeueGrenze.ToOADate();
						zcChart.GraphPane.XAxis.Scale.Min = dtAlteGrenze.ToOADate();
						zcChart.ScrollMinX = dtAlteGrenze.ToOADate();
						// The flag is reset only when chart, pane and curve list exist, so the
						// next tick tries again otherwise.
						privbWerteHinzugefuegt = false;
					}
					}
					catch(Exception exc)
					{
						StackTrace stackTrace = new StackTrace(true);
						ExceptionInfo(stackTrace, exc, true);
					}
					finally
					{
						// The redraw and the re-attaching of the handler run even after an
						// exception, so the timer never stays detached.
						zcChart.AxisChange();
						zcChart.Invalidate();
						Thread.Sleep(0);

						tmrZähler.Tick += new EventHandler(tmrZähler_Tick);
					}
				})
					, DispatcherPriority.Send
					, null);
			}
		}
	}
}
