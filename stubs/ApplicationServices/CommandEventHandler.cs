// Stand-in for the ZaldeLix CAD program's API (its application services); not part of the editor.
namespace EvnoTec.ZaldeLix.ApplicationServices
{
    /// <summary>Handles a command event.</summary>
    public delegate void CommandEventHandler(object sender, CommandEventArgs e);
}
