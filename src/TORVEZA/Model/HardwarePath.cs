/*
 * Plain property classes shaped like a hardware listing. Each MHardware carries identity, address,
 * user name and model strings, a driver path, and parent and self relations. MHardwareArray wraps
 * the list under the key "array". Every value, including enabled and lastModified, is kept as a
 * string.
 */
using System;

namespace TORVEZA.Model
{
    [Serializable]
    class MHardwareTypeId
    {
        public string type { get; set; }
        public string id { get; set; }
    }

    [Serializable]
    class MParent : MHardwareTypeId
    { }

    [Serializable]
    class MSelf : MHardwareTypeId
    { }

    [Serializable]
    class MRelations
    {
        /// <summary>
        /// parent and self each carry a type and an id, the same shape as hardwareDriverPath.
        /// </summary>
        public MParent parent { get; set; }
        public MSelf self { get; set; }
    }

    [Serializable]
    class MHardwarDriverPath : MHardwareTypeId
    { }

    [Serializable]
    class MHardware
    {
        public string displayName { get; set; }
        public string enabled { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public string address { get; set; }
        public string userName { get; set; }
        public string model { get; set; }
        public string lastModified { get; set; }
        public MHardwarDriverPath hardwareDriverPath { get; set; }
        public MRelations relations { get; set; }
    }

    [Serializable]
    class MHardwareArray
    {
        public MHardware[] array { get; set; }
    }
}
