/*
 * Dialog for editing a name label: LabelText reads and writes the text box directly, and the three
 * buttons close the dialog through DialogResult. Delete also sets TextLöschen, so a caller that
 * gets true back must check TextLöschen to tell deleting from confirming. The menu and the caption
 * label act as drag handles that move the borderless-style window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Security.Permissions;
using System.Windows.Media.Effects;

namespace USBMehrfachAusleseSoftware
{
    /// <summary>
    /// Interaction logic for wpfwTextLabelVerändern.xaml
    /// </summary>
    public partial class wpfwTextLabelVerändern : Window
    {
        public String LabelText
        {
            get { return textBox1.Text; }
            set { textBox1.Text = value; }
        }
        /// <summary>
        /// Gibt an, ob der Text gelöscht werden sollte
        /// </summary>
        public bool TextLöschen
        {
            get { return privbTextLöschen; }
        }
        /// <summary>
        /// Hält fest, ob der Anwender den Text löschen möchte
        /// </summary>
        private bool privbTextLöschen;
        /// <summary>
        /// Konstruktor zur Instanziierung des Dialoges zum Ändern von Namensschildern
        /// </summary>
        public wpfwTextLabelVerändern()
        {
            // The flag starts as false, so only the delete button can make TextLöschen true for
            // this instance.
            privbTextLöschen = false;
            InitializeComponent();
            SprachEinstellungenUpdaten();
            // Each style is assigned only when the resource key resolves to a Style object.
            if (FindResource("MenuStyle") != null && FindResource("MenuStyle") is System.Windows.Style)
            {
                System.Windows.Style style = FindResource("MenuStyle") as Style;
                this.menu1.Style = style;
            }
            if (FindResource("StatusBarStyle") != null && FindResource("StatusBarStyle") is System.Windows.Style)
            {
                System.Windows.Style style = FindResource("StatusBarStyle") as Style;
                this.statusBar1.Style = style;
            }
            // Both the menu and the label forward left clicks to the same handler, which makes
            // either of them a handle for dragging the window.
            this.menu1.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(LeftButtonDown);
            this.lsTextÄndern.MouseLeftButtonDown += new MouseButtonEventHandler(LeftButtonDown);
        }
        /// <summary>
        /// Aktualisiert statische Texte im Fenster
        /// </summary>
        private void SprachEinstellungenUpdaten()
        {
            this.btnOK.Content = Properties.Resources.btnOK;
            this.btnAbbrechen.Content = Properties.Resources.btnAbbrechen;
            this.btnLöschen.Content = Properties.Resources.btnLöschen;
            this.lsTextÄndern.Content = Properties.Resources.TextÄndern;
            this.Title = Properties.Resources.TextÄndern;
        }

        private void LeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // Send auf dem eigenen Thread läuft sofort, also solange das Ereignis noch geroutet wird (e.Handled wirkt)
                this.Dispatcher.Invoke(DispatcherPriority.Send, (System.Action)delegate()
                {
                    try
                    {
                        // DragMove only works while the left button is held down. Otherwise a
                        // MouseLeftButtonUp is raised on the window instead. Exceptions at either
                        // level are swallowed, so a failed drag has no visible effect.
                        if (e.LeftButton == MouseButtonState.Pressed)
                        {
                            this.DragMove();
                            e.Handled = true;
                        }
                        else
                        {
                            e.Handled = false;
                            RaiseEvent(new MouseButtonEventArgs(e.MouseDevice, e.Timestamp, MouseButton.Left) { RoutedEvent = MouseLeftButtonUpEvent });
                        }
                    }
                    catch
                    {
                    }
                });
            }
            catch
            {
            }
        }

        private void btnLöschen_Click(object sender, RoutedEventArgs e)
        {
            // The flag is set before DialogResult, because setting DialogResult closes the modal
            // dialog and the caller then reads TextLöschen.
            this.privbTextLöschen = true;
            this.DialogResult = true;
        }

        private void btnAbbrechen_Click(object sender, RoutedEventArgs e)
        {
            // A false result means the caller should keep the old text and ignore LabelText.
            this.DialogResult = false;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
