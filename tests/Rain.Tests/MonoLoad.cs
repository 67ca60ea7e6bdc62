using System;
using System.Net;
using System.Runtime.CompilerServices;

namespace Rain.Tests
{
    /// <summary>
    /// Under Mono the first method that names ThisAddIn fails to compile (its WPF-typed fields
    /// cannot load); after that, methods that name it compile. Each test class that reaches code
    /// naming ThisAddIn or Globals takes that first failure here, before anything else, once
    /// Globals (whose static fields name ThisAddIn) is loaded: loaded after it, Globals fails too.
    /// </summary>
    internal static class MonoLoad
    {
        internal static void Prime()
        {
            // AngleSharp registers the code-pages encoding provider, whose default code page Mono
            // reads through a Windows call that it lacks; HttpListener's request parser looks its
            // encodings up once, so that happens here, before any test parses HTML.
            RuntimeHelpers.RunClassConstructor(typeof(HttpListener).Assembly.GetType("System.Net.HttpListenerRequestUriBuilder").TypeHandle);
            try { LoadGlobals(); }
            catch (TypeLoadException) { }
            try { NameThisAddIn(); }
            catch (TypeLoadException) { }
        }

        private static void LoadGlobals()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Globals).TypeHandle);
        }

        private static void NameThisAddIn()
        {
            RuntimeHelpers.RunClassConstructor(typeof(ThisAddIn).TypeHandle);
        }
    }
}
