using System;
using System.Collections.Generic;
using System.IO.MemoryMappedFiles;
using System.Linq;

namespace TORVEZA.Common
{
    /// <summary>
    /// 共有メモリ上のチャンネルNo→設定ツールのプロセスIDの表。
    /// The block has one slot per CameraChannelNoT value, each an Int32 channel number and an Int32
    /// process id; a slot with process id 0 is empty.
    /// </summary>
    public class CameraMemoryData
    {
        private static readonly int SlotCount = Enum.GetValues(typeof(CameraChannelNoT)).Length;

        public Dictionary<CameraChannelNoT, int> ChannelIdDic { get; } = new Dictionary<CameraChannelNoT, int>();

        /// <summary>
        /// 共有メモリのサイズ（固定）
        /// </summary>
        public long TotalSize => SlotCount * 2 * sizeof(int);

        /// <summary>
        /// 共有メモリからChannelIdDicを読み込む。呼び出し側がMutexを持つこと。
        /// </summary>
        /// <param name="memory"></param>
        public void ReadData(MemoryMappedFile memory)
        {
            ChannelIdDic.Clear();
            using (MemoryMappedViewAccessor accessor = memory.CreateViewAccessor(0, TotalSize))
            {
                for (int i = 0; i < SlotCount; i++)
                {
                    int processId = accessor.ReadInt32((2 * i + 1) * sizeof(int));
                    if (processId != 0)
                    {
                        ChannelIdDic[(CameraChannelNoT)accessor.ReadInt32(2 * i * sizeof(int))] = processId;
                    }
                }
            }
        }

        /// <summary>
        /// ChannelIdDicを共有メモリに書き込む（残りのスロットは空にする）。呼び出し側がMutexを持つこと。
        /// </summary>
        /// <param name="memory"></param>
        public void SaveData(MemoryMappedFile memory)
        {
            var items = ChannelIdDic.ToList();
            using (MemoryMappedViewAccessor accessor = memory.CreateViewAccessor(0, TotalSize))
            {
                for (int i = 0; i < SlotCount; i++)
                {
                    accessor.Write(2 * i * sizeof(int), i < items.Count ? (int)items[i].Key : 0);
                    accessor.Write((2 * i + 1) * sizeof(int), i < items.Count ? items[i].Value : 0);
                }
            }
        }
    }
}
