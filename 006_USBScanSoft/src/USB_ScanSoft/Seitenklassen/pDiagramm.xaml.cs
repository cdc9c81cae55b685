/*
 * WPF page that hands out its Windows Forms host control, so other code can place a Windows Forms
 * control inside the page.
 */
using System.Windows.Controls;
using System.Windows.Forms.Integration;

namespace USBMehrfachAusleseSoftware
{
    /// <summary>
    /// Interaktionslogik für pDiagramm.xaml
    /// </summary>
    public partial class pDiagramm : Page
    {
        public pDiagramm()
        {
            InitializeComponent();
        }

        public System.Windows.Forms.Integration.WindowsFormsHost WindowsFormsHost
        {
            get { return windowsFormsHost1; }
        }
    }
}
