/*
 * Runs the Loading scene: console commands offline, guest and email logins against GameServer, and
 * the two help links. It also covers a failed connect through a local HTTP listener, the release
 * check, and a server push that swaps the saved uuid. Logins are waited for through the "result=0"
 * log line or the MainMenu object appearing.
 */
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using NetProto.Api;
using NetProto.Proto;
using UnityEngine;
using Xunit;

public class LoadingTests : GameTest
{
    [Fact]
    public void J1_Start_console_shows_types_and_clicks()
    {
        Settings.OFFLINE_MODE = true;
        Load("Loading");
        // show lists the scene root with its children indented below it.
        Assert.Contains("\nLoading\n  loading", "\n" + Do("show"));
        Assert.Equal("no such object: Loading/Nowhere\n", Do("show Loading/Nowhere"));
        Do("type Loading/Login Dialog/Email InputField me@example.com");
        Assert.Equal("me@example.com", Get<UnityEngine.UI.InputField>("Loading/Login Dialog/Email InputField").text);
        Do("click Loading/Login Dialog/Support Button");
        // The first click leaves the button inactive, so the console turns the second one down.
        Assert.StartsWith("inactive:", Do("click Loading/Login Dialog/Support Button"));
    }

    [Fact]
    public void J2_Guest_login_keeps_the_account_while_the_uuid_is_saved()
    {
        LoginAsGuest();
        uint uid = Settings.Uid;
        Assert.Equal(Me.uuid, Settings.Uuid);
        // Loading again with the uuid saved logs back into the same account.
        Load("Loading");
        Until(() => Find("MainMenu") != null);
        Assert.Equal(uid, Settings.Uid);
        Assert.Contains("result=0", output.ToString());
    }

    [Fact]
    public void J3_Email_login_wrong_password_then_right_then_guest()
    {
        StartServer();
        Account a;
        // NewAccount changes the account list, so it runs under the gate.
        lock (server.gate) a = server.NewAccount("Mail", 1000);
        a.email = "mail@example.com";
        a.password = "secret";
        Settings.LoginMethod = 1;
        Settings.Email = a.email;
        // With LoginMethod 1 the dialog comes up prefilled with the saved email. Logging in with
        // the wrong saved password fails with the mismatch message.
        Settings.Password = "wrong";
        Load("Loading");
        Until(() => output.ToString().Contains("result=0"));
        Assert.Equal(a.email, Get<UnityEngine.UI.InputField>("Loading/Login Dialog/Email InputField").text);
        Do("click Loading/Login Dialog/Login Button");
        Until(() => Text("Loading/Login Dialog/Info Text") == "email not exist or password mismatch..." && Active("Loading/Login Dialog"));
        Do("type Loading/Login Dialog/Password InputField secret");
        Do("click Loading/Login Dialog/Login Button");
        Until(() => Find("MainMenu") != null);
        Assert.Equal(a.uid, Settings.Uid);
        // The password must never reach the prefs file.
        Assert.DoesNotContain(a.password, System.IO.File.ReadAllText(PlayerPrefs.File));

        // Reloading logs result=0 again. Waiting for a count above the earlier one keeps the old
        // line from satisfying the wait.
        int agentLists = Logged("result=0");
        Load("Loading");
        Until(() => Logged("result=0") > agentLists);
        Do("click Loading/Login Dialog/Guest Button");
        Until(() => Find("MainMenu") != null);
        // Guest login leaves the email account and switches the method back to 0.
        Assert.NotEqual(a.uid, Settings.Uid);
        Assert.Equal(0, Settings.LoginMethod);
    }

    [Fact]
    public void J4_Forgot_and_Support_open_their_urls()
    {
        Settings.OFFLINE_MODE = true;
        Load("Loading");
        Do("click Loading/Login Dialog/Forgot Button");
        Load("Loading");
        Do("click Loading/Login Dialog/Support Button");
        Assert.Contains("[OpenURL] http://account.alvivan.example/forgot", output.ToString());
        Assert.Contains("[OpenURL] mailto:support@alvivan.example", output.ToString());
    }

    [Fact]
    public void J5_Connection_failure_asks_to_try_again_and_No_quits()
    {
        // Answers every request with result 0 and a server list holding the loopback address. No
        // game server is started, so the connect that follows fails.
        var agents = new HttpListener();
        agents.Prefixes.Add("http://127.0.0.1:50021/");
        agents.Start();
        Task.Run(() =>
        {
            while (agents.IsListening)
            {
                HttpListenerContext c = agents.GetContext();
                c.Response.OutputStream.Write(Encoding.UTF8.GetBytes("{\"result\":0,\"server\":[\"127.0.0.1\"]}"));
                c.Response.Close();
            }
        });
        Settings.API_URL = "http://127.0.0.1:50021/v1";
        try
        {
            Load("Loading");
            Until(() => Text("Loading/Quit Dialog/bg2/Message Text") == "Connect to server failed, , try again?");
            // Yes hides the dialog and retries. The retry fails the same way, and the dialog comes
            // back.
            Do("click Loading/Quit Dialog/Yes Button");
            Assert.False(Active("Loading/Quit Dialog"));
            Until(() => Active("Loading/Quit Dialog"));
            Do("click Loading/Quit Dialog/No Button");
            Assert.True(EngineLoop.QuitRequested);
        }
        finally
        {
            // Stops the listener whether or not the asserts passed, freeing the port.
            agents.Stop();
        }
    }

    [Fact]
    public void J6_Release_build_with_debug_mode_quits()
    {
        Settings.RELEASE = Settings.DEBUG_MODE = Settings.OFFLINE_MODE = true;
        Load("Loading");
        // One more frame lets the release check run and ask to quit.
        EngineLoop.Frame();
        Assert.True(EngineLoop.QuitRequested);
        Assert.Contains("[Error] Release check failed", output.ToString());
    }

    [Fact]
    public void J7_Replace_profile_replaces_the_saved_uuid()
    {
        LoginAsGuest();
        // The push goes out on the single open session. Single throws if more than one is open.
        lock (server.gate) server.sessions.Single().Send(ENetMsgId.mgr_replace_profile_ack, new replace_profile_info { uuid = "replaced-uuid" });
        Until(() => Settings.Uuid == "replaced-uuid");
    }
}
