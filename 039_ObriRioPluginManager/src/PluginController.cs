/*
 * Finds, in one folder's DLL files, the types implementing IPluginRunnerRegister and keeps them in
 * a list sorted by short type name. LoadPlugins fills that list, GetInterfaceList exposes it, and
 * GetInterface creates instances from it, so LoadPlugins must run first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace ObriRio.PluginManager
{
  public class PluginController
  {
    private SortedList<string, Type> pluginTypesList;

    public PluginController()
    {
      this.pluginTypesList = new SortedList<string, Type>();
    }

    public void LoadPlugins(string directoryToSearch, string interfaceName)
    {
      // Each call replaces earlier results, and GetInterfaceList hands out this same list object,
      // so callers see it emptied and refilled.
      pluginTypesList.Clear();
      // Only the folder's top level is searched, and a missing folder throws here, outside the
      // per-file catch.
      System.IO.DirectoryInfo directoryInfo = new DirectoryInfo(directoryToSearch);

      // Process the dll files in PluginFolder
      FileInfo[] dllFileNames = directoryInfo.GetFiles("*.dll");
      foreach (FileInfo dllFile in dllFileNames)
      {
        try
        {
          AssemblyName an = AssemblyName.GetAssemblyName(dllFile.FullName);
          Assembly assembly = AppDomain.CurrentDomain.Load(an);
          // We want to get all of the plug-in object types from the assembly.
          Type[] assemblyTypes = assembly.GetTypes();
          // Check each of the types in the assembly.
          foreach (Type theType in assemblyTypes)
          {
            // For every type in the assembly, we want to know what interfaces the type implements.
            Type[] interfaceTypes = theType.GetInterfaces();
            // We loop through each of the interface types that the type implements.
            foreach (Type interfaceType in interfaceTypes)
            {
              // Any other interfaceName adds nothing, leaving the list empty.
              if (interfaceName == "IPluginRunnerRegister" && interfaceType.Equals(typeof(ObriRio.PluginInterfaces.IPluginRunnerRegister)))
              {
                // A second type with the same Name makes Add throw, and the catch then skips the
                // rest of that file's types.
                this.pluginTypesList.Add(theType.Name, theType);
              }
            }
          }
        }
        catch (Exception)
        {
        }
      }
    }
    public SortedList<string, Type> GetInterfaceList()
    {
      return this.pluginTypesList;
    }

    // Get correct instance of the interface object
    public ObriRio.PluginInterfaces.IPluginRunnerRegister GetInterface(string listKey)
    {
      Type pluginType;
      ObriRio.PluginInterfaces.IPluginRunnerRegister pluginInterface = null;
      // An unknown key returns null, and a found type needs a public parameterless constructor.
      if (this.pluginTypesList.TryGetValue(listKey, out pluginType))
      {
        // We've found our interface type!
        pluginInterface = (ObriRio.PluginInterfaces.IPluginRunnerRegister)Activator.CreateInstance(pluginType);
      }
      return pluginInterface;
    }

  }
}
