/*
 * Serializable record pairing one user string with a Hashtable of passwords.
 */
using System;
using System.Collections;
using System.Resources;
using System.Security.Cryptography;
using System.Web;
using System.Xml.Serialization;
using System.Runtime.Remoting.Lifetime;
using System.Windows.Forms;
using GarreLix.Resources.Encoders;


namespace GarreLix.Code.Globalization
{
	[Serializable]
	public class UserAccInfo
	{
		public string user;
		/// <summary>
		/// Created empty with every new instance, so entries can be added straight away.
		/// </summary>
		public Hashtable passwords=new Hashtable();
	};
}
