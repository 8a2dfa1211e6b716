/*
 * Plain settings holder for a computer, a domain, two user names, a grant type from the wrapper
 * library and a port, with no logic of its own.
 */
using MilestoneSDKWapper;

namespace Plugin.Model
{
    public class StartupData
    {
        public string Computer { get; set; }
        public string Domain { get; set; }
        public string UserName { get; set; }
        public string PCUserName { get; set; }
        public EnumGrantType GrantType { get; set; }
        public int Port { get; set; }
    }
}
