/*
 * Rebuilds the ZedGraph chart's curves from per-curve SQLite files whenever the user scrolls
 * horizontally or zooms, and locks the UI while that runs. Both handlers set privbArbeiteAktionAb,
 * block hit testing, show a wait cursor and detach the chart's mouse and zoom handlers. They then
 * queue two dispatcher operations: a status-label update that is waited for, and the rebuild
 * itself, whose Completed event runs doZoom_Completed to reattach handlers and restore input. Each
 * curve's Name is used as a database path, and the rows in the visible time range are grouped into
 * id buckets, each drawn as min, mean and max points or as a tagged NaN point. The file also holds
 * the cursor helper, the device search button handler and the start of loading a past recording on
 * a background thread.
 */
using System;
using System.Threading;
using System.Windows;

using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Windows.Threading;
using ZedGraph;
using Cursors = System.Windows.Input.Cursors;
using Cursor = System.Windows.Input.Cursor;

namespace USBMehrfachAusleseSoftware
{
	public partial class MainWindow : System.Windows.Window
	{
		#region ZedGraph

		/// <summary>
		/// Runs on the UI thread when a scroll ends. Only horizontal scrolls reload data, but every
		/// call that passes the busy check locks the UI and relies on doZoom_Completed to unlock
		/// it.
		/// </summary>
		private void zcChart_ScrollDoneEvent(ZedGraphControl sender, System.Windows.Forms.ScrollBar scrollBar, System.Windows.Forms.ScrollEventArgs scrollEventArgs, ZoomState oldState, ZoomState newState)
		{
			// privbArbeiteAktionAb is a reentrancy guard: a scroll that arrives while a rebuild or
			// zoom is still running is ignored.
			if (privbArbeiteAktionAb == false)
			{
				try
				{
					privbArbeiteAktionAb = true;
					// Hit testing is switched off on the window and the WinForms host so clicks
					// during the rebuild do nothing; doZoom_Completed turns it back on.
					this.IsHitTestVisible = false;
					windowsFormsHost1.IsHitTestVisible = false;
					zcChart.Capture = false;
					CaptureMouse();


					SetCursor(Cursors.Wait);

					// Detaching these handlers keeps drags and nested zooms from firing while
					// curves are cleared and refilled. doZoom_Completed reattaches each one, so
					// the -= and += calls must stay paired.
					zcChart.MouseDownEvent -= zcChart_MouseDownEvent;
					zcChart.MouseMoveEvent -= zcChart_MouseMoveEvent;
					zcChart.MouseUpEvent -= zcChart_MouseUpEvent;
					zcChart.ZoomEvent -= zcChart_ZoomEvent;

					// Waiting on this Render-priority operation lets the status label and wait
					// cursor update before the long rebuild is queued.
					this.Dispatcher.BeginInvoke((Action)delegate
					{
						try
						{
							if (privbTracheostomaGUI == false)
							{
								lStatus.Visibility = System.Windows.Visibility.Visible;
								lStatus.Content = USBMehrfachAusleseSoftware.Properties.Resources.ErstelleKurven;
							}

							SetCursor(Cursors.Wait);
							Thread.Sleep(0);
						}
						catch (Exception exc)
						{
							StackTrace st = new StackTrace(true);
							ExceptionInfo(st, exc, true);
						}
					}, DispatcherPriority.Render).Wait();

					this.Dispatcher.BeginInvoke((Action)delegate
					{
						if (scrollEventArgs.ScrollOrientation == System.Windows.Forms.ScrollOrientation.HorizontalScroll)
						{
							#region Graph Bereich neu aufbauen
							bool bfound;
							foreach (CurveItem crvItem in zcChart.GraphPane.CurveList)
							{
								// Curves whose Name is not an existing file are left untouched;
								// for the others, Name is the SQLite database path.
								if (File.Exists(crvItem.Name) == true)
								{
									string strSqLite;
									SQLiteDataReader sqReader;

									// The curve is emptied before querying, so an empty range
									// leaves it blank rather than showing stale points.
									crvItem.Clear();
									using SQLiteConnection conn = new SQLiteConnection(string.Format("Data Source={0};Version=3;New=True;Compress=False;UTF8Encoding=True;Cache Size=5000", crvItem.Name));
									conn.Open();
									if (System.Data.ConnectionState.Open == conn.State)
									{
										strSqLite = "SELECT\r\n\tMIN(\"id\"),\r\n\tMAX(\"id\")\r\n\tFROM messwerte\r\n\tWHERE \"zeit\" BETWEEN @zeitVon AND @zeitBis;";
										using SQLiteCommand sqCommand = new SQLiteCommand(strSqLite, conn);
										// The visible X bounds are OLE Automation dates, turned
										// back into text timestamps in this format for the
										// comparison with zeit; the matching id range is what gets
										// bucketed.
										sqCommand.Parameters.AddWithValue("@zeitVon", DateTime.FromOADate(newState.xAxis.Min).ToString("yyyy-MM-dd HH:mm:ss.fff"));
										sqCommand.Parameters.AddWithValue("@zeitBis", DateTime.FromOADate(newState.xAxis.Max).ToString("yyyy-MM-dd HH:mm:ss.fff"));
										sqReader = sqCommand.ExecuteReader();
										long iIDMin = 0;
										long iIDMax = 0;
										bfound = false;
										while (sqReader.Read())
										{
											// MIN and MAX over no matching rows give one row of
											// NULLs, so bfound stays false and the curve stays
											// empty.
											if ((sqReader.IsDBNull(0) == false) && (sqReader.IsDBNull(1) == false))
											{
												iIDMin = sqReader.GetInt64(0);
												iIDMax = sqReader.GetInt64(1);
												bfound = true;
											}
										}
										sqReader.Close();
										if (bfound == true)
										{
											long iIDSpanne = iIDMax - iIDMin;
											// Example: ids 1001 to 9001 give a span of 8000 and a
											// step of 2, so about 4000 buckets of two ids each;
											// any span under 4000 gives step 1, one row per
											// bucket.
											long iStepMin = iIDSpanne / 4000;
											if (iStepMin < 1)
												iStepMin = 1;
											// The first bucket starts one id below iIDMin, and
											// each bucket covers iIDCounter to iIDCounter +
											// iStepMin - 1; with step 2 and iIDMin 1001 that is
											// 1000..1001, 1002..1003 and so on past iIDMax.
											for (long iIDCounter = iIDMin - 1; iIDCounter <= iIDMax; iIDCounter = iIDCounter + iStepMin)
											{
												strSqLite = "SELECT\r\n\tMIN(\"zeit\"),\r\n\tCOUNT (\"id\"),\r\n\tMIN(\"messwert\"),\r\n\tAVG(\"messwert\"),\r\n\tMAX(\"messwert\")\r\n\tFROM messwerte\r\n\tWHERE \"id\" BETWEEN @idVon AND @idBis\r\n\tAND \"messwertfehlercode\" = 0;";
												sqCommand.CommandText = strSqLite;
												sqCommand.Parameters.Clear();
												sqCommand.Parameters.AddWithValue("@idVon", iIDCounter);
												sqCommand.Parameters.AddWithValue("@idBis", iIDCounter + iStepMin - 1);
												sqReader = sqCommand.ExecuteReader();
												int iMessWertAnzahl = 0;
												double dbMinValue = 0;
												double dbMeanValue = 0;
												double dbMaxValue = 0;
												// An exception while reading a bucket is swallowed
												// by the empty catch, so that bucket adds no point
												// and the loop goes on.
												while (sqReader.Read())
													try
													{
														iMessWertAnzahl = sqReader.GetInt32(1);
														if (iMessWertAnzahl > 0)
														{
															DateTime dt = sqReader.GetDateTime(0);
															dbMinValue = sqReader.GetDouble(2);
															dbMeanValue = sqReader.GetDouble(3);
															dbMaxValue = sqReader.GetDouble(4);
															// All three points share one x, the earliest time in
															// the bucket, so the curve draws a vertical stroke
															// from min through mean to max.
															crvItem.AddPoint(dt.ToOADate(), dbMinValue);
															crvItem.AddPoint(dt.ToOADate(), dbMeanValue);
															crvItem.AddPoint(dt.ToOADate(), dbMaxValue);
														}
														else
														{
															// A bucket with no valid readings is checked again
															// for rows with a nonzero error code; the reader is
															// closed first because the same command is reused.
															sqReader.Close();
															strSqLite = "SELECT\r\n\tMIN(\"zeit\"),\r\n\tCOUNT (\"id\"),\r\n\tMIN(\"messwertfehlercode\"),\r\n\t\"messwert\",\r\n\tMAX(\"messwertfehlercode\")\r\n\tFROM messwerte\r\n\tWHERE \"id\" BETWEEN @idVon AND @idBis\r\n\tAND \"messwertfehlercode\" != 0;";
															sqCommand.CommandText = strSqLite;
															sqCommand.Parameters.Clear();
															sqCommand.Parameters.AddWithValue("@idVon", iIDCounter);
															sqCommand.Parameters.AddWithValue("@idBis", iIDCounter + iStepMin - 1);
															sqReader = sqCommand.ExecuteReader();
															if (sqReader.Read() == true)
															{
																DateTime dt = sqReader.GetDateTime(0);
																dbMinValue = sqReader.GetDouble(2);
																dbMeanValue = sqReader.GetDouble(3);
																dbMaxValue = sqReader.GetDouble(4);

																// The NaN y keeps the bucket's time on the curve
																// without a plotted value; the Tag holds the
																// smallest error code as an int and the messwert of
																// one of those rows.
																crvItem.AddPoint(dt.ToOADate(), Double.NaN);
																crvItem.Points[crvItem.Points.Count-1].Tag = new object[] { (int) dbMinValue, dbMeanValue };
															}
														}
													}
													catch
													{
													}
												sqReader.Close();
											}
										}
										sqReader.Dispose();
										conn.Close();
										// Redrawing after each file shows progress per curve; the
										// redraw after the loop also covers the case where no
										// curve had a file.
										zcChart.AxisChange();
										zcChart.Invalidate();
									}
									conn.Dispose();
								}
							}
							zcChart.AxisChange();
							zcChart.Invalidate();
							#endregion
						}

						// The guard is cleared inside the operation; doZoom_Completed clears it
						// again and restores the rest of the UI.
						privbArbeiteAktionAb = false;
					}, DispatcherPriority.Send).Completed += doZoom_Completed;

				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Applies one cursor to the window, toolbar, tray and tab control, and maps it for the
		/// hosted WinForms chart, which does not use WPF cursors: Wait gives WaitCursor, any other
		/// value gives Default.
		/// </summary>
		private void SetCursor(Cursor inCursorType)
		{
			this.Cursor = inCursorType;
			toolBar1.Cursor = inCursorType;
			toolBarTray1.Cursor = inCursorType;
			tcGDUSB1000.Cursor = inCursorType;

			if (Cursors.Wait == inCursorType)
			{
				zcChart.Cursor = System.Windows.Forms.Cursors.WaitCursor;
			}
			else
			{
				zcChart.Cursor = System.Windows.Forms.Cursors.Default;
			}
		}

		/// <summary>
		/// Follows the same lock, status and rebuild pattern as the scroll handler, but also saves
		/// and disables the zoom switches, recomputes the scroll limits and reloads on any zoom,
		/// not just horizontal ones.
		/// </summary>
		private void zcChart_ZoomEvent(ZedGraphControl sender, ZoomState oldState, ZoomState newState)
		{
			if (privbArbeiteAktionAb == false)
			{
				privbArbeiteAktionAb = true;

				this.IsHitTestVisible = false;
				windowsFormsHost1.IsHitTestVisible = false;
				zcChart.Capture = false;
				CaptureMouse();

				SetCursor(Cursors.Wait);

				zcChart.MouseDownEvent -= zcChart_MouseDownEvent;
				zcChart.MouseMoveEvent -= zcChart_MouseMoveEvent;
				zcChart.MouseUpEvent -= zcChart_MouseUpEvent;
				zcChart.ZoomEvent -= zcChart_ZoomEvent;

				// doZoom_Completed restores the switches from these fields after both scroll and
				// zoom rebuilds.
				privbHZoom = zcChart.IsEnableHZoom;
				privbVZoom = zcChart.IsEnableVZoom;
				privbMouseWheelZoom = zcChart.IsEnableWheelZoom;

				zcChart.IsEnableHZoom = false;
				zcChart.IsEnableVZoom = false;
				zcChart.IsEnableWheelZoom = false;


				this.Dispatcher.BeginInvoke((Action)delegate
				{
					try
					{
						SetCursor(Cursors.Wait);
						if (privbTracheostomaGUI == false)
						{
							lStatus.Visibility = System.Windows.Visibility.Visible;
							lStatus.Content = USBMehrfachAusleseSoftware.Properties.Resources.ErstelleKurven;
						}
					}
					catch (Exception exc)
					{
						StackTrace st = new StackTrace(true);
						ExceptionInfo(st, exc, true);
					}
				}, DispatcherPriority.Render).Wait();

				this.Dispatcher.BeginInvoke((Action)delegate
				{
					try
					{
						SetCursor(Cursors.Wait);

						// The Y scale is read before the curves are cleared and is later used only
						// to widen the vertical scroll range.
						double dbCurveMin = zcChart.GraphPane.YAxis.Scale.Min;
						double dbCurveMax = zcChart.GraphPane.YAxis.Scale.Max;
						// Both start inverted so the first table read replaces them; across all
						// curves they end as the earliest and latest zeit found in any file.
						DateTime dtMin = DateTime.MaxValue;
						DateTime dtMax = DateTime.MinValue;
						// Find the minimum/maximum time of all curves
						foreach (CurveItem crvItem in zcChart.GraphPane.CurveList)
						{
							if (File.Exists(crvItem.Name) == true)
							{
								string strSqLite;
								SQLiteDataReader sqReader;

								crvItem.Clear();
								using SQLiteConnection conn = new SQLiteConnection(string.Format("Data Source={0};Version=3;New=True;Compress=False;UTF8Encoding=True;Cache Size=5000", crvItem.Name));
								conn.Open();
								if (System.Data.ConnectionState.Open == conn.State)
								{
									strSqLite = "SELECT\r\n\tMIN(\"zeit\"),\r\n\tMAX(\"zeit\")\r\n\tFROM messwerte;";
									using SQLiteCommand sqCommand = new SQLiteCommand(strSqLite, conn);
									sqReader = sqCommand.ExecuteReader();
									// An empty table yields one row of NULLs, which the IsDBNull
									// check skips.
									while (sqReader.Read() && sqReader.IsDBNull(0) == false)
									{
										if (dtMin > sqReader.GetDateTime(0))
											dtMin = sqReader.GetDateTime(0);
										if (dtMax < sqReader.GetDateTime(1))
											dtMax = sqReader.GetDateTime(1);
									}
									sqReader.Close();

									// Find the minimum/maximum time of all curves within the current graph time span
									strSqLite = "SELECT\r\n\tMIN(\"id\"),\r\n\tMAX(\"id\")\r\n\tFROM messwerte\r\n\tWHERE \"zeit\" BETWEEN @zeitVon AND @zeitBis;";
									sqCommand.CommandText = strSqLite;
									sqCommand.Parameters.AddWithValue("@zeitVon", DateTime.FromOADate(newState.xAxis.Min).ToString("yyyy-MM-dd HH:mm:ss.fff"));
									sqCommand.Parameters.AddWithValue("@zeitBis", DateTime.FromOADate(newState.xAxis.Max).ToString("yyyy-MM-dd HH:mm:ss.fff"));
									sqReader = sqCommand.ExecuteReader();
									// There is no found flag here: if no rows fall in the visible
									// range, both ids stay 0, the step is 1 and the loop queries
									// the buckets -1 and 0.
									long iIDMin = 0;
									long iIDMax = 0;
									while (sqReader.Read())
									{
										if ((sqReader.IsDBNull(0) == false) && (sqReader.IsDBNull(1) == false))
										{
											iIDMin = sqReader.GetInt64(0);
											iIDMax = sqReader.GetInt64(1);
										}
									}
									sqReader.Close();
									long iIDSpanne = iIDMax - iIDMin;
									long iStepMin = iIDSpanne / 4000;
									if (iStepMin < 1)
										iStepMin = 1;
									for (long iIDCounter = iIDMin - 1; iIDCounter <= iIDMax; iIDCounter = iIDCounter + iStepMin)
									{
										strSqLite = "SELECT\r\n\tMIN(\"zeit\"),\r\n\tCOUNT (\"id\"),\r\n\tMIN(\"messwert\"),\r\n\tAVG(\"messwert\"),\r\n\tMAX(\"messwert\")\r\n\tFROM messwerte\r\n\tWHERE \"id\" BETWEEN @idVon AND @idBis\r\n\tAND \"messwertfehlercode\" = 0;";
										sqCommand.CommandText = strSqLite;
										sqCommand.Parameters.Clear();
										sqCommand.Parameters.AddWithValue("@idVon", iIDCounter);
										sqCommand.Parameters.AddWithValue("@idBis", iIDCounter + iStepMin - 1);
										sqReader = sqCommand.ExecuteReader();
										int iMessWertAnzahl = 0;
										double dbMinValue = 0;
										double dbMeanValue = 0;
										double dbMaxValue = 0;
										while (sqReader.Read())
											try
											{
												iMessWertAnzahl = sqReader.GetInt32(1);
												if (iMessWertAnzahl > 0)
												{
													DateTime dt = sqReader.GetDateTime(0);
													dbMinValue = sqReader.GetDouble(2);
													dbMeanValue = sqReader.GetDouble(3);
													dbMaxValue = sqReader.GetDouble(4);
													crvItem.AddPoint(dt.ToOADate(), dbMinValue);
													crvItem.AddPoint(dt.ToOADate(), dbMeanValue);
													crvItem.AddPoint(dt.ToOADate(), dbMaxValue);
												}
												else
												{
													sqReader.Close();
													strSqLite = "SELECT\r\n\tMIN(\"zeit\"),\r\n\tCOUNT (\"id\"),\r\n\tMIN(\"messwertfehlercode\"),\r\n\t\"messwert\",\r\n\tMAX(\"messwertfehlercode\")\r\n\tFROM messwerte\r\n\tWHERE \"id\" BETWEEN @idVon AND @idBis\r\n\tAND \"messwertfehlercode\" != 0;";
													sqCommand.CommandText = strSqLite;
													sqCommand.Parameters.Clear();
													sqCommand.Parameters.AddWithValue("@idVon", iIDCounter);
													sqCommand.Parameters.AddWithValue("@idBis", iIDCounter + iStepMin - 1);
													sqReader = sqCommand.ExecuteReader();
													if (sqReader.Read() == true)
													{
														DateTime dt = sqReader.GetDateTime(0);
														dbMinValue = sqReader.GetDouble(2);
														dbMeanValue = sqReader.GetDouble(3);
														dbMaxValue = sqReader.GetDouble(4);

														crvItem.AddPoint(dt.ToOADate(), Double.NaN);
														crvItem.Points[crvItem.Points.Count-1].Tag = new object[] { (int) dbMinValue, dbMeanValue };
													}
												}
											}
											catch
											{
											}
										sqReader.Close();
									}
									sqReader.Dispose();
									conn.Close();
									zcChart.AxisChange();
									zcChart.Invalidate();
								}
								conn.Dispose();
							}
						}

						// The horizontal scroll limits cover the full recorded time of all files,
						// not just the zoomed range; the vertical limits only ever grow to include
						// the current Y scale.
						zcChart.ScrollMaxX = dtMax.ToOADate();
						zcChart.ScrollMinX = dtMin.ToOADate();
						if (zcChart.ScrollMinY > dbCurveMin)
							zcChart.ScrollMinY = dbCurveMin;
						if (zcChart.ScrollMaxY < dbCurveMax)
							zcChart.ScrollMaxY = dbCurveMax;

						zcChart.AxisChange();
						zcChart.Invalidate();
					}
					catch (Exception exc)
					{
						StackTrace st = new StackTrace(true);
						ExceptionInfo(st, exc, true);
					}
				}, DispatcherPriority.Normal).Completed += doZoom_Completed;
			}

		}

		/// <summary>
		/// Completed handler for both rebuild operations and the one place where the guard, zoom
		/// switches, mouse handlers, hit testing and cursor are restored, so any new path out of
		/// the handlers must still reach it.
		/// </summary>
		private void doZoom_Completed(object sender, EventArgs e)
		{
			privbArbeiteAktionAb = false;

			zcChart.IsEnableHZoom = privbHZoom;
			zcChart.IsEnableVZoom = privbVZoom;
			zcChart.IsEnableWheelZoom = privbMouseWheelZoom;

			lStatus.Visibility = System.Windows.Visibility.Hidden;
			zcChart.MouseDownEvent += zcChart_MouseDownEvent;
			zcChart.MouseMoveEvent += zcChart_MouseMoveEvent;
			zcChart.MouseUpEvent += zcChart_MouseUpEvent;
			zcChart.ZoomEvent += zcChart_ZoomEvent;

			toolBar1.IsEnabled = true;
			windowsFormsHost1.IsEnabled = true;
			SetCursor(Cursors.Arrow);
			// The undo buttons follow the zoom stack: with no stored zoom state there is nothing
			// to undo. Scroll bars are shown once a zoom exists but are not hidden again here.
			if (zcChart.GraphPane.ZoomStack.Count > 0)
			{
				privbtnZoomZurück.IsEnabled = true;
				privbtnZoomRückgängig.IsEnabled = true;
				zcChart.IsShowHScrollBar = true;
				zcChart.IsShowVScrollBar = true;
			}
			else
			{
				privbtnZoomZurück.IsEnabled = false;
				privbtnZoomRückgängig.IsEnabled = false;
			}

			this.IsHitTestVisible = true;
			windowsFormsHost1.IsHitTestVisible = true;
			// Mouse capture goes back to the chart so it receives drag and wheel input again.
			CaptureMouse();
			zcChart.Capture = true;
		}
		#endregion

		/// <summary>
		/// Only a right-button double-click is handled; FindNearestObject hit-tests the pane at the
		/// click point using a temporary Graphics that the using block disposes.
		/// </summary>
		private void zcChart_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Right)
			{
				object nearestObj;
				int index;
				using (System.Drawing.Graphics grDiagramm = zcChart.CreateGraphics())
				{
					zcChart.GraphPane.FindNearestObject(new System.Drawing.PointF(e.X, e.Y), grDiagramm, out nearestObj, out index);
				}
			}
		}

		/// <summary>
		/// Does nothing if the background worker has not been created. Disabling the search, start
		/// and load buttons keeps a second click from calling RunWorkerAsync while the worker is
		/// busy, which BackgroundWorker rejects with an exception.
		/// </summary>
		private void privbtnSucheVorhandeneGDUSB_Click(object sender, RoutedEventArgs e)
		{
			if (bgwGDUSBSuchenUndAuflisten != null)
			{
				if (privbTracheostomaGUI == false)
					tcGDUSB1000.SelectedItem = tIGDUSB1000Einstellungen;

				bgwGDUSBSuchenUndAuflisten.RunWorkerAsync();

				privbtnSucheVorhandeneGDUSB.IsEnabled = false;
				privbtnStarteGDUSBAufzeichnung.IsEnabled = false;
				privbtnLadeVergangeneGDUSBAufzeichnung.IsEnabled = false;
			}
		}

		private void LadeVergangeneGDUSBAufzeichung(string instrPfadZuDenDaten)
		{
			// ParameterizedThreadStart needs a method taking object, so this binds to the
			// LadeVergangeneGDUSBAufzeichung overload with an object parameter, not to this
			// method.
			ParameterizedThreadStart pstLadeDaten = new ParameterizedThreadStart(LadeVergangeneGDUSBAufzeichung);
			// Join blocks the calling thread until any earlier load has finished, so two loads
			// never fill the chart at the same time.
			if ((privthLadeDaten != null) && privthLadeDaten.IsAlive)
			{
				privthLadeDaten.Join();
			}
			privthLadeDaten = new Thread(pstLadeDaten);

			privthLadeDaten.IsBackground = true;
			// Clearing GraphObjList also removes the crosshair lines, so privloYCross and
			// privloXCross are added back.
			zcChart.GraphPane.CurveList.Clear();
			zcChart.GraphPane.GraphObjList.Clear();
			zcChart.GraphPane.GraphObjList.Add(privloYCross);
			zcChart.GraphPane.GraphObjList.Add(privloXCross);
			zcChart.ZoomOutAll(zcChart.GraphPane);

			zcChart.AxisChange();
			zcChart.Invalidate();

			zcChart.IsEnableZoom = true;

			zcChart.GraphPane.YAxis.Scale.MaxAuto = true;
			zcChart.GraphPane.YAxis.Scale.MinAuto = true;

			// The path is passed as the thread's argument after the pane has been cleared and set
			// to automatic Y scaling, so the load fills an empty chart.
			privthLadeDaten.Start(instrPfadZuDenDaten);
			zcChart.AxisChange();
			zcChart.Invalidate();
		}


	}
}
