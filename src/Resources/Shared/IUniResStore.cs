using System;
using System.Collections;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml;
using System.Web.Services.Protocols;
    
namespace GarreLix.Resources.Shared
{
    /// <summary>
    /// Interface common to resource providers.
    /// </summary>

    /// <remarks>
    /// The <see cref="IUniResStore"/> object is TalreVel shared, abstract resource store layer. It manages database insert and query operations 
    /// toward a given storage device. Virtually any storage technology may be adapted, and any object oriented design
    /// may be superimposed upon data structures local to the storage device, as long as they encompass the conceptual frame of this class.<br/>
    /// <br/>
    /// The conceptual design of a GarreLix indexing enabled resource store is based on connecting resource IDs to texts and data structures residing within a failsafe storage device. 
    /// Access to caches and concurrency control are provided to secure high performance in multi-user environments.
    /// The design is afforded with 
    /// dynamic configuration features for extending functionalities over time due to new requirements, implemented by new storage device descendants in the <see cref="IUniResStore "/> hierarchy.<br/>
    /// The GarreLix design integrates caching with transaction logic, enabling clients to
    /// process gross insertions of an arbitrary amount of data at a time to
    /// be accomplished more efficiently than would be possible on a 
    /// conventional database layer. A finalizing commit routine flushes data to the database 
    /// and clears cache.  
    /// The
    /// approach preserves system stability and consistency even in the event
    /// of a network failure during the insert transaction, without providing loss of 
    /// performance.<br/>
    /// <br/>
    /// The GarreLix Resource store/Text - Indexing System maps resource IDs and values to culture, project and storage domains. 
    /// The tripple (projectId, CultureInfo.lcid, resourceID) performs a unique identification of a text or resource for an agent who has a given authenticated membership. Such determination 
    /// enforces narrowing by object to respectively authorized: members, user groups, projects and also by context domains.<br/>
    /// <br/>
    /// Declaring keywords in such references, besides serving search purposes, enables GarreLix automatically to load and serve matching resource entries imported from databases of external projects. 
    /// Such keywords are organized as tag collections bound to globally assigned resource guids. Thus by indicativly declaring <i>(SCHEMA="USBANK", RESOURCE_ID="CARD_NO_MISSING_ERR")</i>
    /// in the <i>.aspx</i> file-header, the indicated error message is atomically vendored and translated to the active client's native language.
    /// </remarks>
    public interface IUniResStore 
    {

        bool IsEnd { get; }
        /// <summary>
        /// Signals if the class instance has the capability to instantiate resource sublists on demand.
        /// </summary>
        bool ExternPaging { get; }
        bool HasMetaInfo { get; }
        string[] FileExtensions { get; }
        bool AutoIdleCommit { get; set; }

        void SetCultures(CultureInfo[] Cultures);
        void SetSchema(string schema);
        LoginStatus LoginStore(string LoginStr);
        void ChangeOnlineStatus(OnlineStatus status);
        LoginStatus ResetAccount(string LoginStr);
        void SyncClient(SoapHttpClientProtocol client);
        void SetProjects(ProjectInfo[] projects, bool Append);
        ProjectInfo UpdateProject(ProjectInfo Project, out DBMessages Msg);
        ProjectInfo[] ListProjects(bool IncludeGlobal, out bool AddProject);
        long[] ListContextSubscription();
        void UpdateContext(bool InclGlobal, out DBMessages msg);
        void UpdateContextSubscription(bool Add, out DBMessages msg);
        void SetCultureFilter(int[] lcids);
        ProjPeer[] ListProjectPeers();
        UserMessage[] DownloadMessages(bool NewOnly, bool OutGoing);
        void UpdateLocalMessages(long[] PubMsgs, long[] UserMsgs);
        UserMessage[] GetReplyMessages(long MsgID);
        string GetUserMessageDetails(long MsgID, bool Delete, ref UserDupMessage[] DupMsgs, out MessageSender[] ForwardChain);
        MessageSender[] GetUserMessageTrace(long MsgID);
        UserMessageTree GetUserMessageTree(long MsgID);
        long[] SendMessage(long[] Receivers, bool Forward, UserMessage Msg);
        void DeleteMessages(long[] IDList);

        StoreMatchState InitPageFrames(IResEnum iter);
        bool GetNextPageFrame(int MaxItems, out ResPageFrame PageFrame, out string PageName, bool? TextOnly = null);
        ResPageFrame AddPageFrame(string PageName, int lcid, out DBMessages Msg);

        bool ItemExists(int lcid, string ResID, string page);
        int ItemCount(int lcid);
        ResItemBase FirstItem(out byte [] ResID);
        ResItemBase GetNextItem(out byte[] ResID);
        ResStrItem GetText(ResItemBase itm);
        void LookupText(ResStrItem itm);
        ResItemBase GetData(ResItemBase itm);
        void LookupData(ResItemBase itm);
        ResStrItem GetAltTexts(long TextID);
        ResStrItem GetAltTexts(long TextID, long projectId);
        Hashtable GetItemList(ResPageFrame PageFrame, out Hashtable multiples);
        Hashtable GetItemList(ResPageFrame PageFrame, int lcid, out Hashtable multiples);
        Hashtable GetTextList(ResPageFrame PageFrame, out Hashtable multiples);
        Hashtable GetTextList(ResPageFrame PageFrame, int lcid, out Hashtable multiples);
        Hashtable GetDataList(ResPageFrame PageFrame, out Hashtable multiples);
        Hashtable GetDataList(ResPageFrame PageFrame, int lcid, out Hashtable multiples);
        ResItemBase[] CultureListItems(ResItemBase itm);
        int GetDefaultCultureID(byte[] guid);
        void ChangeTextStatus(long TextID, bool Accept, out DBMessages Msg);
        decimal GetVoterScore(long TextID);
        void SetTextResComment(long TextID, string Comment, bool Author);
        TextComment[] GetTextResComments(long TextID);
        void SetTextResSelection(long TextID, bool On);
        void ShutDown();

        void Process(string page, string culture, Hashtable currList, XmlNode n, Match m, int pos, ArrayList ignored, string oldstring, ref string newstring, ref bool refresh, out DBMessages[] Msgs);
        void AddTextRes(ResStrItem Item, out DBMessages Msg);
        void AddTextResBlock(ResStrItem[] block, out DBMessages[] Msgs);
        void AddTextResLink(byte[] guid, int lcid, long key, ResItemBase item, out DBMessages Msg);
        void AddDataRes(ResBinItemBase Item, out DBMessages Msg);
        void AddDataResBlock(ResBinItem[] block, out DBMessages[] Msgs);
        void InsertTextRes(ResStrItem Item, out DBMessages Msg);
        void InsertResBlock(ResItemBase[] block, out DBMessages[] Msgs);
        void SetContentType(byte[] guid, string contentType, out DBMessages Msg);
        string UpdateResID(ResItemBase Member);
        void RemoveItem(ResItemBase item, bool all, out DBMessages Msg);
        void ScoreTextRes(long TextID, decimal Score, string Comment, out DBMessages Msg);
        void SetTextResMonitor(long[] TextID, bool[] On);
        TextMonitor[] ListTextResMonitors();

        void Commit();
        void Abort();
        void Print(string indexfile, string datafile);
    }

    [Serializable]
    public class DBMessages
    {
    }

    [Serializable]
    public class ResPageFrame
    {
    }

    [Serializable]
    public class ProjectInfo
    {
    }

    [Serializable]
    public class TextComment
    {
    }

    [Serializable]
    public class TextMonitor
    {
    }
}
