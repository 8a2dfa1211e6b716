/*
 * Message carrying a camera collection from detection, along with a user name, a password and a
 * ShowModelType flag.
 */
using Plugin.Model;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

namespace Plugin.Message
{
    public class SendDetectResultDataEvent
    {
        public ObservableCollection<WPFLantedorCamera> DetectResultData { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public bool ShowModelType { get; set; }
    }
}
