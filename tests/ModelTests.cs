/*
 * Checks that CommonSettings keep their clock and variable list through XmlSerializer, that a
 * missing clock attribute reads back as its default, and the text that ScopeInfo and CpuInfo
 * print.
 */
using System.IO;
using System.Xml.Serialization;
using BrabeLia.Scope.Common;
using BrabeLia.Scope.Devices.ScopeBox;
using BrabeLia.Scope.ScopeApp.Common.Models;
using Xunit;

namespace BrabeLia.Scope.Tests
{
    public class ModelTests
    {
        readonly XmlSerializer serializer = new XmlSerializer(typeof(CommonSettings));

        [Fact]
        public void CommonSettingsSurviveAnXmlRoundTrip()
        {
            CommonSettings settings = new CommonSettings();
            // 16000000 differs from the 8000000 default that the next test expects, so reading it
            // back proves the value was written.
            settings.Communication.ScopeBaseClock = 16000000;
            settings.VariableInfos.Add(new ScopeExtendedVariableInfo { ActualName = "speed", Writable = true, Scale = 10, ActualType = ScopeDataType.UInt16, Address = 0x20 });
            StringWriter writer = new StringWriter();

            serializer.Serialize(writer, settings);
            CommonSettings read = (CommonSettings)serializer.Deserialize(new StringReader(writer.ToString()));

            Assert.Equal(16000000, read.Communication.ScopeBaseClock);
            ScopeExtendedVariableInfo info = Assert.Single(read.VariableInfos);
            // Readable was never set, so false here shows that the default survives alongside the
            // fields that were set.
            Assert.Equal(("speed", true, false, 10d, ScopeDataType.UInt16, 0x20), (info.ActualName, info.Writable, info.Readable, info.Scale, info.ActualType, info.Address));
        }

        [Fact]
        public void MissingClockAttributeGivesTheDefault()
        {
            // The Communication element has no attributes, so ScopeBaseClock comes from its
            // default.
            CommonSettings read = (CommonSettings)serializer.Deserialize(new StringReader("<CommonSettings><Communication /></CommonSettings>"));

            Assert.Equal(8000000, read.Communication.ScopeBaseClock);
        }

        [Fact]
        public void InfoSummariesPrintEachField()
        {
            // Each number sits in its own place in the expected text, so a swapped field would
            // show.
            ScopeInfo scope = new ScopeInfo { ScopeName = "Box", HardwareModelNumber = 3, HardwareVersion = 4, SoftwareMajorVersion = 2, SoftwareMinorVersion = 5 };
            CpuInfo cpu = new CpuInfo { CpuName = "RX", LibraryMajorVersion = 1, LibraryMinorVersion = 7 };

            Assert.Equal("Scope: Box, Hardware: Model 3 Ver.4, Software: Ver.2.5", scope.ToString());
            Assert.Equal("CPU: RX, Library: Ver.1.7", cpu.ToString());
        }
    }
}
