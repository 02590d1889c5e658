/*
 * Runs the suggestion and user proxies against a local HTTP listener on port 8731.
 * ToolbarServiceFixture is a collection fixture: one listener is shared by every test in the
 * "ToolbarService" collection, and those tests do not run in parallel with each other. The fixture
 * starts the listener, then rewrites the proxies' URL settings in memory through reflection; every
 * proxy is created inside a test, after both steps. Dispose closes the listener once the
 * collection finishes.
 */
using System;
using System.Configuration;
using System.Net;
using System.Threading;
using lorroLin.EvroNo;
using ToolbarLib.Toolbar.Suggest.Webservice;
using ToolbarLib.Toolbar.Webservice;
using Xunit;

namespace Tests
{
    // Starts the back end's stand-in, and points the proxies' settings at it. Mono reads settings
    // from the entry assembly's config file, which a test host lacks, so they are set in memory.
    public sealed class ToolbarServiceFixture : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor body, so the listener is already up when
        /// the URLs are set.
        /// </summary>
        readonly HttpListener listener = ToolbarService.Program.Start(8731);

        public ToolbarServiceFixture()
        {
            // The settings class is reached by name through the assembly that holds EvroNo, then
            // through its static Default property.
            ApplicationSettingsBase settings = (ApplicationSettingsBase)typeof(EvroNo).Assembly
                .GetType("ToolbarLib.Properties.Settings").GetProperty("Default").GetValue(null);
            settings["ToolbarLib_Toolbar_Webservice_EvroNo"] = "http://127.0.0.1:8731/toolbar.asmx";
            settings["ToolbarLib_Toolbar_Suggest_Webservice_Service1"] = "http://127.0.0.1:8731/suggest/toolbarsuggest.asmx";
        }

        public void Dispose()
        {
            // Closing the listener frees port 8731 for later runs.
            listener.Close();
        }
    }

    [CollectionDefinition("ToolbarService")]
    public class ToolbarServiceCollection : ICollectionFixture<ToolbarServiceFixture>
    {
    }

    [Collection("ToolbarService")]
    public class ServiceTests
    {
        [Fact]
        public void GetSuggestionsGivesTheWordsThatStartWithTheKeyword()
        {
            Service1 service = new Service1();
            // Only words beginning with the keyword come back, in the order shown; a keyword with
            // no matches gives an empty array.
            Assert.Equal(new[] { "weather", "weather forecast", "weather radar" }, service.GetSuggestions("weath"));
            Assert.Empty(service.GetSuggestions("xyz"));
        }

        [Fact]
        public void GetSuggestionsAsyncRaisesCompletedWithTheResult()
        {
            Service1 service = new Service1();
            string[] result = null;
            Exception error = null;
            ManualResetEvent done = new ManualResetEvent(false);
            // Result is read only when Error is null, so a failed call shows up in error instead
            // of throwing inside the handler.
            service.GetSuggestionsCompleted += (sender, e) =>
            {
                error = e.Error;
                if (error == null) result = e.Result;
                done.Set();
            };
            service.GetSuggestionsAsync("news");
            // The wait is capped at 10 seconds, so a completed event that never fires fails the
            // test instead of hanging it.
            Assert.True(done.WaitOne(10000));
            Assert.Null(error);
            Assert.Equal(new[] { "news", "news today", "newspaper" }, result);
        }

        [Fact]
        public void ConnectUserUIDKeepsTheUserAndItsSettings()
        {
            EvroNo service = new EvroNo();
            // A fresh uid keeps users left on the server from earlier runs out of this test.
            string uid = Guid.NewGuid().ToString();
            User user = service.ConnectUserUID(uid, new User { UID = uid });
            // The same uid returns the same ID, while a different uid creates a new user.
            Assert.Equal(user.ID, service.ConnectUserUID(uid, new User { UID = uid }).ID);
            Assert.NotEqual(user.ID, service.ConnectUserUID("other " + uid, new User()).ID);

            service.UpdateUserSetting(new UserSetting { UserID = user.ID, MainUser = user, Key = "timezone", Value = "100" });
            // The second update to the same key replaces the first, so a single "530" setting
            // remains.
            service.UpdateUserSetting(new UserSetting { UserID = user.ID, MainUser = user, Key = "timezone", Value = "530" });

            UserSetting setting = Assert.Single(service.ConnectUserUID(uid, new User { UID = uid }).UserSettings);
            Assert.Equal("timezone", setting.Key);
            Assert.Equal("530", setting.Value);
        }
    }
}
