/*
 * One MEF composition container for the whole program. Its catalog holds the program's own
 * assemblies (ObriRio*.dll and the entry program in the program folder), so a class exported in one
 * part is found by the part that asks for it. Parts are shared by default, so one exported object
 * answers every import of its contracts.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Reflection;

namespace ObriRio.UtilityClasses
{
    public static class MEFContainer
    {
        private static readonly object _lock = new object();
        private static CompositionContainer _container;

        private static CompositionContainer Container
        {
            get
            {
                lock (_lock)
                {
                    if (_container == null)
                    {
                        AggregateCatalog catalog = new AggregateCatalog();
                        string folder = AppDomain.CurrentDomain.BaseDirectory;
                        foreach (string file in Directory.GetFiles(folder, "ObriRio*.dll"))
                        {
                            // An assembly whose types can't load here (WPF parts under Mono) exports nothing.
                            try
                            {
                                AssemblyCatalog assemblyCatalog = new AssemblyCatalog(file);
                                foreach (var part in assemblyCatalog.Parts) part.ImportDefinitions.ToArray();
                                catalog.Catalogs.Add(assemblyCatalog);
                            }
                            catch (Exception) { }
                        }

                        Assembly entry = Assembly.GetEntryAssembly();
                        // The program itself, unless the folder catalog above holds it already.
                        if (entry != null && !(Path.GetFileName(entry.Location).StartsWith("ObriRio", StringComparison.OrdinalIgnoreCase)
                            && entry.Location.EndsWith(".dll", StringComparison.OrdinalIgnoreCase)))
                        {
                            catalog.Catalogs.Add(new AssemblyCatalog(entry));
                        }

                        _container = new CompositionContainer(catalog, true);
                    }
                    return _container;
                }
            }
        }

        public static void Initialize()
        {
            Container.GetType();
        }

        public static T GetInstance<T>()
        {
            return Container.GetExportedValue<T>();
        }

        public static void SatisfyImportsOnce(object part)
        {
            Container.SatisfyImportsOnce(part);
        }
    }
}
