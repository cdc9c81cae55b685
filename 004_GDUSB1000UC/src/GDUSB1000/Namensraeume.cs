// Namensraum, den Aufrufer nur mit "using" einbinden; in einer referenzierten Assembly existiert er nur mit einem Typ.

namespace GDUSB1000.USB { internal static class NamensraumPlatzhalter { } }
