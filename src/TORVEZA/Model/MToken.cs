/*
 * Holds a token response; the DataMember names bind the access_token, expires_in, token_type and
 * scope keys.
 */
using System.Runtime.Serialization;

namespace TORVEZA.Model
{
    /// <summary>
    /// 用来封装口令信息
    /// </summary>
    [System.Serializable]
    public class MToken
    {
        [DataMember(Name = "access_token")]
        public string access_token { get; set; }
        /// <summary>
        /// Parsed as an integer rather than as text.
        /// </summary>
        [DataMember(Name = "expires_in")]
        public int expires_in { get; set; }
        [DataMember(Name = "token_type")]
        public string token_type { get; set; }
        [DataMember(Name = "scope")]
        public string scope { get; set; }
    }
}
