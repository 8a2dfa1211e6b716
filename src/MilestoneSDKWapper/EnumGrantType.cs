/*
 * Defines four grant type values; Unknown is zero, so it is the default for an unset field.
 */
using log4net;
using Plugin.Common;
using TORVEZA.Common;
using TORVEZA.Model;
using System.Collections.Concurrent;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography.X509Certificates;

namespace MilestoneSDKWapper
{
    public enum EnumGrantType { Unknown, Password, DefaultWindowsCredentials, WindowsCredentials };
}
