/*
 * Declares the resource enumeration contract that ResIterUIBase implements: a named, filterable
 * cursor over ResItemIndex values that can be positioned, stepped both ways, tested for
 * membership, counted and joined to another enumerator. A site message contract carries an ID, a
 * sender, a date, a subject and a body.
 */
#region Using directives

#define UseSoap
using System;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Net.Mime;
using System.Runtime.CompilerServices;
using System.Resources;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Http;
using System.Runtime.Serialization.Formatters.Soap;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Web;
using System.Runtime.Caching;

#endregion

namespace GarreLix.Resources.Shared 
{
    public interface IResEnum
    {
        string ShortName{ get; }
        string Description { get; }
        ResIteratorType IterType { get; }

        string Filter { get; set; }
        ResItemIndex Current { get; }
        ResItemIndex GetFirst();
        ResItemIndex GetLast();

        bool StartAt(ref ResItemIndex resid, bool forward); 
        bool Contains(ResItemIndex resid);
        bool NextItem(out ResItemIndex resid);
        bool PrevItem(out ResItemIndex resid);

        long Count();
        /// <summary>
        /// ResIterUIBase returns the argument rather than the receiver, so successive Join calls
        /// build a chain in which each enumerator links to the next.
        /// </summary>
        IResEnum Join(IResEnum next, ResSetJoinType JoinType);
        IResEnum Next();
    }

    public interface ISiteMessage
    {
        long MsgID{ get; set; }
        SiteUser Sender { get; set;}
        DateTime Date { get; set;}
        string Subject { get; set;}
        string Message { get; set;}
    }
}
