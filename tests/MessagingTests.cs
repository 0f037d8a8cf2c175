/*
 * Builds messages, topics, folders and peers and checks what they produce. The checks cover the
 * header text, the topic a folder gives a message, how a project message becomes a user message,
 * and the sort order of messages, topics and peers.
 */
using System;
using GarreLix.Resources.Shared;
using Xunit;

namespace GarreLix.Tests
{
    public class MessagingTests
    {
        /// <summary>
        /// Sets a sender, a receiver and TopicID 12 but no Topic or Folder; each test adds those
        /// itself.
        /// </summary>
        static UserMessage Message()
        {
            return new UserMessage
            {
                Sender = new SiteUser { Name = "Ann", Email = "ann@example.org" },
                Receiver = new SiteUser { Name = "Bob", Email = "bob@example.org" },
                TopicID = 12,
            };
        }

        [Fact]
        public void HeaderNamesTheTopicAndFolderPaths()
        {
            // Only the root topic has a RouteID, and the header still reports 7 for the leaf
            // "Docs". The RouteID therefore comes from the top of the parent chain.
            var root = new MessageTopic { Name = "Proj", RouteID = 7 };
            var sub = new MessageTopic { Name = "Sub", ParentTopic = root };
            var mail = new MessageFolder("Mail");
            var msg = Message();
            msg.Topic = new MessageTopic { Name = "Docs", ParentTopic = sub };
            msg.Folder = new MessageFolder("Inbox") { Parent = mail };

            // Header lines end in "\r\n". The Date line is only bounded by the start and end
            // checks, so its value is never compared.
            string header = msg.GetHeader("/");

            Assert.StartsWith("Sender: ann@example.org\r\nReceiver: bob@example.org\r\nDate: ", header);
            // The topic and folder paths run from the root down and are joined with the separator
            // passed to GetHeader.
            Assert.EndsWith("\r\nRouteID: 7\r\nTopic: Proj/Sub/Docs\r\nFolder: Mail/Inbox\r\n", header);
        }

        [Fact]
        public void HeaderOfARootTopicGivesItsOwnRouteId()
        {
            var msg = Message();
            msg.Topic = new MessageTopic { Name = "Proj", RouteID = 7 };

            // A topic with no parent is its own root, so its RouteID appears and the path is just
            // its name.
            Assert.EndsWith("\r\nRouteID: 7\r\nTopic: Proj\r\n", msg.GetHeader("/"));
        }

        [Fact]
        public void HeaderWithoutTopicNamesTheTopicId()
        {
            var msg = Message();
            msg.Folder = new MessageFolder("Inbox");

            string header = msg.GetHeader("/");

            // Without a Topic, the header falls back to the TopicID line and "na". The Folder line
            // is absent here even though a folder is set.
            Assert.EndsWith("\r\nTopicID: 12\r\nTopic: na\r\n", header);
            Assert.DoesNotContain("Folder", header);
        }

        [Fact]
        public void FolderTakesTopicFromRootFolderOrNearestAncestor()
        {
            var rootTopic = new MessageTopic { Name = "root" };
            var ownTopic = new MessageTopic { Name = "own" };
            var nearTopic = new MessageTopic { Name = "near" };
            var far = new MessageFolder { Topic = new MessageTopic() };
            var near = new MessageFolder { Topic = nearTopic, Parent = far };
            var msg = Message();

            // Setting Folder sets Topic. A folder root's topic wins over the folder's own topic.
            // Without a root, the folder's own topic is used, and failing that the nearest
            // ancestor's: near beats far.
            msg.Folder = new MessageFolder { Root = new MessageFolderRoot { Topic = rootTopic }, Topic = ownTopic };
            Assert.Same(rootTopic, msg.Topic);
            msg.Folder = new MessageFolder { Topic = ownTopic, Parent = near };
            Assert.Same(ownTopic, msg.Topic);
            msg.Folder = new MessageFolder { Parent = new MessageFolder { Parent = near } };
            Assert.Same(nearTopic, msg.Topic);
            // A folder that yields no topic leaves Topic as it was, so nearTopic from the line
            // before stays.
            msg.Folder = new MessageFolder();
            Assert.Same(nearTopic, msg.Topic);
        }

        [Fact]
        public void ProjectMessageMutatesIntoAUserMessage()
        {
            var sender = new SiteUser { Name = "Ann" };
            var pm = new ProjectMessage { MsgID = 4, ProjectID = 8, Sender = sender, Subject = "s", Message = "m", Remote = false, DependOnID = 2 };

            // Mutate copies the fields into a UserMessage and keeps the same Sender object. Its
            // ToString prints "From: " and the sender's name.
            var um = pm.Mutate();

            Assert.Equal(4, um.MsgID);
            Assert.Equal(8, um.ProjectID);
            Assert.Same(sender, um.Sender);
            Assert.Equal("s", um.Subject);
            Assert.Equal("m", um.Message);
            Assert.False(um.Remote);
            Assert.Equal(2, um.DependOnID);
            Assert.Equal("From: Ann", um.ToString());
        }

        [Fact]
        public void MessagesSortHighestIdFirst()
        {
            var users = new[] { new UserMessage { MsgID = 1 }, new UserMessage { MsgID = 3 }, new UserMessage { MsgID = 2 } };
            var projects = new[] { new ProjectMessage { MsgID = 1 }, new ProjectMessage { MsgID = 3 }, new ProjectMessage { MsgID = 2 } };

            // Both message types sort by MsgID, highest first.
            Array.Sort(users);
            Array.Sort(projects);

            Assert.Equal(new long[] { 3, 2, 1 }, Array.ConvertAll(users, m => m.MsgID));
            Assert.Equal(new long[] { 3, 2, 1 }, Array.ConvertAll(projects, m => m.MsgID));
        }

        [Fact]
        public void TopicsSortMainPathThenLeafAndLevelThenSelectedAndName()
        {
            // The expected order shows the rules. InMainPath false goes last even with the lowest
            // GroupID. CurrLeafID sorts ascending: 3, then 5, then 9. For the same leaf, the
            // higher ContextLevel comes first, so deep comes before shallow. Then Selected comes
            // before unselected, even though "z" is after "a".
            var aside = new MessageTopic { Name = "aside", InMainPath = false, GroupID = 1 };
            var leaf3 = new MessageTopic { Name = "leaf3", GroupID = 2, CurrLeafID = 3 };
            var shallow = new MessageTopic { Name = "shallow", GroupID = 3, CurrLeafID = 5, ContextLevel = 1 };
            var deep = new MessageTopic { Name = "deep", GroupID = 4, CurrLeafID = 5, ContextLevel = 2 };
            var selected = new MessageTopic { Name = "z", GroupID = 5, CurrLeafID = 9, Selected = true };
            var named = new MessageTopic { Name = "a", GroupID = 5, CurrLeafID = 9 };
            var topics = new[] { named, aside, selected, shallow, leaf3, deep };

            Array.Sort(topics);

            Assert.Equal(new[] { leaf3, deep, shallow, selected, named, aside }, topics);
        }

        [Fact]
        public void PeersSortOnlineFirstThenByUserName()
        {
            var peers = new[]
            {
                new MessageTopicPeer { User = new SiteUser { Name = "a" } },
                new MessageTopicPeer { User = new SiteUser { Name = "b" }, Online = true },
                new MessageTopicPeer { User = new SiteUser { Name = "a" }, Online = true },
            };
            var project = new[]
            {
                new ProjPeer { User = new SiteUser { Name = "b" } },
                new ProjPeer { User = new SiteUser { Name = "c" }, Online = true },
                new ProjPeer { User = new SiteUser { Name = "a" } },
            };

            // Online peers come first, then peers sort by user name. For ProjPeer, the online "c"
            // leads the offline "a" and "b".
            Array.Sort(peers);
            Array.Sort(project);

            Assert.Equal(new[] { "a:True", "b:True", "a:False" }, Array.ConvertAll(peers, p => p.User.Name + ":" + p.Online));
            Assert.Equal(new[] { "c", "a", "b" }, Array.ConvertAll(project, p => p.User.Name));
        }
    }
}
