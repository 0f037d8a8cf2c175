/*
 * Declares the contracts for building and querying a localized resource store: a progress callback
 * signature, a numbered set of storage formats, a small extension interface, and the main builder
 * interface. The builder's members cover database creation and loading, page and item access,
 * import and export, commit and abort, and account, messaging and text-review calls. The
 * interfaces carry no behavior, so any rule about call order or shared state lives in their
 * implementations. Two empty serializable classes, ACulture and StoreInfo, travel through several
 * builder members as arguments and results.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Xml;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.Caching;
using System.Web.Services.Protocols;

using GarreLix.Code.Transform;
using GarreLix.Resources.Encoders;
using GarreLix.Resources.Shared;

namespace GarreLix.Code.Globalization 
{
    /// <summary>
    /// Signature of the Progress event on IStrResBuilder; the two decimal arguments carry a total
    /// and a percentage exactly as the raiser computes them.
    /// </summary>
    public delegate void IOProgressHandler( string Task, string Unit, decimal Total, decimal Percentage);

    /// <summary>
    /// Every member has an explicit number, so a member's numeric value does not depend on
    /// declaration order; nothing is numbered between WinRTResW (8) and External (10000), and
    /// Unknown is the only negative value.
    /// </summary>
    public enum  ResStorageType
    {
        Unknown= -1,            // Used only during uniresource upgrade
        BplusTree= 0,           // BplusTree text as text resource
        WebMultiUser= 1,        // web-mutli-user as text
        UniResLite = 2,         // Light weight design and 34 support
        DotNetFileRes= 3,       // Rely on .NET ResXResourceWriter and ResXResourceReader
        DotNetDllRes= 4,        // Rely on Assembly and ResourceReader
        DotNetFileResX= 5,      // Rely on .NET ResXResourceWriter and ResXResourceReader
        DotNetDllResX= 6,       // Rely on Assembly and ResourceReader
        Xml= 7,                 // the only direction
        WinRTResW= 8,

        External = 10000,

    }

    // ResourceDB and API

    public interface IResBuilderExt
    {
        /// <summary>
        /// These three members have the same signatures as ImportResources, ExportResources and
        /// Process on IStrResBuilder, so one public method on a class implementing both interfaces
        /// satisfies both declarations.
        /// </summary>
        void ImportResources(string in_dbname, ResStorageType src_type, int[] lcids, bool update);
        void ExportResources(string out_dbname, ResStorageType dest_type, bool create_new, int[] lcids, IResEnum iter, bool update);
        /// <summary>
        /// newstring and refresh are passed by ref, so callers must assign both before the call,
        /// and an implementation may overwrite either to hand back a replacement text and a flag.
        /// </summary>
        void Process(string page, XmlNode n, System.Text.RegularExpressions.Match m, int pos, ArrayList ignored, string oldstring, ref string newstring, ref bool refresh);
    }

    /// <summary>
    /// Besides per-call operations it exposes settable state such as ContextID, ProjectID,
    /// DefaultCulture, CurrWorkingDir and StorageType, and read-only status such as IsLoaded,
    /// DatabaseName and Errors.
    /// </summary>
    public interface IStrResBuilder
    {
        bool UseFileResource { get; set; }
        bool AutoIdleCommit { get; set; }
        bool ExternPaging { get; }
        bool HasMetaInfo { get; }

       event IOProgressHandler Progress;
       event SvcIdleEventHandler RemoteIdleEvent;
       event SvcStateEventHandler RemoteStateEvent;

        // Global resource data

        long ContextID { get; set; }
        long ProjectID { get; set; }
        string DefaultCulture { get; set; }
        LoginStatus AccStatus { get; set; }
        string CurrWorkingDir { get; set; }
        /// <summary>
        /// Errors is an untyped ArrayList, so callers must cast each entry to whatever type the
        /// implementation stores.
        /// </summary>
        ArrayList Errors { get; }

        ResStorageType StorageType { get; set; }

        /// <summary>
        /// GetFileExtensions takes the storage type as an argument, whereas FileExtensions takes
        /// none and so can only be fixed or drawn from the builder's own state.
        /// </summary>
        string[] GetFileExtensions(ResStorageType ResType);
        string[] FileExtensions { get; }

        bool IsLoaded { get; }
        string DatabaseName { get; }

        void SetSound(bool On);
        void InitPlugins(string config);
        StoreInfo[] ListStoreInfo();
        void SetCultures(ACulture[] Cultures);
        void SetSchema(string schema);
        void UpdateContext(bool InclGlobal);
        ProjectInfo[] ListProjects(bool IncludeGlobal, out bool AddProject);
        void SetProjects(ProjectInfo[] projects, bool Append);
        void SetWriter(ResStorageType storage_type);

        // Database and meatadata services
        void CreateDatabase(string dbname);
        /// <summary>
        /// The four CreateDatabase overloads differ only in whether old data is erased and whether
        /// a StoreInfo is supplied; LoadDatabase and ReadDatabase likewise come with and without a
        /// StoreInfo.
        /// </summary>
        void CreateDatabase(string dbname, bool erase_old_data);
        void CreateDatabase(string dbname, StoreInfo store);
        void CreateDatabase(string dbname, bool erase_old_data, StoreInfo store);
        void LoadDatabase(string dbname);
        void LoadDatabase(string dbname, StoreInfo store);
        void ReadDatabase(string dbname);
        void ReadDatabase(string dbname, StoreInfo store);
        void GenerateIndices(string out_dir, bool create_new, string culture);

        // Account service
        void ResetAccount(string dbname);

        // Context and message services
        void CreatePage(string page_root, string culture);
        void SyncClient(SoapHttpClientProtocol client);


        void InitResource();
        bool InitPage(string page_root, string culture);

        // Import and export service
        void ImportResources(string in_dbname, ResStorageType src_type, int[] lcids, bool update);
        void ExportResources(string out_dbname, ResStorageType dest_type, bool create_new, int[] lcids, IResEnum iter, bool update);

        ProjPeer[] ListProjectPeers();

        bool ItemExists(string culture, string page, string ResID);
        bool ItemExists(int lcid, string page, string ResID);
        void Process(string page, System.Xml.XmlNode n, System.Text.RegularExpressions.Match m, int pos, System.Collections.ArrayList ignored, string oldstring, ref string newstring, ref bool refresh);
        void GetPreprocessed(System.Xml.XmlDocument doc, string page);

        bool ClosePage();
        void StorageCommit();
        void StorageAbort();
        bool UpdateDefault(string page);
        /// <summary>
        /// textOnly is an optional nullable flag defaulting to null, which gives implementations a
        /// third state besides true and false; matchState is out, so every implementation must
        /// assign it before returning.
        /// </summary>
        string[] GetPages(string culture, IResEnum iter, out StoreMatchState matchState, bool? textOnly = null);

        /// <summary>
        /// ResTable is passed by ref, so an implementation may replace the caller's table instead
        /// of only filling it, and multiples is out, so it is always assigned on a normal return;
        /// the second overload adds an explicit culture.
        /// </summary>
        void LoadPageItems(string page, ref Hashtable ResTable, ArrayList Lookup, out Hashtable multiples, bool? textOnly = null);
        void LoadPageItems(string culture, string page, ref Hashtable ResTable, System.Collections.ArrayList Lookup,
                                            out System.Collections.Hashtable multiples, bool? textOnly = null);
        void RemovePageItem(ResItemBase strItm, string page, string ResID);
        void SavePage(string culture, string page, Hashtable ResTable);

        void UpdateText(ResStrItem strItm);
        void UpdateData(ResBinItem binItm);
        void UpdateContentType(ResItemBase ResItem, string ContentType);

        ResItemBase[] ListItems(string page_root, string resID);
        ResStrItem FindText(string culture, string page, string resID);
        ResItemBase FindItem(string culture, string page, string resID);
        void LookupItem(ResItemBase item);
        void LookupText(ResStrItem item);

        string GetPageRoot(string page); 
        void SetWorkingDir(string WorkingDir);
        void Shutdown();

        // Context and message functions
        long[] ListContextSubscription();
        void UpdateContextSubscription(bool Add);
        void ChangeOnlineStatus(OnlineStatus status);
        ProjectInfo UpdateProject(ProjectInfo Project, out DBMessages Msg);
        UserMessage[] DownloadMessages(bool NewOnly);
        void UpdateLocalMessages(long[] PubMsgs, long[] UserMsgs);
        UserMessage[] GetReplyMessages(long MsgID);
        UserMessage[] DownloadMessages(bool NewOnly, bool OutGoing);
        string GetUserMessageDetails(long MsgID, bool Delete, ref UserDupMessage[] DupMsgs, out MessageSender[] ForwardChain);
        MessageSender[] GetUserMessageTrace(long MsgID);
        UserMessageTree GetUserMessageTree(long MsgID);
        long[] SendMessage(long[] Receivers, bool Forward, UserMessage Msg);
        void DeleteMessages(long[] IDList);

        // Text message
        ResStrItem ListAltTexts(long TextID);
        ResStrItem ListAltTexts(long TextID, long projectId);
        void ChangeTextStatus(long TextID, bool Accept, out DBMessages Msg);
        void SetTextResComment(long TextID, string Comment, bool Author);
        TextComment[] GetTextResComments(long TextID);
        void ScoreTextRes(long TextID, decimal Score, string Comment, out DBMessages Msg);
        TextMonitor[] ListTextResMonitors();
        void SetTextResMonitor(long[] TextID, bool[] On);
        void SetTextResSelection(long TextID, bool On);
        decimal GetVoterScore(long TextID);

        // Meta info
        void FinalCommit(string dbinfo);
        string UpdateResID(ResItemBase Member);

        // Misc
        void Print(string indexfile, string datafile);
        bool HasString(string str, string page);
    }

    /// <summary>
    /// Marked Serializable and declares no members, so serializing it stores no fields; it is the
    /// element type of the SetCultures argument.
    /// </summary>
    [Serializable]
    public class ACulture
    {
    }

    /// <summary>
    /// Serializable and memberless like ACulture; it is taken by the CreateDatabase, LoadDatabase
    /// and ReadDatabase overloads that accept a store, and returned in arrays by ListStoreInfo.
    /// </summary>
    [Serializable]
    public class StoreInfo
    {
    }

}
