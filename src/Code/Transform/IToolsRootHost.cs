/*
 * Declares the host contract through which tools read the default culture and read or set speller
 * settings, working directories, source and destination culture lists, the current XML node and a
 * user account table, along with an empty serializable speller settings class.
 */
using System.Collections;
using System.Xml;
using System.Runtime.Remoting;
using System.Runtime.Serialization.Formatters.Soap;
using System.Windows;
using System.Windows.Controls;

using GarreLix.Code.Globalization;


namespace GarreLix.Code.Transform 
{
    public interface IToolsRootHost
    {
        string DefaultCulture{ get; }         
        SpellerProperties SpellerProp { get; set; }
        string CurrResWorkingDir{ get; set; }
        string CurrUniResDB { get; set; }
        ArrayList SrcCultures { get; set; }
        ArrayList DestCultures { get; set; }
        XmlNode CurrNode { get; set; }

        Hashtable UserAccTable { get; set; }
    }

    [System.Serializable]
    public class SpellerProperties
    {
    }
}
