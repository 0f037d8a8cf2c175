/*
 * Base control for resource-set iterators: a derived class supplies six Local* primitives over its
 * own items plus the descriptive properties, and this class turns them into the IResEnum cursor.
 * With no joined iterator, the public walk methods call the primitives directly; after Join they
 * combine the local set with nextIter according to joinType as an inner, left, right, outer or
 * except-for combination. Right and Outer walks first exhaust the local side and then continue
 * into nextIter, with _inNextIter remembering that switch between calls. Static helpers also turn
 * bytes into lowercase hex text and back.
 */
using System;
using System.Globalization;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.Caching;


namespace GarreLix.Resources.Shared 
{
    public class ResIterUIBase : UserControl, IResEnum
    {

        public string DBName
        {
            get { return _dbname; }
            set
            {
                // Only the part after the last backslash is kept, so dir\sub\db1 becomes db1; a
                // value with no backslash is kept whole, and a null value throws on LastIndexOf.
                int p = value.LastIndexOf('\\');
                if (p != -1)
                    _dbname = value.Substring(p + 1);               // strip out directory
                else
                    _dbname = value;
            }
        }

        /// <summary>
        /// Every descriptive member and Local* primitive here throws, so a derived iterator must
        /// override each one it relies on; the join logic calls all six primitives.
        /// </summary>
        public virtual ResIteratorType IterType
        {
            get
            {
                throw new Exception("This is the base class that should not be used directly");
            }
        }

        public virtual string ShortName
        {
            get
            {
                throw new Exception("This is the base class that should not be used directly");
            }
        }

        public virtual string Description
        {
            get
            {
                throw new Exception("This is the base class that should not be used directly");
            }
        }

        public virtual string Filter
        {
            get
            {
                throw new Exception("This is the base class that should not be used directly");
            }
            set
            {
                throw new Exception("This is the base class that should not be used directly");
            }
        }

        public virtual ResItemIndex Current
        {
            get
            {
                throw new Exception("This is the base class that should not be used directly");
            }
        }

        /// <summary>
        /// Returning null means the local set is empty; GetFirst then takes its result from
        /// nextIter.
        /// </summary>
        protected virtual ResItemIndex LocalGetFirst()
        {
            throw new Exception("This is the base class that should not be used directly");
        }

        protected virtual ResItemIndex LocalGetLast()
        {
            throw new Exception("This is the base class that should not be used directly");
        }

        /// <summary>
        /// resid is passed by ref, so an override may move it to the item actually reached;
        /// StartAt's Outer case clones resid before calling this, so nextIter receives the value
        /// the caller supplied.
        /// </summary>
        protected virtual bool LocalStartAt(ref ResItemIndex resid)
        {
            throw new Exception("This is the base class that should not be used directly");
        }

        /// <summary>
        /// A null resid ends every join loop, so an override must set null once no further item
        /// exists.
        /// </summary>
        protected virtual bool LocalNextItem(out ResItemIndex resid)
        {
            throw new Exception("This is the base class that should not be used directly");
        }

        protected virtual bool LocalPrevItem(out ResItemIndex resid)
        {
            throw new Exception("This is the base class that should not be used directly");
        }

        protected virtual bool LocalContains(ResItemIndex resid)
        {
            throw new Exception("This is the base class that should not be used directly");
        }

        public virtual void ResetContent() { }

        // Enforce changed Event
        public event ResSetEnforcedHandler EnforceChanged;     // define an event

        /// <summary>
        /// The event fires on every assignment, even one that repeats the current value, and is
        /// skipped when nothing is subscribed.
        /// </summary>
        public bool Enforced
        {
            get { return _enforced; }
            set
            {
                _enforced = value;
                if (EnforceChanged != null)
                    EnforceChanged(this, value);
            }
        }


        /// <summary>
        /// With a join, the local first item wins and nextIter is still moved to its own first
        /// item; if the local side is empty, the result comes from nextIter and _inNextIter is set.
        /// The candidate is then filtered through Contains: for an Inner join with local items 4,7
        /// and nextIter items 7,9, item 4 fails Contains and NextItem moves on to 7.
        /// </summary>
        public ResItemIndex GetFirst()
        {
            if (nextIter == null)
                return LocalGetFirst();
            else
            {
                ResItemIndex res = LocalGetFirst();
                _inNextIter = (res == null);
                if (res == null)
                    res = nextIter.GetFirst();
                else
                    nextIter.GetFirst();

                if (res != null && !Contains(res))
                    NextItem(out res);        // the first item the join keeps

                return res;
            }
        }

        /// <summary>
        /// Mirror of GetFirst, working from the last items and stepping backward.
        /// </summary>
        public ResItemIndex GetLast()
        {
            if (nextIter == null)
                return LocalGetLast();
            else
            {
                ResItemIndex res = LocalGetLast();
                _inNextIter = (res == null);
                if (res == null)
                    res = nextIter.GetLast();
                else
                    nextIter.GetLast();

                if (res != null && !Contains(res))
                    PrevItem(out res);        // the last item the join keeps

                return res;
            }
        }

        /// <summary>
        /// Only one side's StartAt result is returned. Inner and Left position the local side at
        /// resid, then scan nextIter from its first item (last when forward is false) until one the
        /// local side contains; Right swaps the roles. Outer asks nextIter only when the local side
        /// fails, because || short-circuits. ExceptFor positions only the local side.
        /// </summary>
        public bool StartAt(ref ResItemIndex resid, bool forward)
        {
            if (nextIter == null)
               return LocalStartAt(ref resid);
            else
            {
                switch (joinType)
                {
                    case ResSetJoinType.Inner:
                        bool ret = LocalStartAt(ref resid);
                        if (forward)
                        {
                            for (ResItemIndex res = nextIter.GetFirst(); res != null; nextIter.NextItem(out res))
                            {
                                if (LocalContains(res))
                                    break;
                            }
                        }
                        else
                        {
                            for (ResItemIndex res = nextIter.GetLast(); res != null; nextIter.PrevItem(out res))
                            {
                                if (LocalContains(res))
                                    break;
                            }
                        }

                        return ret;

                    case ResSetJoinType.Left:
                        ret = LocalStartAt(ref resid);
                        if (forward)
                        {
                            for (ResItemIndex res = nextIter.GetFirst(); res != null; nextIter.NextItem(out res))
                            {
                                if (LocalContains(res))
                                    break;
                            }
                        }
                        else
                        {
                            for (ResItemIndex res = nextIter.GetLast(); res != null; nextIter.PrevItem(out res))
                            {
                                if (LocalContains(res))
                                    break;
                            }
                        }

                        return ret;

                    case ResSetJoinType.Right:
                        ret = nextIter.StartAt(ref resid, forward);
                        if (forward)
                        {
                            for (ResItemIndex res = LocalGetFirst(); res != null; LocalNextItem(out res))
                            {
                                if (nextIter.Contains(res))
                                    break;
                            }
                        }
                        else
                        {
                            for (ResItemIndex res = LocalGetLast(); res != null; LocalPrevItem(out res))
                            {
                                if (nextIter.Contains(res))
                                    break;
                            }
                        }

                        return ret;

                    case ResSetJoinType.Outer:
                        ResItemIndex clonedResId = resid.Clone();
                        return (LocalStartAt(ref resid) || nextIter.StartAt(ref clonedResId, forward));

                    case ResSetJoinType.ExceptFor:
                        return LocalStartAt(ref resid);

                    default:
                        throw new Exception("Join type uninitialized");
                }
            }
        }
        
       /// <summary>
       /// Returns true exactly when resid is non-null. Inner keeps local items nextIter contains,
       /// ExceptFor keeps those it does not, and Left passes every local item through. Right keeps
       /// local items nextIter contains and Outer keeps all local items; both then continue into
       /// nextIter once the local side runs out. Example: Outer with local 1,2 and nextIter 2,3
       /// steps from 1 to 2, then to 3, since NextIterItem skips 2.
       /// </summary>
       public bool NextItem(out ResItemIndex resid)
       {
           if (nextIter == null)
               return LocalNextItem(out resid);
           else
           {
               switch (joinType)
               {
                   case ResSetJoinType.Inner:
                       LocalNextItem(out resid);

                       while (resid != null)
                       {
                           if (nextIter.Contains(resid) )
                               break;

                           LocalNextItem(out resid);
                       }

                       return (resid != null);

                   case ResSetJoinType.Left:
                       LocalNextItem(out resid);
                       return (resid != null);

                   case ResSetJoinType.Right:
                       LocalNextItem(out resid);
                       while (resid != null)
                       {
                           if (nextIter.Contains(resid))
                               break;

                           LocalNextItem(out resid);
                       }

                       if (resid == null)
                           NextIterItem(out resid, true);

                       return (resid != null);

                   case ResSetJoinType.Outer:
                       LocalNextItem(out resid);
                       if (resid == null)
                           NextIterItem(out resid, true);

                       return (resid != null);

                   case ResSetJoinType.ExceptFor:
                       LocalNextItem(out resid);
                       while(resid != null)
                       {
                           if( !nextIter.Contains(resid) )
                               break;

                           LocalNextItem(out resid);
                       }

                       return (resid != null);

                   default:
                       throw new Exception("Join type uninitialized");
               }
           }
       }

       /// <summary>
       /// Same rules as NextItem walking backward; Right and Outer fall back to nextIter starting
       /// from its last item.
       /// </summary>
       public bool PrevItem(out ResItemIndex resid)
       {
           if (nextIter == null)
               return LocalPrevItem(out resid);
           else
           {
               switch (joinType)
               {
                   case ResSetJoinType.Inner:
                       LocalPrevItem(out resid);
                       while (resid != null)
                       {
                           if (nextIter.Contains(resid))
                               break;

                           LocalPrevItem(out resid);
                       }

                       return (resid != null);

                   case ResSetJoinType.Left:
                       LocalPrevItem(out resid);
                       return (resid != null);

                   case ResSetJoinType.Right:
                       LocalPrevItem(out resid);
                       while (resid != null)
                       {
                           if (nextIter.Contains(resid))
                               break;

                           LocalPrevItem(out resid);
                       }

                       if (resid == null)
                           NextIterItem(out resid, false);

                       return (resid != null);

                   case ResSetJoinType.Outer:
                       LocalPrevItem(out resid);
                       if( resid == null )
                        NextIterItem(out resid, false);

                       return (resid != null);

                   case ResSetJoinType.ExceptFor:
                       LocalPrevItem(out resid);
                       while (resid != null)
                       {
                           if (!nextIter.Contains(resid))
                               break;

                           LocalPrevItem(out resid);
                       }

                       return (resid != null);

                   default:
                       throw new Exception("Join type uninitialized");
               }
           }
       }


       // Once the local items run out, Right and Outer walks go on with nextIter from its first
       // (or last) item, passing over the items that the local side has already given.
       private void NextIterItem(out ResItemIndex resid, bool forward)
       {
           // _inNextIter is cleared only by GetFirst and GetLast when the local side is non-empty,
           // so each new walk restarts nextIter from its end instead of stepping on from an
           // earlier position.
           if (!_inNextIter)
               resid = forward ? nextIter.GetFirst() : nextIter.GetLast();
           else if (forward)
               nextIter.NextItem(out resid);
           else
               nextIter.PrevItem(out resid);
           _inNextIter = true;

           // Example: a Right walk over local 1,2 and nextIter 2,3 gives 2 from the local side,
           // then skips 2 here and gives 3, so it yields exactly nextIter's items.
           while (resid != null && LocalContains(resid))
           {
               if (forward)
                   nextIter.NextItem(out resid);
               else
                   nextIter.PrevItem(out resid);
           }
       }

       /// <summary>
       /// Membership matches what the walks produce: Right tests nextIter alone because a Right
       /// walk yields exactly nextIter's items, and Left tests only the local side.
       /// </summary>
       public bool Contains(ResItemIndex resid)
       {
           if (nextIter == null)
               return LocalContains(resid);
           else
           {
               switch (joinType)
               {
                   case ResSetJoinType.Inner:
                       return (LocalContains(resid) &&  nextIter.Contains(resid) );

                   case ResSetJoinType.Left:
                       return (LocalContains(resid) );


                   case ResSetJoinType.Right:
                       return (nextIter.Contains(resid) );


                   case ResSetJoinType.Outer:
                       return (LocalContains(resid) || nextIter.Contains(resid) );

                   case ResSetJoinType.ExceptFor:
                       return (LocalContains(resid) && !nextIter.Contains(resid) );

                   default:
                       throw new Exception("Join type uninitialized");
               }
           }
       }

       /// <summary>
       /// Counts by walking the whole combined set, so it costs one full pass; an empty set returns
       /// 0 without stepping. The trailing GetFirst rewinds the cursor, so afterwards the position
       /// is the first item, not wherever it was before.
       /// </summary>
       public virtual long Count()
       {
           int res = 0;
           ResItemIndex resid;

           if (GetFirst() == null)
               return res;

           res++;
           while ( NextItem(out resid)  )
           {
               res++;
           }

           GetFirst();
           return res;
       }
     
       /// <summary>
       /// None clears nextIter so every walk uses only the local primitives, though joinType is
       /// still stored. The argument is returned rather than this, so a.Join(b, t1).Join(c, t2)
       /// attaches c to b, and each iterator joins only its immediate successor.
       /// </summary>
       public IResEnum Join(IResEnum next, ResSetJoinType JoinType)
       {
           if( JoinType != ResSetJoinType.None )
            nextIter = next;
           else
            nextIter = null;

           joinType = JoinType;

           return next;
       }

       public IResEnum Next() { return nextIter; }

        // Utility functions that decode and encode blocks of bytes as hex text

        public static void HexDecode(string Str, out byte[] byteVal)
        {
            // Each pair of characters becomes one byte, so "0aff" gives {0x0a, 0xff}, and either
            // letter case is accepted. An odd-length string makes the final Substring call throw,
            // and a non-hex pair makes Byte.Parse throw a FormatException.
            byteVal = new byte[Str.Length / 2];
            for (int i = 0; i < Str.Length; i += 2)
            {
                String st = Str.Substring(i, 2);
                byteVal[i / 2] = Byte.Parse(st, NumberStyles.HexNumber);
            }
        }

        public static string HexEncode(byte[] buf)
        {
            // Passing buf.Length as end still covers the whole buffer, because the loop also stops
            // at the array's length.
            return HexEncode(buf, 0, buf.Length);
        }

        /// <summary>
        /// end is inclusive and clipped to the buffer: for {1, 2, 171}, start 0 and end 1 give
        /// "0102", while end 5 gives "0102ab". Single-digit bytes get a leading zero, so each byte
        /// is two lowercase digits.
        /// </summary>
        public static string HexEncode(byte[] buf, int start, int end)
        {
            string res = "";

            for (int i = start; i < (buf.Length) && (i <= end); i++)
            {
                string s = buf[i].ToString("x");
                if (s.Length == 1)
                    s = "0" + s;

                res += s;
            }

            return res;
        }

        /// <summary>
        /// Set by Join; while null, every walk uses the local items alone.
        /// </summary>
        protected IResEnum nextIter;
        protected ResSetJoinType joinType;
        private bool _inNextIter = false;     // a Right or Outer walk has gone on to nextIter
        private string _dbname = "";
        private bool _enforced = false;
        /// <summary>
        /// Static, so one table is shared by every iterator instance; it starts as null.
        /// </summary>
        public static System.Collections.Hashtable CurrentDirs =null;

    }
}
