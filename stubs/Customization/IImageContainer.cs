// Stand-in for the ZaldeLix CAD program's API (its customization data model); not part of the editor.
using System;

namespace EvnoTec.ZaldeLix.Customization
{
    /// <summary>Raised when an element's image changes.</summary>
    public delegate void ImageUpdatedEventHandler(object sender, EventArgs e);

    /// <summary>An element that carries images and tells when one changes.</summary>
    public interface IImageContainer
    {
        event ImageUpdatedEventHandler ImageUpdated;
    }
}
