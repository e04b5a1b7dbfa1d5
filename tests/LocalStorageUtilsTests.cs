namespace CommonLib.Tests
{
	using System;
	using Xunit;

	public class LocalStorageUtilsTests
	{
		[Fact]
		public void EachOverloadRoundTripsUnderItsOwnPrefix()
		{
			// NAME_PREFIX separates entries: what is stored under "first_" is not found under
			// "second_".
			LocalStorageUtils.NAME_PREFIX = "first_";
			LocalStorageUtils.storeLocally("text", "José");
			LocalStorageUtils.storeLocally("int", 7);
			LocalStorageUtils.storeLocally("long", 9000000000L);
			LocalStorageUtils.storeLocally("float", 1.5f);
			LocalStorageUtils.storeLocally("bool", true);
			Assert.Equal("José", LocalStorageUtils.getStringValue("text"));
			Assert.Equal(7, LocalStorageUtils.getIntValue("int"));
			Assert.Equal(9000000000L, LocalStorageUtils.getLongValue("long"));
			Assert.Equal(1.5f, LocalStorageUtils.getFloatValue("float"));
			Assert.True(LocalStorageUtils.getBooleanValue("bool"));

			LocalStorageUtils.NAME_PREFIX = "second_";
			Assert.False(LocalStorageUtils.hasEntry("text"));
			// A key with no entry reads as the type's empty value: "", 0 and false.
			Assert.Equal("", LocalStorageUtils.getStringValue("text"));
			Assert.Equal(0L, LocalStorageUtils.getLongValue("long"));
			Assert.False(LocalStorageUtils.getBooleanValue("bool"));

			LocalStorageUtils.NAME_PREFIX = "first_";
			Assert.True(LocalStorageUtils.hasEntry("text"));
			// clearData removes only the named key; "int" stays.
			LocalStorageUtils.clearData("text");
			Assert.False(LocalStorageUtils.hasEntry("text"));
			Assert.True(LocalStorageUtils.hasEntry("int"));
		}

		[Fact]
		public void GetLongValueThrowsOnANonNumberString()
		{
			LocalStorageUtils.NAME_PREFIX = "";
			// "many" is not a number, so getLongValue throws FormatException instead of returning
			// a default.
			LocalStorageUtils.storeLocally("score", "many");
			Assert.Throws<FormatException>(() => LocalStorageUtils.getLongValue("score"));
		}
	}
}
