/*
 * Checks two round trips in CommonUtils: text through UTF-8 bytes and back, and a dictionary
 * through JSON into a JObject whose values read back with their types.
 */
namespace CommonLib.Tests
{
	using System.Collections.Generic;
	using Newtonsoft.Json.Linq;
	using Xunit;

	public class CommonUtilsTests
	{
		[Fact]
		public void Utf8TextSurvivesTheByteRoundTrip()
		{
			string text = "José café ☂ 日本";
			Assert.Equal(text, CommonUtils.byteArrayToString(CommonUtils.stringToByteArray(text)));
		}

		[Fact]
		public void JsonRoundTripKeepsADictionarysValues()
		{
			var data = new Dictionary<string, object> { { "name", "José" }, { "score", 12 } };
			JObject parsed = (JObject)CommonUtils.JsonToObject(CommonUtils.ObjectToJson(data));
			Assert.Equal("José", (string)parsed["name"]);
			Assert.Equal(12, (int)parsed["score"]);
		}
	}
}
