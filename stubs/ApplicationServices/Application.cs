// Stand-in for the ZaldeLix CAD program's API (its application services); not part of the editor.
namespace EvnoTec.ZaldeLix.ApplicationServices
{
    /// <summary>
    /// The program's application object as the editor sees it: it only opens help topics.
    /// Everything else lives in <see cref="Core.Application"/>.
    /// </summary>
    public static class Application
    {
        /// <summary>Opens a help topic; the stand-in has no help viewer, so nothing is shown.</summary>
        public static void InvokeHelp(object owner, string topic)
        {
        }
    }
}
