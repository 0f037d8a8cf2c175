/*
 * Parses a comma-separated score list into ScoreInfo entries and sorts them by weight, then count,
 * both highest first, then by category.
 */
using System;
using System.Collections;
using System.Net.Sockets;
using System.Web;
using System.Web.Services;
using System.Xml.Serialization;
using System.Security.Cryptography;
using GarreLix.Resources.Encoders;

namespace GarreLix.Resources.Shared
{
	[Serializable]
	public class ScoreInfo : IComparable
	{
		public int ID;
		public string Category;
		public decimal Weight;
		public int Count;

		public int CompareTo(object obj)
		{
			ScoreInfo o=obj as ScoreInfo;
			if(Weight>o.Weight) return -1;
			if(Weight<o.Weight) return 1;
			if(Count!=o.Count) return o.Count-Count;
			return String.Compare(Category,o.Category);
		}

		/// <summary>
		/// Each non-blank entry must be id:category:weight:count, and fewer fields or non-numeric
		/// text throws; for example, "1:a:2:3,2:b:2:7" yields b before a, because equal weights
		/// fall back to the larger count.
		/// </summary>
		public static ScoreInfo[] Parse(string scoreInfo)
		{
			string[] scoreArgs=scoreInfo.Split(',');
			ArrayList L=new ArrayList();
			foreach(string scoreArg in scoreArgs)
			{
				if(scoreArg.Trim()=="") continue;
				string[] scoreInfoArgs=scoreArg.Split(':');
				ScoreInfo si=new ScoreInfo();
				si.ID=int.Parse(scoreInfoArgs[0]);
				si.Category=scoreInfoArgs[1].Trim();
				si.Weight=decimal.Parse(scoreInfoArgs[2].Trim());
				si.Count=int.Parse(scoreInfoArgs[3].Trim());
				L.Add(si);
			}
			L.Sort();
			return (ScoreInfo[])L.ToArray(typeof(ScoreInfo));
		}
	}
}
