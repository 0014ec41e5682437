/*
 * Copies plugin assemblies into a new folder and checks that PluginController finds, by name, the
 * plugins implementing the named interface. It also checks that loading for another interface name
 * leaves the list empty.
 */
using System;
using System.IO;
using ObriRio.PluginManager;
using Xunit;

namespace ObriRio.Tests
{
    public class PluginManagerTests
    {
        [Fact]
        public void LoadPluginsFindsTheRunnerRegisterPluginsInAFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "obririo-plugins-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            // UtilityClasses is copied along with the three plugins.
            foreach (string dll in new[] { "ObriRio.PluginFrsoRunnerRegister.dll", "ObriRio.PluginFrenchRunnerRegister.dll", "ObriRio.PluginRunnerRegisterSSL.dll", "ObriRio.UtilityClasses.dll" })
                File.Copy(Path.Combine(bin, dll), Path.Combine(folder, dll));

            PluginController controller = new PluginController();
            controller.LoadPlugins(folder, "IPluginRunnerRegister");

            Assert.Equal(new[] { "FrenchRunnerRegister", "FrsoRegister", "SslRunnerRegister" }, controller.GetInterfaceList().Keys);
            Assert.NotNull(controller.GetInterface("SslRunnerRegister"));
            Assert.Null(controller.GetInterface("Unknown"));

            // The second load replaces the first result rather than adding to it.
            controller.LoadPlugins(folder, "ISomethingElse");
            Assert.Empty(controller.GetInterfaceList());
        }
    }
}
