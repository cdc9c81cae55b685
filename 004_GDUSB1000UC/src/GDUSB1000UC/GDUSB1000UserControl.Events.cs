using System;
using System.Windows;
using System.Windows.Controls;
using ManagedEASYBus;
using ManagedEASYBus.EASYBusBefehle;
using ManagedEASYBus.EASYBusPegelWandler;

namespace GDUSB1000UC
{
    public partial class GDUSB1000UserControl : UserControl
    {

        /// <summary>
        /// Event für das Senden von Befehlen
        /// </summary>
        public event EventHandler<evtargWertGeändert> onWertÄndern;

    }
}
