using System;
using System.Windows.Controls;
using GDUSB1000.Signale;
using GDUSB1000.StartBedingungen;
using GDUSB1000.StoppBedingungen;
using ManagedEASYBus;

namespace GDUSB1000UC
{
    public partial class GDUSB1000UserControl : UserControl
    {
        /// <summary>
        /// Gibt den COM-Port zurück, für framework interne Funktionen.
        /// Ist die Schnittstelle kein COM-Port, wird -1 zurückgegeben.
        /// </summary>
        public Int16 ComPortNummer
        {
            get
            {
                Int16 i16Hilfsvariable = -1;

                // Replace strips every "COM" in the name, so "COM3" yields 3. Names that aren't
                // numeric after stripping, or numbers outside the Int16 range, yield -1.
                if (!Int16.TryParse(privstrSchnittstelle.Replace("COM", ""), out i16Hilfsvariable))
                {
                    // TryParse sets its out value to 0 on failure, so -1 has to be set again here.
                    i16Hilfsvariable = -1;
                }


                return i16Hilfsvariable;
                
            }
        }


        /// <summary>
        /// Statusabfrage
        /// </summary>
        public GDUSB1000.GDUSB1000Eigenschaften GDUSB1000Eigenschaften
        {
            get
            {
                return privGDUSB1000Eigenschaften;
            }
        }

        /// <summary>
        /// Gibt die Seriennummer des Gerätes zurück
        /// </summary>
        public UInt32 SerienNummer
        {
            get {return privIdentifikation.SerienNummer; }
        }

        /// <summary>
        /// Gibt den Schwellwert 1 zurück
        /// </summary>
        public Double SchwellWert1 
        {
            get 
            {
                // Parsed with the current culture; empty or non-numeric text throws instead of
                // returning a default. The same applies to the other threshold values.
                return Double.Parse(this.tbSchwellWert1.Text);
            }
        }

        /// <summary>
        /// Gibt den Schwellwert 2 zurück
        /// </summary>
        public Double SchwellWert2 
        {
            get 
            {
                return Double.Parse(this.tbSchwellWert2.Text);
            }
        }

        /// <summary>
        /// Gibt den Schwellwert 3 zurück
        /// </summary>
        public Double SchwellWert3
        {
            get 
            {
                return Double.Parse(this.tbSchwellWert3.Text);
            }
        }

        /// <summary>
        /// Gibt den Schwellwert 4 zurück
        /// </summary>
        public Double SchwellWert4
        {
            get 
            {
                return Double.Parse(this.tbSchwellWert4.Text);
            }
        }

        public UInt32 StoppZeit
        {
            get
            {
                // The stop time is read from the fifth threshold text box; negative or empty input
                // throws.
                return UInt32.Parse(this.tbSchwellWert5.Text);
            }
        }


        public uint ZyklusZeit
        {
            // Cycle time in milliseconds, taken from the text box; negative or empty input throws.
            get { return uint.Parse(this.tbZyklusZeitInMilliSekunden.Text); }
        }

        /// <summary>
        /// Gibt zurück ob der Kanal in der nächsten Aufzeichnung verwendet werden soll.
        /// </summary>
        public Boolean VerwendeKanalInAufzeichnung
        {
            get 
            {
                Boolean blbTmp = false;

                // IsChecked is nullable; the indeterminate state (null) counts as not checked.
                if (null != this.cbVerwendeKanalInAufzeichnung.IsChecked)
                {
                    blbTmp = this.cbVerwendeKanalInAufzeichnung.IsChecked.Value;
                }


                return blbTmp;
            }
        }

        /// <summary>
        /// Gibt zurück über welchen Signal der User die Aufzeichnung stoppen möchte.
        /// </summary>
        public eGDUSBSignale StoppSignal
        {
            get 
            {
                // SelectedValue is unboxed straight to the enum, so an empty selection (null)
                // throws instead of giving a default.
                return (eGDUSBSignale)this.cbStoppSignal.SelectedValue;
            }
        }

        /// <summary>
        /// Gibt zurück über welchen Signal der User die Aufzeichnung starten möchte.
        /// </summary>
        public eGDUSBSignale StartSignal
        {
            get 
            {
                return (eGDUSBSignale)this.cbStartSignal.SelectedValue;
            }
        }

        /// <summary>
        /// Gibt die gewählte Startbedingung zurück.
        /// </summary>
        public eStartBedingungen StartBedingung
        {
            get 
                {
                    return ((eStartBedingungen)this.cbStartBedingung.SelectedValue);
                }
        }

        /// <summary>
        /// Gibt die gewählte Stoppbedingung zurück.
        /// </summary>
        public eStoppBedingung StoppBedingung
        {
            get 
            {
                return ((eStoppBedingung)this.cbStoppBedingung.SelectedValue);
            }
        }

    }
}
