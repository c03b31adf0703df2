using System.IO;
using System.Threading.Tasks;
using AlvaVel.Helpers;
using Xunit;

namespace AlvaVel.Tests
{
    public class DataTests : PhoneTest
    {
        [Theory]
        [InlineData("3.5", 3.5)]
        [InlineData("3,5", 3.5)]
        [InlineData("3,0", 3)]
        [InlineData("7", 7)]
        [InlineData("", 0)]
        public void ConvertToDoubleReadsPointCommaWholeAndEmpty(string text, double expected)
        {
            Assert.Equal(expected, new CharConverters().ConvertToDouble(text));
        }

        [Fact]
        public void ConnectionStringIsSplitIntoEndpointKeyNameAndKey()
        {
            var parts = new BW5ConnectionStringUtility("Endpoint=sb://alva.servicebus.windows.net/;SharedAccessKeyName=RootManageSharedAccessKey;SharedAccessKey=abc=");

            Assert.Equal("https://alva.servicebus.windows.net/", parts.Endpoint);
            Assert.Equal("RootManageSharedAccessKey", parts.SasKeyName);
            Assert.Equal("abc=", parts.SasKeyValue);
        }
    }
}
