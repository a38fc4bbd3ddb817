using System;
using System.Collections;
using System.Reflection;
using System.Runtime.InteropServices;
using InDesignServer;


namespace Indd2xml_API.Server
{
    /// <summary>
    /// Provides a way to create Wrapper classes for COM objects.
    /// </summary>
    internal class COMInterface
    {   
        /// <summary>
        /// Holds the interface Types from the InDesignServer interop assembly, in the order
        /// GetTypes returned them. GetTypeOfComObject walks this list.
        /// </summary>
        private ArrayList _interfaces = new ArrayList();
   
        public COMInterface()
        {
        }
        
        ~COMInterface()
        {
            _interfaces = null;
        }

        /// <summary>
        /// Forma method LoadInterfaces.
        /// Load every interface type available in InDesignServer interop assemblies.
        /// </summary>
        public void LoadInterfaces()
        {
            Assembly assembly = Assembly.GetAssembly(typeof(InDesignServer.Application));
            ArrayList types = new ArrayList();

            types.AddRange(assembly.GetTypes());

            foreach (Type t in types)
            {
                if (t.IsInterface)
                {
                    _interfaces.Add(t);
                }
            }
        }

        /// <summary>
        /// Returns the type of the COM object passed.
        /// </summary>
        /// <param name="o_COM">A COM object to identify the type of.</param>
        /// <returns>Type of the COM object.</returns>
        public Type GetTypeOfComObject(object o_COM)
        {
            Type type = null;
            // The IUnknown pointer adds a reference, so it is released before returning.
            IntPtr p_Unknown = Marshal.GetIUnknownForObject(o_COM);

            if (p_Unknown == IntPtr.Zero)
            {
                // dispinterface or error
                return null;
            }

            Guid g_GUID;
            IntPtr p;

            // The first interface the object answers to wins. If several match, the result depends
            // on list order, not on which one is most derived.
            foreach (Type t in _interfaces)
            {
                g_GUID = t.GUID;
                Marshal.QueryInterface(p_Unknown, ref g_GUID, out p);

                if (p != IntPtr.Zero)
                {
                    // QueryInterface added a reference on success. Only the match is needed, not
                    // the pointer.
                    Marshal.Release(p);
                    type = t;
                    break;
                }
            }

            Marshal.Release(p_Unknown);
            return type;
        }
    }
}
