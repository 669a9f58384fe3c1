using Newtonsoft.Json;
using Solderel.Core;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Solderel.Tests
{
    public class CoreJsonTests
    {
        class Holder
        {
            [JsonProperty("data")]
            [JsonConverter(typeof(StringConverter))]
            public string Data { get; set; }
        }

        [Fact]
        public void StringConverterKeepsANestedObjectAsItsJsonText()
        {
            var holder = JsonConvert.DeserializeObject<Holder>("{\"data\":{\"threads\":[1,2]}}");

            Assert.Equal("{\"threads\":[1,2]}", JsonConvert.SerializeObject(JsonConvert.DeserializeObject(holder.Data)));
        }
    }
}
