#region Usings

using System;
using System.Drawing;
using System.Threading;
using System.Windows;
using GDUSB1000;
using GDUSB1000UC;
using ManagedEASYBus;
using EASYBusFehlerMeldungen = ManagedEASYBus.EASYBusFehlerMeldungen;
using EASYBusEinheiten = ManagedEASYBus.EASYBusEinheiten;
using GDUSBBackgroundWorker = GDUSB1000.GDUSBBackgroundWorker;
using USBMehrfachAusleseSoftware.Properties;
using ZedGraph;
using Color = System.Drawing.Color;
using WinForms = System.Windows.Forms;
#endregion

namespace USBMehrfachAusleseSoftware
{
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow : Window
	{
		#region Event Handlers

		/// <summary>
		/// Shutdown order: stop the loader thread and the device search first. Then detach and end
		/// each recording, close the large display windows, and only then end the reader threads.
		/// After that the chart is disposed and the application exits.
		/// </summary>
		void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (privthLadeDaten != null)
			{
				privthLadeDaten.Abort();
			}

			bgwGDUSBSuchenUndAuflisten.CancelAsync();

			if (privArrGDUSB1000 != null)
			{
				// Handlers are removed before the recording is ended, so events raised while it
				// finishes no longer reach this closing window.
				foreach (GDUSBBackgroundWorker.clGDUSBEinlesen lclGDUSB in privArrGDUSB1000)
				{
					lclGDUSB.onAtemPeriodeAbgeschlossen -= GDUSB1000_onAtemPeriodeAbgeschlossen;
					lclGDUSB.onDatenSpeichernBeendet -= GDUSB1000_onDatenSpeichernBeendet;
					lclGDUSB.onEASYBusDatenEingegangen -= GDUSB1000_onEASYBusDatenEingegangen;
					lclGDUSB.onEASYBusDatenÜbertragungBeendet -= MainWindow_onEASYBusDatenÜbertragungBeendet;
					lclGDUSB.onMessungBeendet -= GDUSB1000_onMessungBeendet;
					lclGDUSB.onMessungWirdGespeichert -= GDUSB1000_onMessungWirdGespeichert;

					lclGDUSB.AufzeichnungManuellBeenden();
					// Sleep(0) only gives up the rest of the time slice, so other threads can run
					// between devices.
					Thread.Sleep(0);
				}
			}

			// The large display windows are closed after every recording was told to stop.
			if (ModulGrossAnzeigen != null)
			{
				foreach (wpfModulGroßAnzeige v in ModulGrossAnzeigen)
				{
					v.Close();
					Thread.Sleep(0);
				}
			}

			if (privArrGDUSB1000 != null)
			{
				foreach (GDUSBBackgroundWorker.clGDUSBEinlesen lclGDUSB in privArrGDUSB1000)
				{
					// Reader threads are ended in a second pass, after all recordings were stopped
					// and all large displays closed.
					lclGDUSB.ThreadsBeenden(false);
					Thread.Sleep(0);
				}
			}

			bgwGDUSBSuchenUndAuflisten.Dispose();

			zcChart.Dispose();

			if (tvVerfuegbareGDUSBs != null)
			{
				if (0 < tvVerfuegbareGDUSBs.Items.Count && tvVerfuegbareGDUSBs.HasItems)
				{
					foreach (GDUSB1000UserControl item in tvVerfuegbareGDUSBs.Items)
					{
					}
				}
			}

			// This ends the whole application with exit code 0, not just this window.
			Application.Current.Shutdown(0);
		}

		#region ChartEvents

		/// <summary>
		/// Hover and drag handler for the chart. Returning true tells ZedGraph the move was
		/// handled, so it skips its own default processing. Every failure returns false.
		/// </summary>
		private bool zcChart_MouseMoveEvent(ZedGraphControl sender, System.Windows.Forms.MouseEventArgs e)
		{
			bool lblnRückgabe = false;

			// privbArbeiteAktionAb is shared with the mouse down and up handlers, so a move that
			// arrives while any of them runs is ignored.
			if (!privbArbeiteAktionAb)
			{
				try
				{

					//Event Aktionen an der ZedGraphControl
					//Da wir jede Funktion von hier abarbeiten,
					//schalten wir die Events hier ab, damit kein
					//Überlauf entsteht, wenn wir die neue Position
					//der Texte und Arows berechnen wollen.
					privbArbeiteAktionAb = true;
					// Detaching also keeps the handler from being re-entered while labels and
					// arrows are repositioned. The finally block always reattaches it and clears
					// the flag.
					zcChart.MouseMoveEvent -= zcChart_MouseMoveEvent;

					//Wir wollen Kurven nur bei der Offline Auswertung anzeigen lassen.
					//Im LiveModus hat der Nutzer keinen Einfluß auf die Position der Kurve
					if (!privbLiveAnzeige)
					{
						//Switch zwischen Edit Modus und Hover Modus
						// Edit Modus links
						#region Linke Maus Taste

						if (e.Button == WinForms.MouseButtons.Left)
						{
							//Edit aktuelle Kurvenbeschriftung. Wir lassen uns diese Aktion etwas kosten,
							//der Nutzer muss aktiv die Beschriftung mit einem Linksklick anfassen,
							//sonst passiert nichts.
							try
							{
								//Wir wollen nur arbeiten wenn wir wirklich gerade Editieren.
								if (privbTextObjDragAndDrop == true)
								{
									// Wir kann den sichtbaren Teil des Graphen in Pixeln in alle Richtungen begrenzen
									// so können wir uns sicher sein, daß wir keine Pixel außerhalb des sichtbaren Bereiches anwählen
									PointF lptfMax =
										zcChart.GraphPane.GeneralTransform(zcChart.GraphPane.XAxis.Scale.Min,
																				  zcChart.GraphPane.YAxis.Scale.Max,
																				  CoordType.AxisXYScale);
									// Screen Y grows downward, so lptfMax is the top-left pixel of
									// the axis area (X min, Y max) and lptfMin the bottom-right
									// one (X max, Y min). Example: an axis area from (50,20) to
									// (550,320) accepts the mouse at (60,25) but not at (50,25),
									// because the bounds are exclusive.
									PointF lptfMin =
										zcChart.GraphPane.GeneralTransform(zcChart.GraphPane.XAxis.Scale.Max,
																				  zcChart.GraphPane.YAxis.Scale.Min,
																				  CoordType.AxisXYScale);

									//Minimum Und Maximum verwenden
									if (e.X < lptfMin.X && e.X > lptfMax.X && e.Y < lptfMin.Y && e.Y > lptfMax.Y)
									{
										//X-Y-Werte als PointF erfasssen. Der wird durch die ZedGraph Transform()
										//Methoden übergeben werden um den Text an der unsichtbaren Stelle
										//in einen Abstand zur Baseline zu setzen.
										PointF lptfMousePoint = new PointF(Convert.ToSingle(e.X), Convert.ToSingle(e.Y));

										//TextObj Positionspunkte nach Mausklick holen.
										PointF lptfPunkte = privtoTextObjDragAndDrop.Location.Transform(zcChart.GraphPane);

										//Wir setzen das Text Objekt neu.
										lptfPunkte.Y = lptfMousePoint.Y;
										// Both coordinates are replaced by the mouse position.
										// Only the pixel-to-scale conversion below matters for the
										// new position.
										lptfPunkte.X = lptfMousePoint.X;

										//Die Transformation der Koordinaten zur Nutzung des Objekts
										double ldblYPoint;
										double ldblXPoint;

										//umstricken
										zcChart.GraphPane.ReverseTransform(lptfPunkte, out ldblXPoint, out ldblYPoint);

										//Wir setzen die Position des Textes.
										privtoTextObjDragAndDrop.Location.Y = ldblYPoint;
										// Location is kept in scale units, so the label stays at
										// its data position when the chart is zoomed or scrolled.
										privtoTextObjDragAndDrop.Location.X = ldblXPoint;

										//Textposition fixieren (Fesseln) zur Datapane
										privtoTextObjDragAndDrop.IsClippedToChartRect = true;

										//Z-Reihenfolge setzen
										privtoTextObjDragAndDrop.ZOrder = ZOrder.H_BehindAll;

										//Färben um Editiervorgang zu zeigen
										privtoTextObjDragAndDrop.FontSpec.FontColor = Color.Red;

										//Ausrichtung zentriert zur Mausposition
										privtoTextObjDragAndDrop.Location.AlignH = AlignH.Center;

										privtoTextObjDragAndDrop.Location.AlignV = AlignV.Top;

										//Wir bewegen auch den Pfeil mit.
										//Speicher des alten Pfeils holen
										ArrowObj loaoAlterPfeil = (ArrowObj)privtoTextObjDragAndDrop.Tag;

										//Zugehörigen Kurvenpunkt des Pfeils holen
										PointPair lpppPointPair = (PointPair)loaoAlterPfeil.Tag;

										//Pfeil vom Kurvenpunkt bis zum Text neu setzen
										loaoAlterPfeil.Location.CoordinateFrame = CoordType.AxisXYScale;
										// The arrow is stored as a start point plus an extent. It
										// starts at the labelled curve point, and Width/Height
										// reach to the label. Example: point X 100 and label X 103
										// give a width of 3 in scale units.
										loaoAlterPfeil.Location.X = lpppPointPair.X;
										loaoAlterPfeil.Location.Y = lpppPointPair.Y;
										loaoAlterPfeil.Location.Width = ldblXPoint - lpppPointPair.X;
										loaoAlterPfeil.Location.Height = ldblYPoint - lpppPointPair.Y;
										loaoAlterPfeil.IsArrowHead = false;

										//Neu zeichnen
										zcChart.Invalidate();

										//Positionsänderung des Textes als geändert markieren
										lblnRückgabe = true;
									}
								}
							}
							catch
							{
							}
						}

						#endregion

						#region keine MaustasteDrücken
						//KEINE Taste gedrückt - Hover Modus
						if (e.Button == WinForms.MouseButtons.None)
						{
							// lets see, if the mouse is over a certain curve object.

							CurveItem lciGefundeneKurve = null;

							int curveIndex = 0;
							PointF ptgMouseZeiger = new PointF(e.X, e.Y);
							if (sender.GraphPane.FindNearestPoint(ptgMouseZeiger, out lciGefundeneKurve, out curveIndex))
							{
								//Wenn eine Kurve gefunden wurde und diese Kurve auch sichtbar ist.
								if (lciGefundeneKurve != null && lciGefundeneKurve.Label.IsVisible)
								{
									//ermittel welche Kurve wir haben und wo wir genau sind.
									PointPair loppGefundenerPunkt = lciGefundeneKurve.Points[curveIndex];

									// Curve X values are OLE Automation dates. FromOADate yields
									// an unspecified kind, which ToLocalTime treats as UTC.
									DateTime ldatGefundenerZeitpunktUTC =
										DateTime.FromOADate(lciGefundeneKurve.Points[curveIndex].X);

									//Lokale Zeit Bestimmen
									DateTime ldaGefundenerZeitPunkt = ldatGefundenerZeitpunktUTC.ToLocalTime();

									string lzMinkurve = "";
									string lzMaxKurve = "";
									string lzWert = "";
									string lzZeitDauer = "";

									EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen
										lenumEASYBusFehlerMeldung =
											default(EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen);

									string lzAktuellerWert = "";

									//Hole die Kurvenwerte der gefundenen Kurve.
									MainWindow.clKurvenWerte lclKurvenWerte = lciGefundeneKurve.Tag as MainWindow.clKurvenWerte;

									// Without clKurvenWerte in the curve tag, the value, min, max
									// and duration texts stay empty, but the label and the time
									// are still shown. The duration uses total hours: 1 day
									// 2:03:04.5 is shown as "26:03:04.500".
									if (lclKurvenWerte != null)
									{
										#region Mouse Strings ohne XML

										// A non-null point tag marks an error value. Element 0 is
										// an int error code and element 1 a double extra value.
										// Codes not defined in the enum fall back to the "not
										// found" value.
										if (loppGefundenerPunkt.Tag != null)
										{
											//Wenn wir einen Fehlercode gefunden haben
											//wir hier eine Sprachausgabe für die Mause.
											//Vordefinierter Wert für "nicht gefunden"
											lenumEASYBusFehlerMeldung =
												(EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen) (-255);

											object[] loboMouseObject = (object[]) loppGefundenerPunkt.Tag;
											int lintFehlercodeAusKurve = (int) loboMouseObject[0];

											//Wenn wirklich die Kurve den Fehlercode in sich hat!
											if (Enum.IsDefined(typeof (EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen),
															   lintFehlercodeAusKurve))
											{
												lenumEASYBusFehlerMeldung =
													(EASYBusFehlerMeldungen.eEASYBusFehlerMeldungen) lintFehlercodeAusKurve;
											}
											//Element 0 enthält den Fehlercode, Element 1 den Zusatzwert
											lzAktuellerWert =
												string.Format("\"{0}\"",
															  EASYBusFehlerMeldungen.SprachAusgabe.Text(
																  lenumEASYBusFehlerMeldung,
																  (double) loboMouseObject[1]));
										}
										else
										{
											//Y-Wert als Text mit Einheit
											lzAktuellerWert =
												string.Format("{0} [{1}]",
															  EASYBusHilfsFunktionen.FloatAlsTextGenerieren(
																  lciGefundeneKurve.Points[curveIndex].Y,
																  (int) lclKurvenWerte.DezimalPunktPosition),
															  EASYBusEinheiten.SprachAusgabe.Texte(
																  lclKurvenWerte.EASYBusEinheit));
										}

										#endregion

										#region ErsteBeschrifungsReihe für Tooltip

										//Min Wert der aktuellen Kurve und die Max Werte
										lzMinkurve =
											string.Format("{3}: {0:yyyy-MM-dd HH:mm:ss.fff} {1} [{2}]", 
														  lclKurvenWerte.MinWertZeitPunkt.ToLocalTime(),
														  EASYBusHilfsFunktionen.FloatAlsTextGenerieren(lclKurvenWerte.MinWert,
																						(int)
																						lclKurvenWerte.
																							DezimalPunktPosition),
														  EASYBusEinheiten.SprachAusgabe.Texte(
															  lclKurvenWerte.EASYBusEinheit), Properties.Resources.KurvenMinWert);

										lzMaxKurve = string.Format("{3}: {0:yyyy-MM-dd HH:mm:ss.fff} {1} [{2}]",
																   lclKurvenWerte.MaxWertZeitPunkt.ToLocalTime(),
																   EASYBusHilfsFunktionen.FloatAlsTextGenerieren(
																	   lclKurvenWerte.MaxWert,
																	   (int)
																	   lclKurvenWerte.DezimalPunktPosition),
																EASYBusEinheiten.SprachAusgabe.Texte(
																	   lclKurvenWerte.EASYBusEinheit), Properties.Resources.KurvenMaxWert);
										//MessZeitDauer
										lzZeitDauer =
											string.Format(	"{1}: {2:00}:{0:mm\\:ss\\.fff}",
															  lclKurvenWerte.StoppZeit - lclKurvenWerte.StartZeit, Properties.Resources.KurvenZeit,
															  (int)(lclKurvenWerte.StoppZeit - lclKurvenWerte.StartZeit).TotalHours);	// Stunden als Gesamtzahl, sonst fiele der Tagesanteil weg

										#endregion
									}

									// In the tracheostoma layout the visibility of the status
									// label is left untouched, both here and when it would be
									// hidden.
									if (!privbTracheostomaGUI)
									{
										//Statusanzeige sichtbar machen.
										lStatus.Visibility = Visibility.Visible;
									}

									//Oberflächensprache Zusammensetzen für lStatus
									string lzOberflächenSprache = "";

									//Beschreibung der Kurve erfasse
									if (Settings.Default.settingZeigeKurvenBezeichnung)
									{
										lzOberflächenSprache += String.Format("{0}\r\n", lciGefundeneKurve.Label.Text);
									}

									//Benutzereinstellung Uhrzeit und MessWert anzeigen
									if (Settings.Default.settingZeigeKurvenWertUnterCorsor)
									{
										lzOberflächenSprache += String.Format("{0:yyyy-MM-dd HH:mm:ss.fff} {1}\r\n",
																			  ldaGefundenerZeitPunkt, lzAktuellerWert);
									}

									//Und zeigen wir den MinWert und den MaxWert
									if (Settings.Default.settingZeigeKurvenMinWert &&
										Settings.Default.settingZeigeKurvenMaxWert)
									{
										lzOberflächenSprache += String.Format("{0}\t{1}\r\n", lzMinkurve,
																			  lzMaxKurve);
									}
									else
									{
										if (Settings.Default.settingZeigeKurvenMinWert)
										{
											lzOberflächenSprache += String.Format("{0}\r\n", lzMinkurve);
										}
										else
										{
											if (Settings.Default.settingZeigeKurvenMaxWert)
											{
												lzOberflächenSprache += String.Format("{0}\r\n", lzMaxKurve);
											}
										}
									}

									//Und wir zeigen die MessDauer der Kurve an
									if (Settings.Default.settingZeigeKurvenMessDauer)
									{
										lzOberflächenSprache += String.Format("{0}\r\n", lzZeitDauer);
									}

									// lStatus is a WPF control and redraws by itself. The chart is
									// invalidated below only for the crosshair or the highlight.
									lStatus.Content = lzOberflächenSprache;

									//Hervorheben wenn gesetzt
									#region KurvenHervohebung

									if (privbKurveHervorheben == true)
									{
										//Wir setzen erstmal alle Kurven zurück, damit die gerade hervorgehbene Kurve herausstechen
										//kann.
										foreach (CurveItem lclCurve in zcChart.GraphPane.CurveList)
										{
											// All curves go back to width 1 before the found one
											// is widened to 2, so at most one curve is
											// highlighted. The width checks skip needless
											// assignments.
											if (lclCurve.Line.Width != 1.0f)
											{
												lclCurve.Line.Width = 1.0f;
											}
										}

										//Wir markieren jetzt die gerade gefundene Kurve.
										if (lciGefundeneKurve.Line.Width != 2.0f)
										{
											lciGefundeneKurve.Line.Width = 2.0f;
										}
									}

									#endregion

									//Beschriftung für Knotenpunkt am nächsten Punkt bei Mausposition
									#region Cursor anzeigen
									if (privbCursorAnzeigen == true)
									{
										//Optional bauen wir das Cursor Kreuz
										privloXCross.IsVisible = true;

										//Vertikale Linie am X-Wert des gefundenen Punktes
										//über den ganzen Wertebereich der Y-Achse
										CoordType coorIntersection = CoordType.AxisXYScale;

										// The vertical line spans the whole range of the axis the
										// curve belongs to: it starts at the scale minimum, with
										// width 0 and height max minus min. For a Y2 curve the
										// frame switches to the Y2 scale, and the horizontal line
										// then uses that frame too.
										if (lciGefundeneKurve.IsY2Axis)
										{
											//Kurve hängt an der Y2-Achse
											coorIntersection = CoordType.AxisXY2Scale;

											privloXCross.Location = new Location(loppGefundenerPunkt.X,
																				 zcChart.GraphPane.Y2Axis.Scale.Min, 0,
																				 (zcChart.GraphPane.Y2Axis.Scale.Max -
																				  zcChart.GraphPane.Y2Axis.Scale.Min),
																				 coorIntersection,
																				 AlignH.Center, AlignV.Center);
										}
										else
										{
											privloXCross.Location = new Location(loppGefundenerPunkt.X,
																				 zcChart.GraphPane.YAxis.Scale.Min, 0,
																				 zcChart.GraphPane.YAxis.Scale.Max -
																				 zcChart.GraphPane.YAxis.Scale.Min,
																				 coorIntersection, AlignH.Center,
																				 AlignV.Center);
										}

										//HorizontalKreuzErweiterung
										//nur für gültige Messwerte ohne Fehlercode
										if (loppGefundenerPunkt.Tag == null)
										{
											// The horizontal line is drawn only for valid values.
											// Error points instead get a wider red vertical line.
											privloYCross.IsVisible = true;

											//Wir schwärzen die vertikale Kurve um einen gefundenen Wert anzuzeigen.
											privloXCross.Line.Color = Color.Black;
											privloXCross.Line.Width = 1;

											privloYCross.Location = new Location(zcChart.GraphPane.XAxis.Scale.Min,
																				 loppGefundenerPunkt.Y,
																				 zcChart.GraphPane.XAxis.Scale.Max -
																				 zcChart.GraphPane.XAxis.Scale.Min, 0,
																				 coorIntersection,
																				 AlignH.Center, AlignV.Center);
										}
										else
										{
											//KeinHorizontalKreuz

											//bleibt unsichtbar
											privloYCross.IsVisible = false;

											//Wir färben die vertikale Linie rot um einen Fehlerwert anzuzeigen.
											privloXCross.Line.Width = 2;
											privloXCross.Line.Color = Color.Red;
										}
									}

									#endregion

									//Nur neu zeichnen, wenn Cursor oder Hervorhebung aktiv ist
									if ((privbCursorAnzeigen == true) || (privbKurveHervorheben == true))
									{
										// Redraw only when the crosshair or the highlight may have
										// changed.
										zcChart.Invalidate();
									}

									// true means a visible curve was hit. Otherwise the block
									// below hides the status and the crosshair.
									lblnRückgabe = true;
								}
								else
								{
									//Wenn wir keine Kurve finden verstecken wir die Beschriftung.
									zcChart.Text = string.Empty;

									// When no curve is hit, the widths are reset, but the chart is
									// redrawn only if a curve was actually highlighted.
									if (privbKurveHervorheben == true)
									{
										bool lblnÄndereDarstellung = false;
										foreach (CurveItem lclCurve in zcChart.GraphPane.CurveList)
										{
											if (lclCurve.Line.Width != 1.0f)
											{
												lclCurve.Line.Width = 1.0f;
												lblnÄndereDarstellung = true;
											}
										}

										if (lblnÄndereDarstellung == true)
										{
											zcChart.Invalidate();
										}
									}
								}
							}
							else
							{
								//Wenn wir keine Kurve finden verstecken wir die Beschriftung.
								zcChart.Text = string.Empty;
								if (privbKurveHervorheben == true)
								{
									bool lblnÄndereDarstellung = false;
									foreach (CurveItem lclCurve in zcChart.GraphPane.CurveList)
									{
										if (lclCurve.Line.Width != 1.0f)
										{
											lclCurve.Line.Width = 1.0f;
											lblnÄndereDarstellung = true;
										}
									}

									if (lblnÄndereDarstellung == true)
									{
										zcChart.Invalidate();
									}
								}
							}

							//Ohne sichtbare Kurve in der Nähe verstecken wir die Beschriftung und das Fadenkreuz der zuletzt gefundenen Kurve.
							if (lblnRückgabe == false)
							{
								if (!privbTracheostomaGUI)
								{
									lStatus.Visibility = Visibility.Hidden;
								}

								// The chart is invalidated only if a crosshair line was visible,
								// so plain moves over empty space cause no redraw.
								if (privloXCross.IsVisible || privloYCross.IsVisible)
								{
									privloXCross.IsVisible = false;
									privloYCross.IsVisible = false;
									zcChart.Invalidate();
								}
							}
						}

						#endregion
					}
				}
				catch (Exception)
				{
					// Any failure ends as "not handled", so ZedGraph keeps its default behaviour.
					lblnRückgabe = false;
				}
				finally
				{
					zcChart.MouseMoveEvent += zcChart_MouseMoveEvent;
					privbArbeiteAktionAb = false;
				}
			}
			return lblnRückgabe;
		}

		#endregion

		#endregion
	}
}
