/*
 * This test writes a small command XML file to a temporary path, loads it with LoadList, and
 * checks the attributes and parameters of each command before deleting the file.
 */
using System.IO;
using Xunit;

namespace Quaretix.ValleTra.Utils.CSSParser.Tests {
    public class CssUpdateCommandTests {

        [Fact]
        public void LoadList_ReadsCommandsAndParameters() {
            string fileName = Path.GetTempFileName();
            // The second command gives its command name through a name attribute and its
            // parameters through a params element, so both spellings are covered.
            File.WriteAllText(fileName,
                "<commands>" +
                "<command style='p' element='color' command='set' id='1' onetime='true'>" +
                "<parameters><Value>a;b</Value><Flag>1</Flag><Name>x</Name></parameters></command>" +
                "<command style='h1' name='remove' onetime='0'><params><Enabled>true</Enabled></params></command>" +
                "</commands>");
            try {
                var list = CssUpdateCommand.LoadList(fileName);
                Assert.Equal(2, list.Count);
                CssUpdateCommand set = list[0];
                Assert.Equal("p|color|set|1", string.Join("|", set.StyleName, set.ElementName, set.CommandName, set.Id));
                Assert.True(set.OneTime);
                // Parameter names match regardless of case.
                Assert.Equal("a;b", set.GetSParam("VALUE"));
                // A semicolon in a parameter value makes it readable as an array.
                Assert.Equal(new[] { "a", "b" }, set.GetArrayParam("value"));
                Assert.True(set.isParamArray("value"));
                Assert.False(set.isParamArray("name"));
                Assert.True(set.GetBoolParam("flag", false));
                // A value that is not a boolean, here "x", gives false rather than the default. A
                // missing parameter gives the default.
                Assert.False(set.GetBoolParam("name", true));
                Assert.True(set.GetBoolParam("missing", true));

                Assert.Equal("remove", list[1].CommandName);
                Assert.False(list[1].OneTime);
                Assert.True(list[1].GetBoolParam("enabled", false));
            } finally {
                File.Delete(fileName);
            }
            // Once the file is gone, LoadList returns an empty list instead of throwing.
            Assert.Empty(CssUpdateCommand.LoadList(fileName));
        }
    }
}
