// Namensräume, die Aufrufer nur mit "using" einbinden. Ein Namensraum existiert in einer
// referenzierten Assembly nur, wenn er einen Typ enthält; ein interner Typ genügt.

namespace ManagedEASYBus.EASYBusSerielleKommunikation { internal static class NamensraumPlatzhalter { } }
namespace ManagedEASYBus.EASYBusFuelstandsGeberBefehle { internal static class NamensraumPlatzhalter { } }
namespace ManagedEASYBus.EASYBusInklinometerBefehle { internal static class NamensraumPlatzhalter { } }
namespace ManagedEASYBus.EASYBusManometerBefehle { internal static class NamensraumPlatzhalter { } }
namespace ManagedEASYBus.EASYBusModulDeviceDriver { internal static class NamensraumPlatzhalter { } }
namespace ManagedEASYBus.USBAbstrahierung { internal static class NamensraumPlatzhalter { } }
namespace ManagedEASYBus.GDUSB.QS { internal static class NamensraumPlatzhalter { } }
namespace ManagedEASYBus.GDUSB.Intern { internal static class NamensraumPlatzhalter { } }
namespace ManagedEASYBus.GDUSBPc2Serie { internal static class NamensraumPlatzhalter { } }
namespace ManagedEASYBus.GDUPCTest { internal static class NamensraumPlatzhalter { } }
namespace SiLabs.Bussysteme.EASYBus { internal static class NamensraumPlatzhalter { } }
