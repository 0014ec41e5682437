/*
 * Discovers plugin types in the DLLs of one directory and instantiates them on request.
 * LoadPlugins rebuilds a list sorted and keyed by simple type name, GetInterfaceList exposes that
 * same list, and GetInterface creates an instance of a listed type, so LoadPlugins must run first
 * or the list stays empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using ObriRio.PluginInterfaces;

namespace ObriRio.PluginManager
{
    public class PluginController
    {
        private SortedList<string, Type> pluginTypesList;

        public PluginController()
        {
            pluginTypesList = new SortedList<string, Type>();
        }

        public void LoadPlugins(string directoryToSearch, string interfaceName)
        {
            // Clearing first means each call replaces earlier results rather than merging with
            // them.
            this.pluginTypesList.Clear();
            DirectoryInfo dir = new DirectoryInfo(directoryToSearch);
            AssemblyName assemblyName;
            Assembly assembly;
            foreach(FileInfo file in dir.GetFiles("*.dll"))
            {
                try
                {
                    assemblyName = AssemblyName.GetAssemblyName(file.FullName);
                    assembly = AppDomain.CurrentDomain.Load(assemblyName);
                    foreach(Type plugin in assembly.GetTypes())
                    {
                        foreach(Type interf in plugin.GetInterfaces())
                        {
                            // Only the name "IPluginRunnerRegister" matches anything; any other
                            // interfaceName leaves the list empty.
                            switch (interfaceName)
                            {
                                case "IPluginRunnerRegister":
                                    // Add throws on a duplicate type name, and the empty catch
                                    // then skips the rest of that file.
                                    if (interf.Equals(typeof(IPluginRunnerRegister)))
                                        this.pluginTypesList.Add(plugin.Name, plugin);
                                    break;
                            }
                        }
                    }
                }
                catch(Exception) { }                    
            }
        }

        public SortedList<string, Type> GetInterfaceList()
        {
            return this.pluginTypesList;
        }

        public IPluginRunnerRegister GetInterface(string listKey)
        {
            IPluginRunnerRegister toReturn = null;
            Type typeToCreate;

            // An unknown key returns null; CreateInstance needs a public parameterless
            // constructor.
            if (this.pluginTypesList.TryGetValue(listKey, out typeToCreate))
            {
                toReturn = (IPluginRunnerRegister)Activator.CreateInstance(typeToCreate);
            }

            return toReturn;
        }

    }
}
