/*
 * Fills an information window. The constructor stores manufacturer, product name, file version and
 * installation directory, hides the USB driver and license-key rows, and sets localized captions.
 * It loads up to three RTF license texts from the installation directory into rich text boxes,
 * each only when its file exists. It then appends fixed notice texts and shows the program name
 * and version, marking a non-zero build number as beta.
 */
using ManagedEASYBus.EASYBusMessArten;
using System;
using System.IO;
using System.Security.AccessControl;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using ManagedEASYBus;
using System.Windows.Controls;
using USBMehrfachAusleseSoftware.Properties;
using USBMehrfachAusleseSoftware;

namespace USBMehrfachAusleseSoftware
{
    public partial class wpfSystemInformationen : Window
    {

        private string privstrManufacturer;
        private string privstrProduktName;
        private Version privVDateiVersion;
        private string privstrTargetDir;

        /// <summary>
        /// instrTargetDir is used as a folder path without a trailing separator; each file path is
        /// built by appending a backslash and the file name.
        /// </summary>
        public wpfSystemInformationen(string instrHersteller, string instrProduktBezeichnung, Version inDateiVersion, string instrTargetDir)
        {
            privVDateiVersion  = inDateiVersion;
            privstrProduktName = instrProduktBezeichnung;
            privstrManufacturer = instrHersteller;
            privstrTargetDir = instrTargetDir;
            InitializeComponent();

            {
                // The driver and license-key rows are collapsed, so they take no layout space.
                lsUSBTreiber.Visibility = Visibility.Collapsed;
                lUSBTreiberDatum.Visibility = Visibility.Collapsed;
                lUSBTreiberVersion.Visibility = Visibility.Collapsed;

                lsLizenzSchlüssel.Visibility = Visibility.Collapsed;
                lLizenzSchlüssel.Visibility = Visibility.Collapsed;

                // Captions come from the localized resources, so they follow the UI culture.
                this.Title = Properties.Resources.SystemInfo;
                lsLizenzBedingungen.Content = Properties.Resources.LizenzBedingungen;
                lsUSBTreiber.Content = Properties.Resources.USBTreiberInformationen;
                lsLizenzSchlüssel.Content = Properties.Resources.LizenzSchlüssel;

                lsAblaufDerTestPhaseIn.Content = Properties.Resources.AblaufDerTestPhase;

                lsLizenzBedingungenOpenSource.Content = Properties.Resources.LizenzBedingungen;
                tiOpenSource.Header = "Open Source";
                // These two captions are cleared, so the tab shows only the license box and the
                // notice text.
                lsDieseSoftwareBeinhaltetOpenSourceKomponenten.Content = "";
                lsOpenSourceProgrammTeile.Content = "";
                string rtftxt =  "GNU LESSER GENERAL PUBLIC LICENSE.rtf";
                // The open-source license is expected in the Open Source Components subfolder.
                // When the file is missing, the box keeps its initial content and gets no forced
                // scrollbar.
                if (File.Exists(string.Format(@"{0}\Open Source Components\{1}", privstrTargetDir, rtftxt)) == true)
                {
                    // The range spans the whole document, so TextRange.Load replaces all existing
                    // content with the RTF from the file.
                    TextRange textRange = new TextRange(rtbLizenzBedingungenOpenSource.Document.ContentStart, rtbLizenzBedingungenOpenSource.Document.ContentEnd);
                    // The file is opened read-only and allows other readers; the using block
                    // closes it right after loading.
                    using (FileStream fileStream = new FileStream(string.Format(@"{0}\Open Source Components\{1}", privstrTargetDir, rtftxt), FileMode.Open, FileSystemRights.Read, FileShare.Read, 256, FileOptions.None))
                    {
                        textRange.Load(fileStream, System.Windows.DataFormats.Rtf);
                    }

                    rtbLizenzBedingungenOpenSource.VerticalScrollBarVisibility = ScrollBarVisibility.Visible;
                }
                // The notice is appended as a new paragraph after any blocks already in the box's
                // document.
                FlowDocument docOpenSource = rtbOpenSourceProgrammTeile.Document;
                Paragraph parOpenSource = new Paragraph();
                parOpenSource.Inlines.Add("ZedGraph changed 2012 by A.Beispiel, based on the Original ZedGraph Chrating Library by John Champion\r\n"
                    + "ZedGraph Class Library - A Flexible Line Graph/Bar Graph Library in C#\r\n"
                    + "Copyright © 2006  John Champion\r\n\r\n"
                    + "This library is free software; you can redistribute it and/or\r\n"
                    + "modify it under the terms of the GNU Lesser General Public\r\n"
                    + "License as published by the Free Software Foundation; either\r\n"
                    + "version 2.1 of the License, or (at your option) any later version.\r\n\r\n"
                    + "This library is distributed in the hope that it will be useful,\r\n"
                    + "but WITHOUT ANY WARRANTY; without even the implied warranty of\r\n"
                    + "MERCHANTABILITY or FITNESS FOR A PARTICULAR PURPOSE.  See the GNU\r\n"
                    + "Lesser General Public License for more details.\r\n\r\n"
                    + "You should have received a copy of the GNU Lesser General Public\r\n"
                    + "License along with this library; if not, write to the Free Software\r\n"
                    + "Foundation, Inc., 59 Temple Place, Suite 330, Boston, MA  02111-1307  USA");
                docOpenSource.Blocks.Add(parOpenSource);
                rtbOpenSourceProgrammTeile.Document = docOpenSource;
                rtbOpenSourceProgrammTeile.VerticalScrollBarVisibility = ScrollBarVisibility.Visible;


                lsLizenzBedingungenMicrosoft.Content = Properties.Resources.LizenzBedingungen;
                tiMicrosoft.Header = "Microsoft";
                lsMicrosoftProgrammTeile.Content = "";
                rtftxt = "WindowsDriverKitLicense.rtf";
                // Same load pattern as above, but this file is expected directly in the
                // installation directory.
                if (File.Exists(string.Format(@"{0}\{1}", privstrTargetDir, rtftxt)) == true)
                {
                    TextRange textRange = new TextRange(rtbLizenzBedingungenMicrosoft.Document.ContentStart, rtbLizenzBedingungenMicrosoft.Document.ContentEnd);
                    using (FileStream fileStream = new FileStream(string.Format(@"{0}\{1}", privstrTargetDir, rtftxt), FileMode.Open, FileSystemRights.Read, FileShare.Read, 256, FileOptions.None))
                    {
                        textRange.Load(fileStream, System.Windows.DataFormats.Rtf);
                    }

                    rtbLizenzBedingungenMicrosoft.VerticalScrollBarVisibility = ScrollBarVisibility.Visible;
                }
                FlowDocument docMicrosoft = rtbMicrosoftProgrammTeile.Document;
                Paragraph parMicrosoft = new Paragraph();
                parMicrosoft.Inlines.Add("Microsoft Windows Driver Kit");
                docMicrosoft.Blocks.Add(parMicrosoft);
                rtbMicrosoftProgrammTeile.Document = docMicrosoft;

                // The program's own license agreement goes into richTextBox1 the same way.
                rtftxt = "Lizenzvereinbarung.rtf";
                if (File.Exists(string.Format(@"{0}\{1}", privstrTargetDir, rtftxt)) == true)
                {
                    TextRange textRange = new TextRange(richTextBox1.Document.ContentStart, richTextBox1.Document.ContentEnd);
                    using (FileStream fileStream = new FileStream(string.Format(@"{0}\{1}", privstrTargetDir, rtftxt), FileMode.Open, FileSystemRights.Read, FileShare.Read, 256, FileOptions.None))
                    {
                        textRange.Load(fileStream, System.Windows.DataFormats.Rtf);
                    }

                    richTextBox1.VerticalScrollBarVisibility = ScrollBarVisibility.Visible;
                }
                {
                    // The company tab is headed with the manufacturer string passed in.
                    this.tiFirmenName.Header = privstrManufacturer;
                    Version version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
                    if (privVDateiVersion.Build != 0)
                    {
                        lsProgrammName.Content = string.Format("{0} Beta Version", privstrProduktName);
                        lsProgrammVersion.Content = string.Format("V{0}.{1:00}.{2:0000}.{3:00000}", version.Major, version.Minor
                            , version.Build, version.Revision);
                        lsProgrammVersion.Foreground = System.Windows.Media.Brushes.Red;
                    }
                    else
                    {
                        lsProgrammName.Content = string.Format("{0}", privstrProduktName);
                        lsProgrammVersion.Content = string.Format("V{0}.{1:00}", version.Major, version.Minor);
                    }
                }
            }
        }
    }
}
