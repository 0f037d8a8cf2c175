using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Runtime.Caching;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

namespace GarreLix.Resources.Shared
{
    /// <summary>
    /// Editor actions on the targeted <see cref="ResTreeNode"/>.<br/>
    /// <br/>
    /// </summary>
    public enum ResItemTransactionAction
    {
        /// <summary>
        /// Not set.<br/>
        /// <br/>
        /// </summary>
        None = 0,

        /// <summary>
        /// Text change committed.<br/>
        /// <br/>
        /// </summary>
        CommitText = 1,

        /// <summary>
        /// Note content change committed.<br/>
        /// <br/>
        /// </summary>
        CommitNote = 2,

        /// <summary>
        /// Text change canceled.<br/>
        /// <br/>
        /// </summary>
        RollbackText = 4,

        /// <summary>
        /// Note content change canceled.<br/>
        /// <br/>
        /// </summary>
        RollbackNote = 8
    }


    /// <summary>
    /// Enum of registered types identifying the <see cref="IUniResStore"/> object kind in use.<br/>
    /// <br/>
    /// </summary>
    /// <remarks>
    /// <see cref="ResourceType.Null"/>:<br/>
    /// TalreVel compiled resources.<br/>
    /// <br/>
    /// 1<br/>
    /// Developer defined dynamically loaded libraries.<br/>
    /// <br/>
    /// 2<br/>
    /// Textual external resource files in TalreVel delimited non-compiled format.<br/>
    /// </remarks>
    public enum ResourceType
    {
        /// <summary>
        /// Not set.<br/>
        /// <br/>
        /// </summary>
        Null = 0,

        /// <summary>
        /// Indicates tools developed from the GarreLix native .Net-shared binary resource management and compiler.<br/>
        /// <br/>
        /// </summary>
        MSDll = 1,

        /// <summary>
        /// Indicates resources edited or imported from external delimited text files.<br/>
        /// <br/>
        /// </summary>
        MSFile = 2,

        /// <summary>
        /// Indicates GarreLix native content provider.<br/>
        /// <br/>
        /// </summary>
        CGWUni = 3
    }

    /// <summary>
    /// Set of registered resource item transaction states.<br/>
    /// <br/>
    /// </summary>
    public enum ResItemTransaction
    {
        /// <summary>
        /// Not set.<br/>
        /// <br/>
        /// </summary>
        None = 0,

        /// <summary>
        /// Text changes are committed independently.<br/>
        /// <br/>
        /// </summary>
        TextAtomic = 1,

        /// <summary>
        /// Description changes are committed independently.<br/>
        /// <br/>
        /// </summary>
        NoteAtomic = 2,

        /// <summary>
        /// Text changes are reversible.<br/>
        /// <br/>
        /// </summary>
        TextReversible = 4,

        /// <summary>
        /// Description changes are reversible.<br/>
        /// <br/>
        /// </summary>
        NoteReversible = 8
    }


    /// <summary>
    /// Enum of resource item edit modes.<br/>
    /// <br/>
    /// </summary>
    public enum ResItemEditingMode
    {
        /// <summary>
        /// Not set.<br/>
        /// <br/>
        /// </summary>
        None = 0,

        /// <summary>
        /// MessageBox containing a text string is put in edit mode.<br/>
        /// <br/>
        /// </summary>
        Text = 1,

        /// <summary>
        /// MessageBox containing a text/data description is put in edit mode.<br/>
        /// <br/>
        /// </summary>
        Note = 2
    }

    /// <summary>
    /// Enum of registered states for restriction processes applied to data broadcast.<br/>
    /// <br/>
    /// </summary>
    [FlagsAttribute()]
    public enum SeverState
    {
        /// <summary>
        /// Login required. Commands requiring login rejected.<br/>
        /// <br/>
        /// </summary>
        Login = 1,

        /// <summary>
        /// Database Server is in use.<br/>
        /// <br/>
        /// </summary>
        DBOpen = 2,

        /// <summary>
        /// Database Transaction in use.<br/>
        /// <br/>
        /// </summary>
        DBInTrans = 4,

        /// <summary>
        /// Database connection is broken.<br/>
        /// <br/>
        /// </summary>
        DBBroken = 8,

        /// <summary>
        /// Session state changed.<br/>
        /// <br/>
        /// </summary>
        SessionChanged = 16,

        /// <summary>
        /// Fatal error has occurred.<br/>
        /// <br/>
        /// </summary>
        FatalError = 32,

        /// <summary>
        /// Unknown error has occurred.<br/>
        /// <br/>
        /// </summary>
        UnknownError = 64,

        /// <summary>
        /// Record commit required.<br/>
        /// <br/>
        /// </summary>
        CommitRec = 128,

        /// <summary>
        /// Record rollback required.<br/>
        /// <br/>
        /// </summary>
        RollbackRec = 256,

        /// <summary>
        /// Peer messages pending.<br/>
        /// <br/>
        /// </summary>
        PeerMsgs = 512
    }

    /// <summary>
    /// Set of registered resource storage states.<br/>
    /// <br/>
    /// </summary>
    public enum StoreMatchState
    {
        /// <summary>
        /// OK.<br/>
        /// <br/>
        /// </summary>
        OK = 0,
        /// <summary>
        /// Enumerator indicates empty set, or input errors.<br/>
        /// <br/>
        /// </summary>
        Empty = 1,
        /// <summary>
        /// Enumerator Cultures do not match collected texts or data.<br/>
        /// <br/>
        /// </summary>
        CultureMismatch = 2,
        /// <summary>
        /// Enumerator containers do not match resource store (including pages).<br/>
        /// <br/>
        /// </summary>
        StoreMismatch = 3
    }

    public enum ResSetJoinType
    {
        None,
        Inner,
        Left,
        Right,
        Outer,
        ExceptFor
    }

    /// <summary>
    /// Enum of registered resource store descendant types.<br/>
    /// <br/>
    /// </summary>
    public enum ResIteratorType
    {
        SchemaBase,
        QueryBase,
        Schema,
        Query
    }

    /// <summary>
    /// Direction of user messages.<br/>
    /// <br/>
    /// </summary>
    public enum MessageDirection
    {
        /// <summary>
        /// Received messages.<br/>
        /// <br/>
        /// </summary>
        InComing = 0,

        /// <summary>
        /// Sent messages.<br/>
        /// <br/>
        /// </summary>
        OutGoing = 1,

        /// <summary>
        /// Received and sent messages.<br/>
        /// <br/>
        /// </summary>
        Both = 2
    }

    /// <summary>
    /// Kinds of modification applied to a text record.<br/>
    /// <br/>
    /// </summary>
    public enum TextRecordModification
    {
        TextChanged = 0,
        DescrChanged = 1,
        Disassociated = 2,
        Deleted = 3
    }

    /// <summary>
    /// Registered machine translation services.<br/>
    /// <br/>
    /// </summary>
    public enum TranslationServices
    {
        Unknown = -1,
        BabelFish = 1,
        Google = 2,
        MSLive = 3,
        Dictionary = 4
    }

    public delegate void ResSetEnforcedHandler(ResIterUIBase sender, bool on);

    public delegate void SvcIdleEventHandler(SysEvent e);

    public delegate void SvcStateEventHandler(SysEvent e);
}
