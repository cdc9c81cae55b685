/*
 * Turns a data packet's unit code into the path of a PNG named after that unit in the IMG folder
 * beside the running executable. It falls back to IMG\Unbekannt.png when the packet can't be read
 * or that file doesn't exist.
 */
using System;
using System.IO;
using System.Globalization;
using System.Windows.Data;
using System.Reflection;


namespace ManagedEASYBus.EASYBusEinheiten
{
    public class EASYBusEinheitToPictureConverter : IValueConverter
    {
        public Object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Removing "<name>.exe" from the entry assembly's full path leaves its directory with
            // a trailing separator, so "IMG\..." can be appended directly.
            string file = Assembly.GetEntryAssembly().Location.Replace(Assembly.GetEntryAssembly().GetName().Name + ".exe", "");
            try
            {
                clEASYBusDatenPaket tmpDatenPaket = value as clEASYBusDatenPaket;
                eEASYBusEinheiten tmpEasyBusEinheit = (eEASYBusEinheiten)tmpDatenPaket.IntegerWert();
                file += String.Format("IMG\\{0}.png", tmpEasyBusEinheit);
            }
            catch
            {
                file = "";
            }
            if (!File.Exists(file))
            {
                file = Assembly.GetEntryAssembly().Location.Replace(Assembly.GetEntryAssembly().GetName().Name + ".exe", "");
                file += "IMG\\Unbekannt.png";
            }
            return file;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return eEASYBusEinheiten.Unbekannt;
        }
    }
}
