/*
 * Keeps one shared player profile that toJSON serializes with Json.NET and FromJSON replaces
 * wholesale; ClearData resets fields to empty or zero values and the logged-out login type.
 */
namespace CommonLib
{
	using System.Collections.Generic;
	using Newtonsoft.Json;

	public class PlayerInfo
	{
		private static PlayerInfo instance = new PlayerInfo();

		public static PlayerInfo Instance
		{
			get { return instance; }
		}

		public long playerId { get; set; }
		public LoginType loginType { get; set; }
		public string email { get; set; }
		public string mobile1 { get; set; }
		public string mobile2 { get; set; }
		public string password { get; set; }
		public long dob { get; set; }
		public string name { get; set; }
		public string firstName { get; set; }
		public string lastName { get; set; }
		public string gender { get; set; }
		public int profileImageType { get; set; }
		public long fbID { get; set; }
		public string fbBusinessToken { get; set; }
		public int userType { get; set; }
		public int loginChannel { get; set; }
		public int packageType { get; set; }
		/// <summary>
		/// Starts empty rather than null, so ClearData can call Clear on a fresh instance.
		/// </summary>
		public List<int> myInstitutionList { get; set; } = new List<int>();

		public string mobile
		{
			// Falls back to mobile2 when mobile1 is null or empty, so the result may still be null
			// or empty.
			get { return !string.IsNullOrEmpty(mobile1) ? mobile1 : mobile2; }
		}

		public bool IsFreeUser
		{
			// packageType 0 is the only value counted as free, and ClearData sets it to 0.
			get { return packageType == 0; }
		}

		public static void FromJSON(string jsonString)
		{
			// A new object replaces the old one instead of being filled in, so references taken
			// from Instance earlier keep the old data.
			instance = JsonConvert.DeserializeObject<PlayerInfo>(jsonString);
		}

		public string toJSON()
		{
			return JsonConvert.SerializeObject(this);
		}

		public void ClearData()
		{
			playerId = 0L;
			loginType = LoginType.LOGGED_OUT;
			email = "";
			mobile1 = "";
			mobile2 = "";
			password = "";
			dob = 0L;
			name = "";
			firstName = "";
			lastName = "";
			gender = "";
			// Stored as the enum's int value, here -1.
			profileImageType = (int)ProfilePicType.UPLOADED_PIC;
			fbID = 0L;
			fbBusinessToken = "";
			userType = 0;
			packageType = 0;
			myInstitutionList.Clear();
		}

		public enum LoginChannel
		{
			ANDROID = 1,
			IOS = 2,
			WINDOWS = 3,
			MAC_OS = 4,
			LINUX = 5
		}

		public enum LoginType
		{
			LOGGED_OUT = 0,
			EMAIL_LOGIN = 1,
			FB_LOGIN = 2,
			GOOGLE_LOGIN = 3,
			REGISTER = 4
		}

		public enum ProfilePicType
		{
			UPLOADED_PIC = -1,
			FB_PROFILE_PIC = 0
		}
	}
}
