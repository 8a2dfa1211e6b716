using System;
using System.Collections.Generic;
using System.IO.MemoryMappedFiles;

namespace TORVEZA.Common
{
    public class CameraMemoryData
    {
        public Dictionary<CameraChannelNoT, int> ChannelIdDic { get; } = new Dictionary<CameraChannelNoT, int>();

        public long TotalSize => throw new NotImplementedException();

        public void ReadData(MemoryMappedFile memory) => throw new NotImplementedException();

        public void SaveData(MemoryMappedFile memory) => throw new NotImplementedException();
    }
}
