/*
 * Message carrying the camera collection after login, plus flags for changed options and for
 * showing the model type.
 */
using Plugin.Model;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

namespace Plugin.Message
{
    public class SendUserLoginResultDataEvent
    {
        public ObservableCollection<WPFLantedorCamera> UserLoginResultData { get; set; }
        public bool IsOptionChanged { get; set; }
        public bool ShowModelType { get; set; }
    }
}
