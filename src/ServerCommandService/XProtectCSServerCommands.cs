using System.CodeDom.Compiler;
using System.Runtime.Serialization.Json;
using System.Runtime.Serialization;

namespace ServerCommandService
{
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Name = "AuthorizationActionType", Namespace = "http://videoos.net/2/XProtectCSServerCommand")]
    public enum AuthorizationActionType
    {
        [EnumMember()]
        None = 0,
        [EnumMember()]
        LogOn = 1,
    }

    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Name = "EventSource", Namespace = "http://videoos.net/2/XProtectCSServerCommand")]
    public enum EventSource
    {
        
        [EnumMember()]
        Undefined = 0,
        
        [EnumMember()]
        Device = 1,

        [EnumMember()]
        External = 2,

        [EnumMember()]
        Hardware = 3,
        
        [EnumMember()]
        Recorder = 4,
       
        [EnumMember()]
        Server = 5,

        [EnumMember()]
        System = 6,
       
        [EnumMember()]
        Timer = 7,
     
    }
}
