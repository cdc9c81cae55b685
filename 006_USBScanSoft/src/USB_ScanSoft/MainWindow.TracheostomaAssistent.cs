/*
 * Drives the screen of a guided measurement workflow from one state value. StateMachineUIUpdate
 * reads privTracheostomaState and, on the WPF dispatcher, sets the labels, buttons, patient input
 * fields, chart and help panel to match that state. Entering the configuration state also sets up
 * the first GDUSB1000 device and sends it EASYBus commands. The breathing and swallowing states
 * record the device's DatenIndex in start and stop fields that mark each phase of the recording. A
 * separate thread, thShowActivityFunction, animates dots after the bottom label text during long
 * steps; the state cases start and stop it through the shared thShowActivity and thShowActivityRun
 * fields.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

using System.Threading;
using System.Diagnostics;
using System.Data.SQLite;
using System.Windows.Forms;
using System.Timers;

using System.Drawing.Drawing2D;


using ZedGraph;

using GDUSB1000;
using GDUSB1000.GDUSBBackgroundWorker;
using ManagedEASYBus;

namespace USBMehrfachAusleseSoftware
{
    /// <summary>
    /// Interaktionslogik für MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Refreshes the UI for the current privTracheostomaState in two dispatcher steps. First, a
        /// Send-priority action hides the next and repeat buttons and the mark label. Then a
        /// Loaded-priority action applies the layout for the state. Send outranks Loaded, so the
        /// hiding runs first, and each case that needs a button turns it back on. The method does
        /// not wait for the second action, so the new layout may not be visible yet when it
        /// returns.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        private void StateMachineUIUpdate()
        {
            // The auto-start timer is built and wired on the first call only, and later calls
            // reuse it. It is not started in this method.
            if (tmrAutoStart == null)
            {
                tmrAutoStart = new System.Timers.Timer();
                tmrAutoStart.Elapsed += new ElapsedEventHandler(tmrAutoStart_Elapsed);
                tmrAutoStart.Interval = 10000;//10 Sek
            }


            var invOp = this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new System.Action(() => {
                try
                {
                    this.imgNextButton.IsEnabled = false;
                    this.imgNextButton.Visibility = Visibility.Hidden;
                    this.imgRepeatButton.IsEnabled = false;
                    this.imgRepeatButton.Visibility = Visibility.Hidden;
                    this.lBottomContentMark.Visibility = Visibility.Hidden;
                }
                catch (System.Exception exc)
                {
                    // A failed UI change is reported through ExceptionInfo with the current stack
                    // trace and does not propagate out of the dispatcher action.
                    StackTrace stackTrace = new StackTrace(true);
                    ExceptionInfo(stackTrace, exc, true);
                }
            }));

            // Waits at most about one second for the hiding step. Each pass blocks for up to 10
            // ms, so there are roughly 100 passes before the deadline check breaks out. On timeout
            // the method continues, and the queued action is not cancelled.
            var dtStart = System.DateTime.Now;
            while (invOp.Status != System.Windows.Threading.DispatcherOperationStatus.Completed)
            {
                invOp.Wait(TimeSpan.FromMilliseconds(10));   // im UI-Thread arbeitet nur Wait die Operation ab, Sleep nicht
                if (dtStart.AddSeconds(1) < System.DateTime.Now)
                {
                    break;
                }
            }






            // The state layout is queued and not waited for. Because of its lower priority, it
            // runs behind the hiding step above even when the wait loop gave up early.
            invOp = this.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new System.Action(() =>
            {

                // Exceptions from any case, such as an empty device list or a missing icon file,
                // end up in the catch below, and the rest of that case is skipped.
                try
                {
                    switch (privTracheostomaState)
                    {
                        //###################################################################################
                        case TracheostomaStates.eStates.NotInitialized:
                        // The start state, every failure state and the repeat state share one
                        // layout that resets the patient input. Any state value not listed in this
                        // switch also lands here through default.
                        case TracheostomaStates.eStates.RepeatCurrentStep:
                        case TracheostomaStates.eStates.SystemTestFailed:
                        case TracheostomaStates.eStates.SystemConfigurationFailed:
                        case TracheostomaStates.eStates.InterfaceFailureDetected:
                        default:
                        //###################################################################################

                            this.lOffsetCorrection.Visibility = Visibility.Visible;
                            // Patient name and birth date can be edited again here, after the
                            // configuration state locked them.
                            this.tbNachname.IsEnabled = true;
                            this.tbVorname.IsEnabled = true;
                            this.dpGeburtsDatum.IsEnabled = true;
                            // Resets the birth date picker to today's UTC date, which discards any
                            // earlier entry.
                            this.dpGeburtsDatum.SelectedDate = DateTime.UtcNow;

                            this.lTopContent.Content = USBMehrfachAusleseSoftware.Properties.Resources.InitialisiereSystem;

                            // The gray bottom text marks this as a waiting state rather than an
                            // instruction.
                            this.lBottomContent.Foreground = Brushes.Gray;
                            this.lBottomContent.Content = String.Format("{0}", USBMehrfachAusleseSoftware.Properties.Resources.SystemInfo);
                            this.rtbHelpAgent.Document.Blocks.Clear();
                            this.rtbHelpAgent.Document.Blocks.Add(new Paragraph(new Run(USBMehrfachAusleseSoftware.Properties.Resources.HelpAgentPatientenDatenEingeben)));
                            // Called with a null event argument, so the handler runs as if a
                            // patient field had just lost focus.
                            PatientenEingabe_LostFocus(this, null);
                            break;

                        //###################################################################################
                        case TracheostomaStates.eStates.SystemTest:
                        //###################################################################################

                            this.lOffsetCorrection.Visibility = Visibility.Visible;
                            // The patient fields stay editable through the system test, and the
                            // first name field gets the keyboard focus.
                            this.tbNachname.IsEnabled = true;
                            this.tbVorname.IsEnabled = true;
                            this.dpGeburtsDatum.IsEnabled = true;
                            this.tbVorname.Focus();



                            // Removes the curves and graph objects of any earlier recording,
                            // undoes all zoom steps, recalculates the axis ranges and repaints, so
                            // a new measurement starts on an empty chart.
                            zcChart.GraphPane.CurveList.Clear();
                            zcChart.GraphPane.GraphObjList.Clear();
                            zcChart.ZoomOutAll(zcChart.GraphPane);
                            zcChart.AxisChange();
                            this.zcChart.Invalidate();

                            ZoomAktivieren(false);

                            // The top label is made visible explicitly in this state.
                            this.lTopContent.Visibility = Visibility.Visible;
                            this.lTopContent.Content = USBMehrfachAusleseSoftware.Properties.Resources.PatientenDatenEingeben;
                            this.lBottomContent.Content = String.Format("{0}", USBMehrfachAusleseSoftware.Properties.Resources.AufzeichnungStarten);
                            this.rtbHelpAgent.Document.Blocks.Clear();

                            // Help entries follow one pattern: the step title in upper case at 32
                            // pt followed by a line break, then the explanation at the default
                            // size. Only FirstInline gets the larger font.
                            Paragraph LabelText = new Paragraph();
                            LabelText.Inlines.Add(new Run(USBMehrfachAusleseSoftware.Properties.Resources.PatientenDatenEingeben.ToUpper() + "\r\n"));
                            LabelText.Inlines.FirstInline.FontSize = 32;
                            LabelText.Inlines.Add(new Run(USBMehrfachAusleseSoftware.Properties.Resources.HelpAgentPatientenDatenEingeben));
                            rtbHelpAgent.Document.Blocks.Add(LabelText);

                            // The next button is shown only when privbWeiterSchaltenMöglich is
                            // true. Otherwise it stays hidden from the first dispatcher step.
                            if (privbWeiterSchaltenMöglich == true)
                            {
                                this.imgNextButton.IsEnabled = true;
                                this.imgNextButton.Visibility = Visibility.Visible;
                            }



                            // Applies the same focus-loss handling as the reset layout, now on the
                            // fields just enabled.
                            PatientenEingabe_LostFocus(this, null);
                            break;

                        //###################################################################################
                        case TracheostomaStates.eStates.SystemConfiguration:
                        //###################################################################################

                            while (thShowActivity.ThreadState == System.Threading.ThreadState.Unstarted)   // nur bis zum Start: danach wartet der Thread auf diesen UI-Thread oder schläft
                            {
                                // Spins on the UI thread until the activity thread has left
                                // Unstarted. thShowActivity must already hold a started thread
                                // when this state is reached, or this loop does not end.
                                System.Threading.Thread.Sleep(0);
                            }
                            // While this case runs, the activity thread's first read of the bottom
                            // label is queued behind it, so the PlugInInterface text set below
                            // becomes the base for the dots.
                            this.lTopContent.Content = USBMehrfachAusleseSoftware.Properties.Resources.SystemInfo;
                            this.lBottomContent.Content = String.Format("{0}", USBMehrfachAusleseSoftware.Properties.Resources.PlugInInterface);



                            // Takes the first entry of tvVerfuegbareGDUSBs, so at least one device
                            // control must be listed. The direct cast throws if the item is
                            // another type, and the catch reports it.
                            GDUSB1000UC.GDUSB1000UserControl GDUSBUserControl0 = (GDUSB1000UC.GDUSB1000UserControl)tvVerfuegbareGDUSBs.Items[0];
                            // The current settings are exported first and then replaced with a
                            // fixed set: unit V, default signals, no start or stop condition, and
                            // the values 0, 0 and 10 as given.
                            GDUSBUserControl0.EinstellungenNachExternÜbergeben();
                            GDUSB1000UC.GDUSB1000UserControl.clEinstellungen Einstellungen = new GDUSB1000UC.GDUSB1000UserControl.clEinstellungen(ManagedEASYBus.EASYBusEinheiten.eEASYBusEinheiten.V, 0, 0,
                                                                                                                                                   default(GDUSB1000.Signale.eGDUSBSignale), default(GDUSB1000.Signale.eGDUSBSignale),
                                                                                                                                                   GDUSB1000.StartBedingungen.eStartBedingungen.kein, GDUSB1000.StoppBedingungen.eStoppBedingung.kein,
                                                                                                                                                   10);
                            GDUSBUserControl0.EinstellungenVonExternVornehmen(Einstellungen);
                            // One packet object is refilled for each of three commands. The
                            // commands are sent in order to the first entry of privArrGDUSB1000
                            // through the FUNKMODUL_SENDEN level converter.
                            ManagedEASYBus.clEASYBusDatenPaket EASYBusDatenPaket = new ManagedEASYBus.clEASYBusDatenPaket();
                            EASYBusDatenPaket.EASYBusDatenPaket(1, ManagedEASYBus.EASYBusBefehle.eEASYBusBefehl.LESE_LETZTEN_WERT_DES_ROHESDATENARRAYS, 0, 23, ManagedEASYBus.EASYBusPegelWandler.ePegelWandler.FUNKMODUL_SENDEN);
                            privArrGDUSB1000[0].GDUSB1000WertSetzen(EASYBusDatenPaket);
                            EASYBusDatenPaket.EASYBusDatenPaket(1, ManagedEASYBus.EASYBusBefehle.eEASYBusBefehl.OPERATORENERGEBNIS_UEBERTRAGUNG_BEI_ERREICHEN_OPERATOR_INDEX_EIN_STARTEN, 0, 0, ManagedEASYBus.EASYBusPegelWandler.ePegelWandler.FUNKMODUL_SENDEN);
                            privArrGDUSB1000[0].GDUSB1000WertSetzen(EASYBusDatenPaket);
                            EASYBusDatenPaket.EASYBusDatenPaket(1, ManagedEASYBus.EASYBusBefehle.eEASYBusBefehl.OPERATORENERGEBNIS_UEBERTRAGUNG_UEBER_FUNK_STARTEN_STOPPEN_30_RE, 0, 2, ManagedEASYBus.EASYBusPegelWandler.ePegelWandler.FUNKMODUL_SENDEN);
                            privArrGDUSB1000[0].GDUSB1000WertSetzen(EASYBusDatenPaket);


                            // From here on the patient fields are locked, so name and birth date
                            // cannot change during the recording.
                            this.lOffsetCorrection.Visibility = Visibility.Hidden;
                            this.tbNachname.IsEnabled = false;
                            this.tbVorname.IsEnabled = false;
                            this.dpGeburtsDatum.IsEnabled = false;

                            // The help panel is cleared before each new paragraph, so only the
                            // current step's entry is shown.
                            this.rtbHelpAgent.Document.Blocks.Clear();

                            Paragraph sppParagraph = new Paragraph();
                            sppParagraph.Inlines.Add(new Run(USBMehrfachAusleseSoftware.Properties.Resources.AufzeichnungStarten.ToUpper() + "\r\n"));
                            sppParagraph.Inlines.FirstInline.FontSize = 32;
                            sppParagraph.Inlines.Add(new Run(USBMehrfachAusleseSoftware.Properties.Resources.HelpAgentPatientenDatenEingeben));
                            rtbHelpAgent.Document.Blocks.Add(sppParagraph);

                            // Moves the state machine on through ChangeState once the device
                            // commands have been sent and the UI has been locked.
                            ChangeState();

                            break;

                        //###################################################################################
                        case TracheostomaStates.eStates.PlugInInterface:
                        //###################################################################################

                            thShowActivityRun = false;
                            // Clearing the run flag above lets the activity loop exit within one
                            // 125 ms sleep. Join then waits for it. Join can take up to about 2 s
                            // more if the thread is still waiting for its first label read,
                            // because that read needs the UI thread that is blocked here. Abort
                            // comes after Join, when the thread has already ended.
                            thShowActivity.Join();
                            thShowActivity.Abort();

                            // The activity thread has stopped, so this plain text is not
                            // overwritten by newly posted dot frames.
                            this.lTopContent.Content = USBMehrfachAusleseSoftware.Properties.Resources.PlugInInterface;
                            this.lBottomContent.Content = String.Format("{0}", USBMehrfachAusleseSoftware.Properties.Resources.NormalBreathing);

                            this.rtbHelpAgent.Document.Blocks.Clear();

                            Paragraph piiParagraph = new Paragraph();
                            piiParagraph.Inlines.Add(new Run(USBMehrfachAusleseSoftware.Properties.Resources.PlugInInterface.ToUpper() + "\r\n"));
                            piiParagraph.Inlines.FirstInline.FontSize = 32;
                            piiParagraph.Inlines.Add(new Run(USBMehrfachAusleseSoftware.Properties.Resources.HelpAgentPatientenInterfaceEinsetzen));
                            rtbHelpAgent.Document.Blocks.Add(piiParagraph);

                            break;

                        //###################################################################################
                        case TracheostomaStates.eStates.NormalBreathing:
                        //###################################################################################

                            privui64NormalBreathingStart = privArrGDUSB1000[0].DatenIndex;
                            // Entering a phase sets both its start and stop markers to the first
                            // device's current DatenIndex, and the next phase overwrites the stop.
                            // Example: with DatenIndex 5000 here, NormalBreathingStart and
                            // NormalBreathingStopp are both 5000. If ForcedBreathing is entered at
                            // 8200, NormalBreathingStopp becomes 8200.
                            privui64NormalBreathingStopp = privArrGDUSB1000[0].DatenIndex;
                            // The mark label asks for the start point, while the bottom label text
                            // for the end point is set but stays hidden.
                            this.lBottomContentMark.Content = USBMehrfachAusleseSoftware.Properties.Resources.StartzeitpunktFestlegen;
                            this.lBottomContentMark.Visibility = Visibility.Visible;
                            this.lTopContent.Content = USBMehrfachAusleseSoftware.Properties.Resources.NormalBreathing;
                            this.lBottomContent.Content = String.Format("{0}", USBMehrfachAusleseSoftware.Properties.Resources.EndzeitpunktFestlegen);
                            this.lBottomContent.Visibility = Visibility.Hidden;

                            // Switches the content frame to the diagram page for the recording
                            // phases.
                            fActiveContent.Content = privPageDiagramm;
                            // The period count and duration labels are hidden and reset to a count
                            // of 0 and an empty duration at the start of each phase.
                            this.lsPeriodenZahl.Visibility = Visibility.Hidden;
                            this.lsPeriodenDauer.Visibility = Visibility.Hidden;
                            this.lsPeriodenInformation.Visibility = Visibility.Hidden;
                            this.lsPeriodenZahl.Content = "0";
                            this.lsPeriodenDauer.Content = "";
                            // During a recording phase, only the repeat button is offered; the
                            // next button stays hidden.
                            this.imgNextButton.IsEnabled = false;
                            this.imgNextButton.Visibility = Visibility.Hidden;
                            this.imgRepeatButton.IsEnabled = true;
                            this.imgRepeatButton.Visibility = Visibility.Visible;
                            Paragraph abAbgabeParagraph = new Paragraph();
                            // Icons are loaded from the Icons folder under
                            // privstrApplikationsVerzeichnis by plain concatenation, so that path
                            // must end with a separator. A missing file throws, and the catch
                            // below reports it.
                            BitmapImage bitmapImage = new BitmapImage(new Uri(string.Format("{0}Icons\\next.png", privstrApplikationsVerzeichnis)));
                            System.Windows.Controls.Image tmpImage = new Image();
                            tmpImage.Source = bitmapImage;
                            tmpImage.Height = 32;
                            tmpImage.Width = 32;
                            InlineUIContainer tmpiUIContainer0 = new InlineUIContainer(tmpImage);
                            bitmapImage = new BitmapImage(new Uri(string.Format("{0}Icons\\Markieren.png", privstrApplikationsVerzeichnis)));
                            tmpImage = new Image();
                            tmpImage.Source = bitmapImage;
                            tmpImage.Height = 32;
                            tmpImage.Width = 32;
                            InlineUIContainer tmpiUIContainer1 = new InlineUIContainer(tmpImage);
                            rtbHelpAgent.Document.Blocks.Clear();
                            // The inlines are added in this order: title, heading text, mark icon,
                            // closing text, next icon.
                            abAbgabeParagraph.Inlines.Add(new Run(USBMehrfachAusleseSoftware.Properties.Resources.NormalBreathing.ToUpper() + "\r\n"));
                            abAbgabeParagraph.Inlines.FirstInline.FontSize = 32;
                            abAbgabeParagraph.Inlines.Add(new Run(USBMehrfachAusleseSoftware.Properties.Resources.HelpAgentNormaleAtmungÜberschrift));
                            abAbgabeParagraph.Inlines.Add(tmpiUIContainer1);
                            abAbgabeParagraph.Inlines.Add(new Run(USBMehrfachAusleseSoftware.Properties.Resources.HelpAgentNormaleAtmungUnterschrift));
                            abAbgabeParagraph.Inlines.Add(tmpiUIContainer0);
                            rtbHelpAgent.Document.Blocks.Add(abAbgabeParagraph);
                            lBottomContentMark.Visibility = Visibility.Visible;
                            break;

                        //###################################################################################
                        case TracheostomaStates.eStates.ForcedBreathing:
                        //###################################################################################

                            privui64NormalBreathingStopp = privArrGDUSB1000[0].DatenIndex;
                            // Closes the normal breathing phase at the current index and opens the
                            // forced phase with start equal to stop.
                            privui64ForcedBreathingStart = privArrGDUSB1000[0].DatenIndex;
                            privui64ForcedBreathingStopp = privArrGDUSB1000[0].DatenIndex;
                            this.lsPeriodenZahl.Visibility = Visibility.Hidden;
                            this.lsPeriodenDauer.Visibility = Visibility.Hidden;
                            this.lsPeriodenInformation.Visibility = Visibility.Hidden;
                            // Same label, button and period reset as in normal breathing, using
                            // the forced-breathing texts.
                            this.lBottomContentMark.Content = USBMehrfachAusleseSoftware.Properties.Resources.StartzeitpunktFestlegen;
                            this.lBottomContentMark.Visibility = Visibility.Visible;
                            this.lTopContent.Content = USBMehrfachAusleseSoftware.Properties.Resources.ForcedBreathing;
                            this.lBottomContent.Content = String.Format("{0}", USBMehrfachAusleseSoftware.Properties.Resources.EndzeitpunktFestlegen);
                            this.lBottomContent.Visibility = Visibility.Hidden;
                            this.lsPeriodenZahl.Content = "0";
                            this.lsPeriodenDauer.Content = "";
                            this.imgNextButton.IsEnabled = false;
                            this.imgNextButton.Visibility = Visibility.Hidden;
                            this.imgRepeatButton.IsEnabled = true;
                            this.imgRepeatButton.Visibility = Visibility.Visible;
                            Paragraph abForcierteParagraph = new Paragraph();
                            // Builds the same icon-and-text help layout as normal breathing, with
                            // the forced-breathing texts and fresh Image objects. A UI element can
                            // sit in only one InlineUIContainer.
                            BitmapImage bitmapImageFA = new BitmapImage(new Uri(string.Format("{0}Icons\\next.png", privstrApplikationsVerzeichnis)));
                            System.Windows.Controls.Image tmpImageFA = new Image();
                            tmpImageFA.Source = bitmapImageFA;
                            tmpImageFA.Height = 32;
                            tmpImageFA.Width = 32;
                            InlineUIContainer tmpiUIContainerFA0 = new InlineUIContainer(tmpImageFA);
                            bitmapImageFA = new BitmapImage(new Uri(string.Format("{0}Icons\\Markieren.png", privstrApplikationsVerzeichnis)));
                            tmpImageFA = new Image();
                            tmpImageFA.Source = bitmapImageFA;
                            tmpImageFA.Height = 32;
                            tmpImageFA.Width = 32;
                            InlineUIContainer tmpiUIContainerFA1 = new InlineUIContainer(tmpImageFA);
                            rtbHelpAgent.Document.Blocks.Clear();
                            abForcierteParagraph.Inlines.Add(new Run(USBMehrfachAusleseSoftware.Properties.Resources.ForcedBreathing.ToUpper() + "\r\n"));
                            abForcierteParagraph.Inlines.FirstInline.FontSize = 32;
                            abForcierteParagraph.Inlines.Add(new Run(USBMehrfachAusleseSoftware.Properties.Resources.HelpAgentForcierteAtmungÜberschrift));
                            abForcierteParagraph.Inlines.Add(tmpiUIContainerFA1);
                            abForcierteParagraph.Inlines.Add(new Run(USBMehrfachAusleseSoftware.Properties.Resources.HelpAgentForciertAtmenUnterschrift));
                            abForcierteParagraph.Inlines.Add(tmpiUIContainerFA0);
                            rtbHelpAgent.Document.Blocks.Add(abForcierteParagraph);


                            lBottomContentMark.Visibility = Visibility.Visible;
                            break;

                        //###################################################################################
                        case TracheostomaStates.eStates.Swallowing:
                        //###################################################################################

                            privui64ForcedBreathingStopp = privArrGDUSB1000[0].DatenIndex;
                            // Closes the forced phase at the current index and opens the
                            // swallowing phase with start equal to stop.
                            privui64SwallowingStart = privArrGDUSB1000[0].DatenIndex;
                            privui64SwallowingStopp = privArrGDUSB1000[0].DatenIndex;
                            this.lBottomContentMark.Content = USBMehrfachAusleseSoftware.Properties.Resources.StartzeitpunktFestlegen;
                            this.lBottomContentMark.Visibility = Visibility.Visible;
                            this.lTopContent.Content = USBMehrfachAusleseSoftware.Properties.Resources.Swallowing;
                            // The bottom text has two lines, one asking for the end point and one
                            // for ending the recording, since this is the last phase.
                            this.lBottomContent.Content = String.Format("{0}\r\n{1}", USBMehrfachAusleseSoftware.Properties.Resources.EndzeitpunktFestlegen, USBMehrfachAusleseSoftware.Properties.Resources.AufzeichnungBeenden);
                            this.lBottomContent.Visibility = Visibility.Hidden;

                            this.lsPeriodenZahl.Content = "0";
                            this.lsPeriodenDauer.Content = "";
                            this.lsPeriodenZahl.Visibility = Visibility.Hidden;
                            this.lsPeriodenDauer.Visibility = Visibility.Hidden;
                            this.lsPeriodenInformation.Visibility = Visibility.Hidden;
                            this.imgNextButton.IsEnabled = false;
                            this.imgNextButton.Visibility = Visibility.Hidden;
                            this.imgRepeatButton.IsEnabled = true;
                            this.imgRepeatButton.Visibility = Visibility.Visible;
                            // The help layout repeats the pattern of the two breathing phases,
                            // with the swallowing texts.
                            Paragraph abSchluckenParagraph = new Paragraph();
                            BitmapImage bitmapImageSA = new BitmapImage(new Uri(string.Format("{0}Icons\\next.png", privstrApplikationsVerzeichnis)));
                            System.Windows.Controls.Image tmpImageSA = new Image();
                            tmpImageSA.Source = bitmapImageSA;
                            tmpImageSA.Height = 32;
                            tmpImageSA.Width = 32;
                            InlineUIContainer tmpiUIContainerSA0 = new InlineUIContainer(tmpImageSA);
                            bitmapImageSA = new BitmapImage(new Uri(string.Format("{0}Icons\\Markieren.png", privstrApplikationsVerzeichnis)));
                            tmpImageSA = new Image();
                            tmpImageSA.Source = bitmapImageSA;
                            tmpImageSA.Height = 32;
                            tmpImageSA.Width = 32;
                            InlineUIContainer tmpiUIContainerSA1 = new InlineUIContainer(tmpImageSA);
                            rtbHelpAgent.Document.Blocks.Clear();
                            abSchluckenParagraph.Inlines.Add(new Run(USBMehrfachAusleseSoftware.Properties.Resources.Swallowing.ToUpper() + "\r\n"));
                            abSchluckenParagraph.Inlines.FirstInline.FontSize = 32;
                            abSchluckenParagraph.Inlines.Add(new Run(USBMehrfachAusleseSoftware.Properties.Resources.HelpAgentSchluckenÜberschrift));
                            abSchluckenParagraph.Inlines.Add(tmpiUIContainerSA1);
                            abSchluckenParagraph.Inlines.Add(new Run(USBMehrfachAusleseSoftware.Properties.Resources.HelpAgentSchluckenUnterschrift));
                            abSchluckenParagraph.Inlines.Add(tmpiUIContainerSA0);
                            rtbHelpAgent.Document.Blocks.Add(abSchluckenParagraph);

                            lBottomContentMark.Visibility = Visibility.Visible;
                            break;

                        //###################################################################################
                        case TracheostomaStates.eStates.StoringData:
                        //###################################################################################

                            thShowActivityRun = true;
                            // A new Thread object is created on every start because a .NET thread
                            // cannot be started again after it has run.
                            thShowActivity = new System.Threading.Thread(thShowActivityFunction);
                            thShowActivity.Start();

                            // The recording is ended through the button handler, called with a
                            // null event argument, after the activity thread has been started.
                            privbtnAufzeichnungBeenden_Click(this, null);

                            while (thShowActivity.ThreadState == System.Threading.ThreadState.Unstarted)   // nur bis zum Start: danach wartet der Thread auf diesen UI-Thread oder schläft
                            {
                                // Same spin-wait as in the configuration case. Start was just
                                // called, so this normally ends at once.
                                System.Threading.Thread.Sleep(0);
                            }


                            // The swallowing stop is taken after the recording has been ended. The
                            // other stops are taken when the following phase is entered.
                            privui64SwallowingStopp = privArrGDUSB1000[0].DatenIndex;
                            this.lTopContent.Content = USBMehrfachAusleseSoftware.Properties.Resources.SpeichereMessdaten;


                            this.rtbHelpAgent.Document.Blocks.Clear();
                            Paragraph sudParagraph = new Paragraph();
                            sudParagraph.Inlines.Add(new Run(USBMehrfachAusleseSoftware.Properties.Resources.SpeichereMessdaten.ToUpper() + "\r\n"));
                            sudParagraph.Inlines.FirstInline.FontSize = 32;
                            sudParagraph.Inlines.Add(new Run(USBMehrfachAusleseSoftware.Properties.Resources.HelpAgentSpeichernUndSondeEntfernen));
                            rtbHelpAgent.Document.Blocks.Add(sudParagraph);

                            this.imgNextButton.IsEnabled = false;
                            this.imgNextButton.Visibility = Visibility.Hidden;
                            this.imgRepeatButton.IsEnabled = false;
                            this.imgRepeatButton.Visibility = Visibility.Hidden;
                            // The activity thread's first label read is queued on this busy UI
                            // thread and runs only after this action returns, so it picks up this
                            // text as the base for its dots.
                            this.lBottomContent.Content = USBMehrfachAusleseSoftware.Properties.Resources.SpeichereMessdaten;

                            break;

                        //###################################################################################
                        case TracheostomaStates.eStates.StoringCSVData:
                        //###################################################################################

                            thShowActivityRun = false;
                            // The animation is stopped and started again so that a fresh thread
                            // reads the CSV text set below as its base. A thread that kept running
                            // would keep animating the old text.
                            thShowActivity.Join();


                            this.lTopContent.Content = USBMehrfachAusleseSoftware.Properties.Resources.SpeichereCSVDateien;
                            this.imgNextButton.IsEnabled = false;
                            this.imgNextButton.Visibility = Visibility.Hidden;
                            this.imgRepeatButton.IsEnabled = false;
                            this.imgRepeatButton.Visibility = Visibility.Hidden;
                            this.lBottomContent.Content = USBMehrfachAusleseSoftware.Properties.Resources.SpeichereCSVDateien;
                            // The bottom label is made visible here because the recording phases
                            // had hidden it.
                            this.lBottomContent.Visibility = Visibility.Visible;

                            thShowActivityRun = true;
                            thShowActivity = new System.Threading.Thread(thShowActivityFunction);
                            // Restarts the animation with a new thread, since the joined one
                            // cannot be started again.
                            thShowActivity.Start();

                            while (thShowActivity.ThreadState == System.Threading.ThreadState.Unstarted)   // nur bis zum Start: danach wartet der Thread auf diesen UI-Thread oder schläft
                            {
                                System.Threading.Thread.Sleep(0);
                            }
                            break;


                        //###################################################################################
                        case TracheostomaStates.eStates.CalculatingSystemParameters:
                        //###################################################################################


                            thShowActivityRun = false;
                            // Same stop-and-restart as for CSV storage, so the dots follow the
                            // parameter calculation text.
                            thShowActivity.Join();


                            this.lTopContent.Content = USBMehrfachAusleseSoftware.Properties.Resources.BerechneParameter;
                            this.imgNextButton.IsEnabled = false;
                            this.imgNextButton.Visibility = Visibility.Hidden;
                            this.imgRepeatButton.IsEnabled = false;
                            this.imgRepeatButton.Visibility = Visibility.Hidden;
                            this.lBottomContent.Content = USBMehrfachAusleseSoftware.Properties.Resources.BerechneParameter;
                            this.lBottomContent.Visibility = Visibility.Visible;



                            thShowActivityRun = true;
                            thShowActivity = new System.Threading.Thread(thShowActivityFunction);
                            // A new thread is started for the calculation text, then the UI thread
                            // waits until it has left Unstarted.
                            thShowActivity.Start();

                            while (thShowActivity.ThreadState == System.Threading.ThreadState.Unstarted)   // nur bis zum Start: danach wartet der Thread auf diesen UI-Thread oder schläft
                            {
                                System.Threading.Thread.Sleep(0);
                            }


                            break;

                        //###################################################################################
                        case TracheostomaStates.eStates.Finished:
                        //###################################################################################

                            thShowActivityRun = false;
                            // The animation ends here and is not restarted, so the final texts
                            // below stay as written.
                            thShowActivity.Join();

                            System.Threading.Thread.Sleep(20);

                            this.lTopContent.Content = "";
                            this.lBottomContent.Content = USBMehrfachAusleseSoftware.Properties.Resources.NeueMessungStarten;
                            this.lBottomContent.Visibility = Visibility.Visible;

                            // Apart from SystemTest, this final state is the only one that shows
                            // the next button again.
                            this.imgNextButton.IsEnabled = true;
                            this.imgNextButton.Visibility = Visibility.Visible;

                            break;
                    }
                }
                catch (System.Exception exc)
                {
                    StackTrace stackTrace = new StackTrace(true);
                    ExceptionInfo(stackTrace, exc, true);
                }

                // Yields the rest of the UI thread's time slice to other ready threads before the
                // dispatcher continues.
                System.Threading.Thread.Sleep(0);
            }));
        }

        /// <summary>
        /// Shortcut that calls ChangeState(false) and then yields the time slice with Sleep(0).
        /// </summary>
        private void ChangeState()
         {
             ChangeState(false);
            System.Threading.Thread.Sleep(0);
        }
        /// <summary>
        /// Runs on its own thread as the activity indicator. It reads the bottom label text once
        /// through the dispatcher. Then, while thShowActivityRun is true, it posts that text with
        /// one of 16 dot patterns appended every 125 ms, so one full cycle takes 16 × 125 ms = 2 s.
        /// Frames are posted with BeginInvoke and not awaited, so the loop never blocks on the UI
        /// thread. That is what lets the state cases Join it from the UI thread.
        /// </summary>
        private void thShowActivityFunction()
        {

            // i32State is a field and is reset here, so every start begins with the first pattern.
            i32State = 0;
            // Starts empty, so a failed or late read leaves the dots following an empty base text.
            string strOriginalText = "";
            var invOp = this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new System.Action(() => {
                try
                {
                    // If the label content is null, ToString throws, and the catch leaves the base
                    // text empty.
                    strOriginalText = this.lBottomContent.Content.ToString();
                }
                catch (System.Exception exc)
                {
                    StackTrace stackTrace = new StackTrace(true);
                    ExceptionInfo(stackTrace, exc, true);
                }
            }));
            // Waits at most 2 s for the read. When the UI thread is busy, as inside the state
            // action that started this thread, the wait times out and the loop begins anyway. The
            // queued read still runs before any frame update, since both use Send priority and the
            // read was queued first. Because strOriginalText is captured by the lambda, later
            // frames use the label text once the read has run.
            invOp.Wait(new TimeSpan(0, 0, 2));




            String strNewText = strOriginalText;
            while (thShowActivityRun == true)
            {
                // Patterns 0 to 15 are shown in turn. When the counter reaches 16 it falls into
                // default, which shows pattern 0 and resets the counter to 0. The increment below
                // then makes the next frame 1.
                switch (i32State)
                {
                    default:
                    case 0:
                        strNewText = String.Format("{0}  ...", strOriginalText);
                        i32State = 0;
                        break;
                    case 1:
                        strNewText = String.Format("{0}   ...", strOriginalText);
                        break;
                    case 2:
                        strNewText = String.Format("{0}    ...", strOriginalText);
                        break;
                    case 3:
                        strNewText = String.Format("{0}     .. .", strOriginalText);
                        break;
                    case 4:
                        strNewText = String.Format("{0}      ..  . ", strOriginalText);
                        break;
                    case 5:
                        strNewText = String.Format("{0}       . .  .", strOriginalText);
                        break;
                    case 6:
                        strNewText = String.Format("{0}        .   .", strOriginalText);
                        break;
                    case 7:
                        strNewText = String.Format("{0}         .   ", strOriginalText);
                        break;
                    case 8:
                        strNewText = String.Format("{0}          .  ", strOriginalText);
                        break;
                    case 9:
                        strNewText = String.Format("{0}           . ", strOriginalText);
                        break;
                    case 10:
                        strNewText = String.Format("{0}.           .", strOriginalText);
                        break;
                    case 11:
                        strNewText = String.Format("{0}  .          ", strOriginalText);
                        break;
                    case 12:
                        strNewText = String.Format("{0} .  .        ", strOriginalText);
                        break;
                    case 13:
                        strNewText = String.Format("{0}  . .        ", strOriginalText);
                        break;
                    case 14:
                        strNewText = String.Format("{0}.  ..         ", strOriginalText);
                        break;
                    case 15:
                        strNewText = String.Format("{0} . ..         ", strOriginalText);
                        break;
                }






                // Advances to the next pattern after the text is built, so the default case's
                // reset still yields 1 on the following frame.
                i32State++;

                // The frame is posted and not awaited. strNewText is one variable shared by every
                // posted lambda, so a post that runs late shows the newest frame built by then.
                this.Dispatcher.BeginInvoke(DispatcherPriority.Send, new System.Action(delegate () {
                    try
                    {
                        lBottomContent.Content = strNewText;
                    }
                    catch (System.Exception exc)
                    {
                        // Errors while setting the label are reported on the UI thread and do not
                        // stop the animation loop.
                        StackTrace stackTrace = new StackTrace(true);
                        ExceptionInfo(stackTrace, exc, true);
                    }
                }));



                // Sets the frame rate and the longest delay before the loop notices that
                // thShowActivityRun has been cleared.
                System.Threading.Thread.Sleep(125);
            }
        }
    }
}
