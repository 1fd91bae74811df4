// Stand-in for the ZaldeLix CAD program's API (its database services); not part of the editor.
namespace EvnoTec.ZaldeLix.DatabaseServices
{
    /// <summary>The program's database services, there once the program has started.</summary>
    public class HostApplicationServices
    {
        private static readonly HostApplicationServices sCurrent = new HostApplicationServices();

        /// <summary>The running program's services (the stand-in is always running).</summary>
        public static HostApplicationServices Current
        {
            get { return sCurrent; }
        }
    }
}
