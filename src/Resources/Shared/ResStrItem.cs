/*
 * Holds a resource string together with its competing translations. A seed item has no contenders.
 * IsModified reports either the item itself or its first changed contender as a ResStrItem.
 */
using System;
using System.Xml.Serialization;

using GarreLix.Resources.Encoders;

namespace GarreLix.Resources.Shared
{
	[Serializable]
	public class ResStrItem: ResStrItemBase, IComparable
	{
		public bool Seed = false;
		/// <summary>
		/// Seed items always read an empty array and ignore assignments.
		/// </summary>
		public ResOptStrItem[] Contenders 
		{
			get
			{	if(Seed) return new ResOptStrItem[0];
				return _contenders;
			}
			set
			{	if(!Seed)
				{	_contenders=value;
				}
			}
		}

		public ResOptStrItem[] _contenders=null;
		#region IComparable Members

		/// <summary>
		/// An argument that is not a ResStrItem sorts after this item, and seeds sort before other
		/// items. After that, items sort by ID, then LocID, then decoded Text. For equal IDs with
		/// LocID 2 and 5 it returns -3.
		/// </summary>
		public int CompareTo(object obj)
		{	ResStrItem itm=obj as ResStrItem;
			if(itm == null ) return -1;
			if(Seed && !itm.Seed ) return -1;
			if(!Seed && itm.Seed ) return 1;
			if(ID == itm.ID)
			{
				if(LocID != itm.LocID) return (LocID-itm.LocID);
				return String.Compare(Text,itm.Text);
			}
			return String.Compare(ID,itm.ID);
		}

		#endregion

		/// <summary>
		/// A modified contender is returned as a new non-seed item with the parent's identity and
		/// the contender's decoded text, content type and note. The new item has no encoder, so its
		/// text is stored plain.
		/// </summary>
		public bool IsModified(out ResStrItem Changed)
		{	if(Modified)
			{	Changed=this;
				return true;
			}
			if(Contenders != null)
			foreach(ResOptStrItem its in Contenders)
			{	if(its.Modified)
				{	Changed=new ResStrItem();
					Changed.ID           = ID;
					Changed.LocID        = LocID;
					Changed.Culture      = Culture;
					Changed.Editable     = true;
					Changed.Modified     = true;
					Changed.ProjectID    = ProjectID;
					Changed.ContextID    = ContextID;
					Changed.Seed         = false;

					Changed.ContentType  = its.ContentType;
					Changed.Text         = its.Text;
					Changed.Note		 = its.Note;
					return true;
				}
			}
			Changed=null;
			return false;
		}
	}

}
