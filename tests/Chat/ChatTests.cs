using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using BrameRo.Classes;
using BrameRo.Controls;
using BrameRo.Forms;
using BrameRo.Properties;
using BrameRo.Tests.MainWindow;
using BrameRo.Utilities;
using BrameRo.Utilities.Classes;
using DevComponents.DotNetBar;
using jabber;
using jabber.client;
using jabber.connection;
using jabber.protocol.client;
using TatukGIS_DK;
using Xunit;

namespace BrameRo.Tests.Chat
{
    /// <summary>
    /// Chat against the local prosody (started here with the project's script when 127.0.0.1:5222
    /// does not answer, and stopped afterwards). One member is the main program, signed in as a
    /// paid member by a profile this test serves; the other is a client of the jabber-net
    /// stand-in, which reads what it receives with the program's ChatMessage.
    /// </summary>
    public class ChatTests
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static object Get(object o, string field)
        {
            // Private fields declared on a base class are not found this way; the field must be
            // declared on the object's own type.
            return o.GetType().GetField(field, Any).GetValue(o);
        }

        static void Call(object o, string method, params object[] args)
        {
            o.GetType().GetMethod(method, Any).Invoke(o, args);
        }

        /// <summary>
        /// The other member: registers its account at the first login, then enters the room.
        /// </summary>
        sealed class Member
        {
            public readonly JabberClient Client = new JabberClient(new Container());
            public readonly List<ChatMessage> Received = new List<ChatMessage>();
            public readonly List<Presence> Presences = new List<Presence>();
            public Room Room;

            public Member(string user, string room)
            {
                ConferenceManager conference = new ConferenceManager();
                conference.Stream = Client;
                Client.User = user;
                Client.Password = "secret";
                Client.Server = "127.0.0.1";
                // The first login fails because the account does not exist yet, so it is
                // registered with the same name and password.
                Client.OnAuthError += delegate { Client.Register(new JID(user, Client.Server, null)); };
                // Reconnecting after registration logs in with the new account; OnAuthenticate
                // then enters the room.
                Client.OnRegistered += delegate { Client.Close(); Client.Connect(); };
                Client.OnAuthenticate += delegate
                {
                    // The room nickname is the user name, which is why members are matched on
                    // JID.Resource.
                    Room = conference.GetRoom(new JID(room, "conference.127.0.0.1", user));
                    Room.DefaultConfig = true;
                    Room.Join();
                };
                // These handlers run on the client's thread while the test thread reads the lists,
                // hence the locks.
                Client.OnMessage += delegate(object s, jabber.protocol.client.Message m) { lock (Received) Received.Add(new ChatMessage(m)); };
                Client.OnPresence += delegate(object s, Presence p) { lock (Presences) Presences.Add(p); };
                Client.Connect();
            }

            public ChatMessage Got(ChatActivity activity, string from)
            {
                // This returns the latest matching message, or null until one has arrived.
                lock (Received) return Received.LastOrDefault(m => m.Activity == activity && m.From == from);
            }
        }

        static void Wait(Func<bool> done, string what)
        {
            // The wait is 300 × 100 ms = 30 s, then one more check so a finish on the last sleep
            // still passes.
            for (int i = 0; i < 300 && !done(); i++) Thread.Sleep(100);
            Assert.True(done(), what);
        }

        /// <summary>
        /// Runs the project's start script in a folder of its own; the server's pid file when this
        /// call started it, null when one already answered.
        /// </summary>
        static string StartProsody()
        {
            // Each call gets a new folder; the failure message points to it for the server's
            // output.
            string dir = Path.Combine(Path.GetTempPath(), "ChatTests-prosody-" + Guid.NewGuid().ToString("N"));
            string script = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../stubs/JabberNet/start-prosody.sh"));
            using (Process p = Process.Start(new ProcessStartInfo("/bin/bash", "\"" + script + "\" \"" + dir + "\"") { UseShellExecute = false }))
            {
                p.WaitForExit();
                Assert.True(p.ExitCode == 0, "prosody did not start; see " + dir);
            }
            string pid = Path.Combine(dir, "prosody.pid");
            // The pid file is there only when this call started the server; the finally block
            // kills only that one.
            return File.Exists(pid) ? pid : null;
        }

        /// <summary>
        /// Answers every profile request with a paid (not trial) member; the address of the profile.
        /// </summary>
        static HttpListener ServeProfile(out string url)
        {
            // Port 0 lets the system pick a free port; the probe is stopped so the HttpListener
            // can take it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string prefix = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            new Thread(delegate()
            {
                try
                {
                    while (true)
                    {
                        HttpListenerContext c = listener.GetContext();
                        // The requested user name is echoed back, and "gold" membership makes the
                        // program treat the user as paid, not trial.
                        byte[] body = Encoding.UTF8.GetBytes("<profile><username>" + c.Request.QueryString["user"] +
                            "</username><status>Chasing</status><points>1500</points><rank>Gold</rank><ranklevel>2</ranklevel><member>gold</member></profile>");
                        c.Response.OutputStream.Write(body, 0, body.Length);
                        c.Response.Close();
                    }
                }
                catch (Exception)
                {
                    // The listener was closed.
                }
            }) { IsBackground = true }.Start();
            // The program fills {0} with the user name.
            url = prefix + "profile?user={0}";
            return listener;
        }

        static IEnumerable<IXGIS_Shape> Shapes(Main main, string layer)
        {
            var lv = (IXGIS_LayerVector)main.ActiveMap.GISEngine.Get(layer);
            // Until the layer exists nothing is yielded, so a polling step answers false and is
            // retried.
            if (lv == null) yield break;
            // The whole-world extent lists every shape in the layer.
            for (lv.MoveFirst(new XGIS_ExtentClass { XMin = -180, YMin = -90, XMax = 180, YMax = 90 }, "", null, "", true); !lv.Eof(); lv.MoveNext())
                yield return lv.Shape();
        }

        [Fact]
        public void TwoMembersRegisterJoinTalkShareAndLeave()
        {
            // A fresh 8-character suffix makes the accounts and the room new even on a server that
            // was already running, so the first login always registers.
            string id = Guid.NewGuid().ToString("N").Substring(0, 8);
            string me = "a" + id, other = "b" + id, room = "room" + id;
            Settings s = Settings.Default;
            // These are put back and saved in the finally block.
            string[] old = { s.Username, s.CommunityGetProfileUrl, s.LastChatRoom };
            string pid = null, profileUrl;
            HttpListener profiles = null;
            Member b = null;
            try
            {
                pid = StartProsody();
                profiles = ServeProfile(out profileUrl);
                b = new Member(other, room);
                // The other member creates the room first, so it is in the list the program shows.
                Wait(() => b.Room != null && b.Room.IsParticipating, "the other member did not log in and open the room");
                s.Username = me;
                s.CommunityGetProfileUrl = profileUrl;
                s.LastChatRoom = "";

                ChatDialog dialog = null;
                // JabberMembers is null until the program has joined a room.
                Func<List<JID>> members = () => dialog.JabberMembers ?? new List<JID>();
                Func<string> conversation = () => dialog.Conversation;
                // The "&" checks that the title survives XML escaping on the way out.
                var marker = new Marker(35.25, -97.75) { Title = "Hail & wind", Icon = "FlagRed", IconSize = "24 24", Info = "2 in" };

                MainRunner.Run(IOUtility.GetStarterMapFileName(),
                    // Behind the trial check: the served profile is a paid member's.
                    main => main.ActiveMap != null && !main.UserProfile.IsTrialUser,
                    main =>
                    {
                        dialog = (ChatDialog)Get(main.chatDialogForm, "chatDialog1");
                        ((ButtonItem)Get(main, "teamCollaborateChatButton")).RaiseClick();
                        return true;
                    },
                    // A new account is registered, then logged in; the first login lists the rooms.
                    main =>
                    {
                        ChatRoomsForm form = Application.OpenForms.OfType<ChatRoomsForm>().FirstOrDefault(f => f.Visible);
                        // The second column of the rooms list holds the room name.
                        ListViewItem item = form == null ? null : ((ListView)Get(form, "RoomsListView")).Items.Cast<ListViewItem>()
                            .FirstOrDefault(i => i.SubItems.Count > 1 && i.SubItems[1].Text == room);
                        if (item == null) return false;
                        Assert.Contains("Registered.", conversation());
                        item.Selected = true;
                        Call(form, "JoinButton_Click", form, EventArgs.Empty);
                        return true;
                    },
                    // Joined: the other member hears the join and the shared position.
                    main => b.Got(ChatActivity.Join, me) != null && b.Got(ChatActivity.Position, me) != null
                        && members().Any(j => j.Resource == other),
                    main =>
                    {
                        Assert.Contains("Logged in.", conversation());
                        Assert.NotNull(b.Got(ChatActivity.Position, me).Position);
                        Assert.Equal(room, b.Got(ChatActivity.Join, me).Room);
                        Control entry = (Control)Get(dialog, "textEntry1");
                        entry.Text = "hello b & co";
                        Call(dialog, "textEntry1_Submit");
                        ((ButtonItem)Get(main, "teamCollaborateShareViewButton")).RaiseClick();
                        ((Delegate)typeof(Map).GetField("MarkerAdded", Any).GetValue(main.ActiveMap)).DynamicInvoke(marker);
                        return true;
                    },
                    main => b.Got(ChatActivity.Message, me) != null && b.Got(ChatActivity.Extent, me) != null && b.Got(ChatActivity.Marker, me) != null,
                    main =>
                    {
                        // What the program sent arrives as it was meant.
                        Assert.Equal("hello b & co", FormatUtility.UnescapeXml(b.Got(ChatActivity.Message, me).Message));
                        // Views are compared to 6 decimal places.
                        IXGIS_Extent sent = b.Got(ChatActivity.Extent, me).Extent, shown = main.ActiveMap.GISEngine.VisibleExtent;
                        Assert.Equal(shown.XMin, sent.XMin, 6);
                        Assert.Equal(shown.YMax, sent.YMax, 6);
                        Marker got = b.Got(ChatActivity.Marker, me).Marker;
                        Assert.Equal(new object[] { "Hail & wind", "FlagRed", "2 in", 35.25, -97.75 },
                            new object[] { got.Title, got.Icon, got.Info, got.Position.Latitude, got.Position.Longitude });
                        // This extent has its centre at ((-101.5 + -99.5) / 2, (33.5 + 34.5) / 2)
                        // = (-100.5, 34.0), which the map must show after the click.
                        b.Room.PublicMessage("<extent>-101.5,33.5 -99.5,34.5</extent>");
                        return true;
                    },
                    // The other member's view: its line in the conversation moves the map when clicked.
                    main =>
                    {
                        object text = Get(dialog, "scrollingText1");
                        ChatMessage shared = ((List<ChatMessage>)Get(text, "_chatMessages")).LastOrDefault(m => m.Activity == ChatActivity.Extent && m.From == other);
                        ChatHotspot spot = ((IList)Get(text, "_hotspots")).Cast<ChatHotspot>().FirstOrDefault(h => shared != null && h.Extent == shared.Extent);
                        if (spot == null) return false;
                        var r = spot.HotspotRect;
                        // The click lands in the middle of the hotspot's rectangle.
                        Call(text, "ScrollingText_MouseUp", text, new MouseEventArgs(MouseButtons.Left, 1, (int)(r.X + r.Width / 2), (int)(r.Y + r.Height / 2), 0));
                        IXGIS_Extent shown = main.ActiveMap.GISEngine.VisibleExtent;
                        Assert.Equal(-100.5, (shown.XMin + shown.XMax) / 2, 6);
                        Assert.Equal(34.0, (shown.YMin + shown.YMax) / 2, 6);
                        // The whole shared extent must be visible, with 1e-9 of slack for
                        // rounding.
                        Assert.True(shown.XMin <= -101.5 + 1e-9 && shown.YMax >= 34.5 - 1e-9, "the shared view is not shown whole");

                        b.Room.PublicMessage("hello a");
                        b.Room.PublicMessage("<marker title=\"Tornado\" icon=\"FlagBlue\" size=\"24 24\">-98.5,34.25</marker>");
                        b.Room.PublicMessage("<position status=\"Chasing\" direction=\"-1\" rank=\"Gold\" level=\"2\">-98.25,34.5</position>");
                        return true;
                    },
                    // Its message, marker and position (sent last) reach the conversation and the map.
                    main =>
                    {
                        // The step polls on the position, sent last; the message and marker are
                        // then asserted without waiting.
                        IXGIS_Shape shape = Shapes(main, "_TeamPositions").FirstOrDefault(p => (string)p.GetField("User") == other);
                        if (shape == null) return false;
                        Assert.Equal(new[] { -98.25, 34.5 }, new[] { shape.Centroid().X, shape.Centroid().Y });
                        Assert.Contains("hello a", conversation());
                        Assert.Contains(Shapes(main, "_TeamMarkers"), m => (string)m.GetField("Title") == "Tornado");
                        // The leave line is sent before leaving so the program gets it while the
                        // member is still in the room.
                        b.Room.PublicMessage("<leave>" + other + "</leave>");
                        b.Room.Leave("");
                        return true;
                    },
                    // The other member leaves, and comes back.
                    main =>
                    {
                        if (members().Any(j => j.Resource == other)) return false;
                        Assert.Contains("<leave>" + other + "</leave>", conversation());
                        b.Room.Join();
                        return true;
                    },
                    main => b.Room.IsParticipating && members().Any(j => j.Resource == other),
                    // This member logs out: it leaves the room and closes the connection.
                    main =>
                    {
                        ((ButtonItem)Get(main, "teamCollaborateLogoutButton")).RaiseClick();
                        return true;
                    },
                    main =>
                    {
                        lock (b.Presences)
                            if (b.Got(ChatActivity.Leave, me) == null || !b.Presences.Any(p => p.From.Resource == me && p.Type == PresenceType.unavailable))
                                return false;
                        Assert.False(((JabberClient)Get(main, "_jabberClient")).IsAuthenticated);
                        Assert.False(main.chatDialogForm.Visible);
                        return true;
                    });
            }
            finally
            {
                if (b != null) b.Client.Close();
                if (profiles != null) profiles.Close();
                // Only a server this test started is stopped.
                if (pid != null) Process.Start("kill", File.ReadAllText(pid).Trim()).WaitForExit();
                s.Username = old[0];
                s.CommunityGetProfileUrl = old[1];
                s.LastChatRoom = old[2];
                // Save writes back the restored values, not this test's.
                s.Save();
            }
        }
    }
}
