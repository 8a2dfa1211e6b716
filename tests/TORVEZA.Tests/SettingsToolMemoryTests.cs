/*
 * Exercises CameraMemoryData and CommonFunc on named shared memory: a channel-to-id map is written
 * through one handle and read through a second handle opened by the same name, with each access
 * bracketed by LockGlobalMutex and ReleaseLockGlobalMutex. Each test builds a fresh GUID-prefixed
 * name, so runs never share a memory block or a mutex. The last test round-trips the settings
 * tool's start-up data through SerializeHelper's binary format and checks that the non-generic
 * overload refuses a different type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Lorvolin.Bus.AdminConsole.AcWpfControl;
using Plugin.Common;
using TORVEZA.Common;
using Xunit;

namespace TORVEZA.Tests
{
    /// <summary>
    /// The settings tool's channel-to-process map in named shared memory, guarded by the global mutex
    /// (ShellViewModel.OpenGarsaVikConfigurationToolProcess / ClearGarsaVikAdvancedSettingsDicMemory),
    /// and the tool's binary-serialized start-up data.
    /// </summary>
    public class SettingsToolMemoryTests
    {
        /// <summary>
        /// The "N" format gives 32 hex digits without hyphens, placed before the shared key suffix,
        /// so each test gets its own memory and mutex names.
        /// </summary>
        private static string MemoryName() => Guid.NewGuid().ToString("N") + Consts.STR_MEMORY_KEY;

        [Fact]
        public void ChannelMapRoundTripsThroughNamedMemoryUnderGlobalMutex()
        {
            string name = MemoryName();
            var first = new CameraMemoryData();
            // The block is sized from TotalSize so the serialized map fits; the second handle
            // passes the same size for the same name.
            using (var memory = CommonFunc.CreateOrOpenMemory(name, first.TotalSize))
            {
                first.ChannelIdDic.Add(CameraChannelNoT.No1, 1234);
                first.ChannelIdDic.Add(CameraChannelNoT.Panorama, 5678);
                // Every lock is paired with a release right after the memory access, so the next
                // handle's lock does not wait on this one.
                var mutex = CommonFunc.LockGlobalMutex(name);
                first.SaveData(memory);
                CommonFunc.ReleaseLockGlobalMutex(mutex);

                // A second handle opened by name sees the same block.
                var second = new CameraMemoryData();
                using (var other = CommonFunc.CreateOrOpenMemory(name, second.TotalSize))
                {
                    mutex = CommonFunc.LockGlobalMutex(name);
                    second.ReadData(other);
                    CommonFunc.ReleaseLockGlobalMutex(mutex);
                }
                // Assert.Equal on the dictionaries compares their key and value pairs.
                Assert.Equal(first.ChannelIdDic, second.ChannelIdDic);
            }
        }

        [Fact]
        public void RemovedChannelIsGoneAfterSaveAndReadClearsOldEntries()
        {
            // Clean-up when one tool exits: read, remove its channel, save back; the others stay.
            string name = MemoryName();
            var data = new CameraMemoryData();
            using (var memory = CommonFunc.CreateOrOpenMemory(name, data.TotalSize))
            {
                data.ChannelIdDic.Add(CameraChannelNoT.No1, 11);
                data.ChannelIdDic.Add(CameraChannelNoT.No2, 22);
                data.ChannelIdDic.Add(CameraChannelNoT.No3, 33);
                data.SaveData(memory);

                var reader = new CameraMemoryData();
                // This preloaded No4 entry must be dropped by ReadData, which shows that reading
                // replaces the map instead of merging into it.
                reader.ChannelIdDic.Add(CameraChannelNoT.No4, 44);
                reader.ReadData(memory);
                reader.ChannelIdDic.Remove(CameraChannelNoT.No2);
                reader.SaveData(memory);

                reader.ReadData(memory);
                // Only No1 and No3 remain, in this order, after removing No2 and saving; No4 from
                // before the first read is gone.
                Assert.Equal(new[] { CameraChannelNoT.No1, CameraChannelNoT.No3 }, reader.ChannelIdDic.Keys.ToArray());
                Assert.Equal(33, reader.ChannelIdDic[CameraChannelNoT.No3]);
            }
        }

        [Fact]
        public async Task GlobalMutexBlocksAnotherThreadUntilReleased()
        {
            string name = MemoryName();
            var mutex = CommonFunc.LockGlobalMutex(name);
            // The task locks and releases the same name, so it can finish only once this thread
            // has released the mutex.
            var other = Task.Run(() => CommonFunc.ReleaseLockGlobalMutex(CommonFunc.LockGlobalMutex(name)));
            // The 300 ms pause gives the task time to reach its wait; if it is still incomplete
            // afterwards, it is blocked on the mutex.
            Thread.Sleep(300);
            Assert.False(other.IsCompleted);
            CommonFunc.ReleaseLockGlobalMutex(mutex);
            // The 5 s delay turns a hang into a failed assertion instead of a test that never
            // ends.
            Assert.Same(other, await Task.WhenAny(other, Task.Delay(5000)));
        }

        [Fact]
        public void SaveDataToMemoryWritesTheCloseFlag()
        {
            string name = MemoryName() + "Close";
            // The block is exactly as long as the value string; the second write overwrites the
            // first from offset 0, so byte 0 holds what the value writes, which must be the
            // character '0'.
            using (var memory = CommonFunc.CreateOrOpenMemory(name, Consts.STR_MEMORY_CLOSE_OFF_VALUE.Length))
            {
                CommonFunc.SaveDataToMemory(memory, Consts.STR_MEMORY_CLOSE_OFF_KEY, name);
                CommonFunc.SaveDataToMemory(memory, Consts.STR_MEMORY_CLOSE_OFF_VALUE, name);
                using (var accessor = memory.CreateViewAccessor(0, 1))
                {
                    Assert.Equal((byte)'0', accessor.ReadByte(0));
                }
            }
        }

        [Fact]
        public void StartUpDataReadsBackAndOtherTypesAreRefused()
        {
            var startUp = new GarsaVikConfigurationToolStartUpClass { IpAddress = "127.0.0.1", MacAddress = "02-00-00-00-00-01", ChannelNo = 2, OptionDataClass = new OptionDataClass { Language = 1 } };

            var read = SerializeHelper.DeserializeWithBinary<GarsaVikConfigurationToolStartUpClass>(SerializeHelper.SerializeToBinary(startUp));

            Assert.Equal("02-00-00-00-00-01", read.MacAddress);
            Assert.Equal(2, read.ChannelNo);
            Assert.Equal(1, read.OptionDataClass.Language);
            // MenuUsedList is compared by the sequence of MenuID values, whatever the
            // OptionDataClass constructor fills it with.
            Assert.Equal(startUp.OptionDataClass.MenuUsedList.Select(m => m.MenuID), read.OptionDataClass.MenuUsedList.Select(m => m.MenuID));
            // A List<string> serializes without error, but the non-generic DeserializeWithBinary
            // throws SerializationException for a type it does not accept.
            Assert.Throws<SerializationException>(() => SerializeHelper.DeserializeWithBinary(SerializeHelper.SerializeToBinary(new List<string> { "camera" })));
        }
    }
}
