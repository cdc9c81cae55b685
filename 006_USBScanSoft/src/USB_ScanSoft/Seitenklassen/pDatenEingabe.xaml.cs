/*
 * WPF page whose code-behind only builds the controls declared in its XAML through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace USBMehrfachAusleseSoftware
{
    /// <summary>
    /// Interaktionslogik für pDatenEingabe.xaml
    /// </summary>
    public partial class pDatenEingabe : Page
    {
        public pDatenEingabe()
        {
            InitializeComponent();
        }
    }
}
