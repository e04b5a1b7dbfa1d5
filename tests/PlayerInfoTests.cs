/*
 * Parses a fixed profile with PlayerInfo.FromJSON, checks how its fields land on the properties,
 * and checks what ClearData resets and what it keeps.
 */
namespace CommonLib.Tests
{
	using System.Collections.Generic;
	using Xunit;

	public class PlayerInfoTests
	{
		/// <summary>
		/// mobile1 is empty and mobile2 is "555", and the test expects mobile to read "555";
		/// packageType 3 makes the player not a free user.
		/// </summary>
		private const string Profile = "{\"playerId\":42,\"loginType\":1,\"email\":\"a@b.c\",\"mobile1\":\"\",\"mobile2\":\"555\","
			+ "\"name\":\"José\",\"profileImageType\":0,\"loginChannel\":2,\"packageType\":3,\"myInstitutionList\":[7,9]}";

		[Fact]
		public void FromJsonReplacesTheInstanceAndToJsonKeepsTheProfile()
		{
			PlayerInfo before = PlayerInfo.Instance;
			// FromJSON puts a new object into Instance rather than filling the old one, as the
			// NotSame check requires.
			PlayerInfo.FromJSON(Profile);
			PlayerInfo player = PlayerInfo.Instance;
			Assert.NotSame(before, player);
			Assert.Equal(42L, player.playerId);
			Assert.Equal(PlayerInfo.LoginType.EMAIL_LOGIN, player.loginType);
			Assert.Equal("José", player.name);
			Assert.Equal("555", player.mobile);
			Assert.False(player.IsFreeUser);
			Assert.Equal(new List<int> { 7, 9 }, player.myInstitutionList);

			// Serializing and parsing again must give identical JSON, so toJSON loses or changes
			// no field.
			PlayerInfo.FromJSON(player.toJSON());
			Assert.Equal(player.toJSON(), PlayerInfo.Instance.toJSON());
		}

		[Fact]
		public void ClearDataResetsTheProfileButKeepsTheLoginChannel()
		{
			PlayerInfo.FromJSON(Profile);
			PlayerInfo player = PlayerInfo.Instance;
			List<int> institutions = player.myInstitutionList;
			player.ClearData();
			Assert.Equal(0L, player.playerId);
			Assert.Equal(PlayerInfo.LoginType.LOGGED_OUT, player.loginType);
			Assert.Equal("", player.mobile);
			Assert.Equal((int)PlayerInfo.ProfilePicType.UPLOADED_PIC, player.profileImageType);
			// ClearData empties the institution list in place, so a reference taken before it sees
			// the list empty.
			Assert.Same(institutions, player.myInstitutionList);
			Assert.Empty(institutions);
			Assert.Equal((int)PlayerInfo.LoginChannel.IOS, player.loginChannel);
			Assert.True(player.IsFreeUser);
		}
	}
}
