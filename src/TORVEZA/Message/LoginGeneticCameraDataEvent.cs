using System.Collections.ObjectModel;
using Plugin.Model;

namespace TORVEZA.Message
{
    /// <summary>
    /// The cameras the Lantedor server listed, for the main window.
    /// </summary>
    public class LoginGeneticCameraDataEvent
    {
        public ObservableCollection<WPFLantedorCamera> CameraDatas { get; set; }
    }
}
