/*
 * Turns a user-written formula into a runnable channel calculation by wrapping it in generated C#
 * source for a class VirtuellerKanal.Code.Berechnung and compiling that source at runtime into an
 * in-memory assembly. The generated class keeps its own list of channels. KanalUpdaten copies new
 * data and settings onto matching channels and then calls Ausführen, which evaluates the formula
 * and raises evh_MesswertGeändert with the result. CompileCode returns null when compilation
 * fails, so callers must check before loading the class from the assembly.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Timers;
using System.IO.Ports;
using System.Reflection;
using System.Data.SqlClient;
using System.Windows.Media.Animation;

namespace USBMehrfachAusleseSoftware
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// The result contains the single class VirtuellerKanal.Code.Berechnung. Nothing is cached,
        /// so each call compiles again.
        /// </summary>
        private System.Reflection.Assembly CompileCode(string inputCode)
        {
            System.CodeDom.Compiler.CodeDomProvider provider = System.CodeDom.Compiler.CodeDomProvider.CreateProvider("CSharp");
            System.CodeDom.Compiler.CompilerParameters parameters = new System.CodeDom.Compiler.CompilerParameters();
            // The generated source uses the type KanalBeschreibung.KanalBeschreibung.Kanal, so it
            // compiles only if one of these references supplies that type.
            parameters.ReferencedAssemblies.Add("system.dll");
            parameters.ReferencedAssemblies.Add("DLLLadenTest.exe");

            // A library with no entry point is built, and with GenerateInMemory no output file
            // path is needed.
            parameters.CompilerOptions = "/t:library";
            parameters.GenerateInMemory = true;
            StringBuilder source = new StringBuilder();

            source.AppendLine("using System;");
            source.AppendLine("using System.Collections.Generic;");
            source.AppendLine("namespace VirtuellerKanal.Code");
            source.AppendLine("{");
            source.AppendLine("\tpublic class Berechnung");
            source.AppendLine("\t{");
            source.AppendLine("\t\tprivate System.Collections.Generic.List<KanalBeschreibung.KanalBeschreibung.Kanal> priv_ListeAllerKanäle = new List<KanalBeschreibung.KanalBeschreibung.Kanal>();");
            source.AppendLine("\t\tpublic event EventHandler evh_MesswertGeändert;");
            // All list entries with the same serial number and channel number are updated, not
            // just the first. The formula is re-run only if at least one entry matched, otherwise
            // null is returned.
            source.AppendLine("\t\tpublic double? KanalUpdaten(KanalBeschreibung.KanalBeschreibung.Kanal in_Kanal)");
            source.AppendLine("\t\t{");
            source.AppendLine("\t\t\tif (this.priv_ListeAllerKanäle != null)");
            source.AppendLine("\t\t\t{");
            source.AppendLine("\t\t\t\tbool _b_KanalWurdeGeändert = false;");
            source.AppendLine("\t\t\t\tforeach (KanalBeschreibung.KanalBeschreibung.Kanal _Kanal in this.priv_ListeAllerKanäle)");
            source.AppendLine("\t\t\t\t{");
            source.AppendLine("\t\t\t\t\tif (_Kanal.SerienNummer == in_Kanal.SerienNummer)");
            source.AppendLine("\t\t\t\t\t{");
            source.AppendLine("\t\t\t\t\t\tif (_Kanal.KanalNummer == in_Kanal.KanalNummer)");
            source.AppendLine("\t\t\t\t\t\t{");
            source.AppendLine("\t\t\t\t\t\t\t_Kanal.KanalDatenÄndern(in_Kanal);");
            source.AppendLine("\t\t\t\t\t\t\t_Kanal.KanalEinstellungenÄndern(in_Kanal);");
            source.AppendLine("\t\t\t\t\t\t\t_b_KanalWurdeGeändert = true;");
            source.AppendLine("\t\t\t\t\t\t}");
            source.AppendLine("\t\t\t\t\t}");
            source.AppendLine("\t\t\t\t}");
            source.AppendLine("\t\t\t\tif (_b_KanalWurdeGeändert == true)");
            source.AppendLine("\t\t\t\t{");
            source.AppendLine("\t\t\t\t\treturn this.Ausführen();");
            source.AppendLine("\t\t\t\t}");
            source.AppendLine("\t\t\t}");
            source.AppendLine("\t\t\treturn null;");
            source.AppendLine("\t\t}");
            // Nothing stops the same channel from being added twice. A duplicate would be updated
            // twice in KanalUpdaten, and KanalSuchen would return the first copy.
            source.AppendLine("\t\tpublic void KanalHinzufügen(KanalBeschreibung.KanalBeschreibung.Kanal in_Kanal)");
            source.AppendLine("\t\t{");
            source.AppendLine("\t\t\tthis.priv_ListeAllerKanäle.Add(in_Kanal);");
            source.AppendLine("\t\t}");
            source.AppendLine("\t\tpublic void AlleKanäleEntfernen()");
            source.AppendLine("\t\t{");
            source.AppendLine("\t\t\tthis.priv_ListeAllerKanäle = new List<KanalBeschreibung.KanalBeschreibung.Kanal>();");
            source.AppendLine("\t\t}");
            // List.Find returns null when no channel matches, so a formula that names an unknown
            // channel gets null from this lookup.
            source.AppendLine("\t\tprivate KanalBeschreibung.KanalBeschreibung.Kanal KanalSuchen(decimal in_dec_SerienNummer, Int16 in_i16_KanalNummer)");
            source.AppendLine("\t\t{");
            source.AppendLine("\t\t\tKanalBeschreibung.KanalBeschreibung.Kanal _GefundenerKanal = this.priv_ListeAllerKanäle.Find(delegate(KanalBeschreibung.KanalBeschreibung.Kanal in_Kanal)");
            source.AppendLine("\t\t\t{");
            source.AppendLine("\t\t\t\treturn ((in_Kanal.SerienNummer == in_dec_SerienNummer) && (in_Kanal.KanalNummer == in_i16_KanalNummer));");
            source.AppendLine("\t\t\t});");
            source.AppendLine("\t\t\treturn _GefundenerKanal;");
            source.AppendLine("\t\t}");
            source.AppendLine("\t\tpublic double? Ausführen()");
            source.AppendLine("\t\t{");
            source.AppendLine("\t\t\tdouble? _dbl_Messwert = null;");
            source.AppendLine("\t\t\ttry");
            source.AppendLine("\t\t\t{");
            // The formula becomes the right-hand side of this assignment and must end with its own
            // semicolon. Literal backslash-t pairs become tabs, and line breaks get indentation.
            // Every "Kanal(" is rewritten to a lookup, so "Kanal(100, 1)" becomes
            // "KanalSuchen(100, 1)".
            source.AppendLine("\t\t\t\t_dbl_Messwert = " + inputCode.Replace("\\t", "\t").Replace("\n", "\r\n\t\t\t\t\t").Replace("Kanal(", "KanalSuchen("));
            source.AppendLine("\t\t\t\tif (_dbl_Messwert != null)");
            source.AppendLine("\t\t\t\t{");
            source.AppendLine("\t\t\t\t\tif (this.evh_MesswertGeändert != null)");
            source.AppendLine("\t\t\t\t\t{");
            // The sender is an object array holding the new value, and the event args are null.
            source.AppendLine("\t\t\t\t\t\tthis.evh_MesswertGeändert(new object[] { _dbl_Messwert }, null);");
            source.AppendLine("\t\t\t\t\t}");
            source.AppendLine("\t\t\t\t}");
            source.AppendLine("\t\t\t}");
            // If evaluation throws, the assignment never finishes and Ausführen returns null.
            source.AppendLine("\t\t\tcatch (Exception exc)");
            source.AppendLine("\t\t\t{");
            source.AppendLine("\t\t\t}");
            source.AppendLine("\t\t\treturn _dbl_Messwert;");
            source.AppendLine("\t\t}");
            source.AppendLine("\t}");
            source.AppendLine("}");

            System.CodeDom.Compiler.CompilerResults results = provider.CompileAssemblyFromSource(parameters, source.ToString());

            // Compiler error details are discarded here, so a null result does not say why the
            // formula failed.
            if (results.Errors.HasErrors)   // Warnungen (z. B. die unbenutzte Variable exc) zählen nicht

                return null;

            return results.CompiledAssembly;

        }
    }
}
