using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using BrameRo.Utilities.Classes;
using Xunit;

namespace BrameRo.Tests.Net
{
    public class ProfileTests
    {
        /// <summary>
        /// Answers one profile request on 127.0.0.1 with the given membership, then the picture.
        /// </summary>
        static string Serve(string member)
        {
            // A free port is found the same way as in the download tests.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            // The picture address points back at this server, so loading the profile makes a
            // second request.
            string profile = "<profile><username>storm</username><status>Chasing</status><points>150</points><rank>Gold</rank>" +
                "<ranklevel>2</ranklevel><picture>" + url + "picture.png</picture><latitude>35.5</latitude>" +
                "<longitude>-97.5</longitude><member>" + member + "</member><trialexpires>2030-01-31</trialexpires></profile>";
            new Thread(delegate()
            {
                // Exactly two requests are answered: the profile, then the picture. Any path other
                // than /profile gets the text "picture". The listener closes after these two, so a
                // third request gets no answer.
                for (int i = 0; i < 2; i++)
                {
                    HttpListenerContext context = listener.GetContext();
                    byte[] body = Encoding.UTF8.GetBytes(context.Request.Url.AbsolutePath == "/profile" ? profile : "picture");
                    // Each answer closes its connection instead of leaving it open to a listener
                    // that is about to close.
                    context.Response.KeepAlive = false;
                    context.Response.ContentLength64 = body.Length;
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
                listener.Close();
            }) { IsBackground = true }.Start();
            return url + "profile";
        }

        [Fact]
        public void ProfileIsReadAndATrialMemberStaysATrialUser()
        {
            Profile profile = new Profile(Serve("trial"));
            bool updated = false;
            profile.ProfileUpdated += delegate { updated = true; };

            profile.LoadProfile(null);

            Assert.True(updated);
            Assert.True(profile.IsTrialUser);
            Assert.Equal(new DateTime(2030, 1, 31), profile.TrialExpires);
            Assert.Equal("storm", profile.UserName);
            Assert.Equal("Gold", profile.Rank);
            Assert.Equal(2, profile.RankLevel);
            Assert.Equal(35.5, profile.Position.Latitude);
            // Picture is a local file path holding the downloaded body.
            Assert.Equal("picture", File.ReadAllText(profile.Picture));
        }

        [Fact]
        public void OnlyAnotherMembershipEndsTheTrial()
        {
            Profile paid = new Profile(Serve("gold"));
            paid.LoadProfile(null);
            Assert.False(paid.IsTrialUser);

            // An answer that cannot be read leaves the member a trial user.
            Profile unreachable = new Profile("http://127.0.0.1:1/profile");
            unreachable.LoadProfile(null);
            Assert.True(unreachable.IsTrialUser);
        }
    }
}
