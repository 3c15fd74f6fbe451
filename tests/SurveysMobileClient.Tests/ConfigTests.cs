/*
 * Checks that Config, rerun through its type initializer after Config.xml is deleted, writes the
 * six default settings. It also checks that createFile(false) writes the values that were set, and
 * that text with XML markup is loaded back unchanged.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using SurveysMobileClient.Configuration;
using Xunit;

namespace SurveysMobileClient.Tests
{
    public class ConfigTests : Screen
    {
        /// <summary>
        /// Reads the saved settings back as key=value strings, in file order, from every add
        /// element of Config.xml in the program folder.
        /// </summary>
        private static string[] saved()
        {
            return XDocument.Load(Path.Combine(Dir, "Config.xml")).Descendants("add")
                            .Select(a => a.Attribute("key").Value + "=" + a.Attribute("value").Value).ToArray();
        }

        [Fact]
        public void ConfigIsCreatedWithItsDefaultsAndSavesTheValuesSet()
        {
            //First use, as on a new device
            File.Delete(Path.Combine(Dir, "Config.xml"));
            // Running the type initializer again reads the settings as on a first start, so the
            // values set by the Screen constructor give way to the defaults that the assertions
            // expect.
            typeof(Config).TypeInitializer.Invoke(null, null);
            string[] defaults = { "connection=active_sync", "url=", "user=", "dni_user=", "notices=1", "simple=0" };
            Assert.Equal(defaults, saved());
            Assert.Equal(new[] { "active_sync", "", "1", "0" }, new[] { Config.connection, Config.user, Config.notices, Config.simple });

            Config.user = "Luis";
            Config.connection = "wireless";
            Config.createFile(false);
            Assert.Equal(new[] { "connection=wireless", "url=", "user=Luis", "dni_user=", "notices=1", "simple=0" }, saved());

            //Values with XML markup are saved and loaded again as they were
            Config.user = "Luis & Ana <\"López\">";
            Config.createFile(false);
            // Reloading from the file proves that the ampersand, angle brackets and quotes survive
            // the round trip.
            typeof(Config).TypeInitializer.Invoke(null, null);
            Assert.Equal("Luis & Ana <\"López\">", Config.user);
        }
    }
}
