/*
 * Turns fixed localization terms into translated strings by passing them to
 * LocalizationManager.GetTranslation. The outer static class exposes one general lookup, Get.
 * Nested static classes group read-only properties by the first segment of the term key, such as
 * Challenge or Menu. No property stores anything: every read calls Get with a literal
 * "Category/Key" term and the default arguments. The returned text is therefore whatever
 * LocalizationManager yields for that term at the moment of the read.
 */
namespace I2.Loc
{
	using UnityEngine;
	using Object = UnityEngine.Object;

	/// <summary>
	/// Holds no fields and caches nothing. Two reads of the same property can return different text
	/// if LocalizationManager's result for that term changes between them.
	/// </summary>
	public static class ScriptLocalization
	{
		/// <summary>
		/// Forwards every argument unchanged and in the same order to
		/// LocalizationManager.GetTranslation and returns its result directly, with no checks or
		/// fallback here. Term is expected in the "Category/Key" form used by the properties below.
		/// Every property in this class passes only the term, so the defaults here are what they
		/// all get: FixForRTL true, maxLineLengthForRTL 0, ignoreRTLnumbers true, applyParameters
		/// false, a null parameter root and a null override language.
		/// </summary>
		public static string Get(string Term, bool FixForRTL=true, int maxLineLengthForRTL=0, bool ignoreRTLnumbers=true, bool applyParameters=false, GameObject localParametersRoot=null, string overrideLanguage=null)
		{
			return LocalizationManager.GetTranslation(Term, FixForRTL, maxLineLengthForRTL, ignoreRTLnumbers, applyParameters, localParametersRoot, overrideLanguage);
		}
		
		
		/// <summary>
		/// Terms whose keys start with "Challenge/". Each property name matches the key's second
		/// segment, except that hyphens in the key become underscores in the name, since C#
		/// identifiers cannot contain hyphens.
		/// </summary>
		public static class Challenge
		{
			public static string ClaimReward
			{
				get { return ScriptLocalization.Get("Challenge/ClaimReward"); }
			}
			public static string DismissChallenge
			{
				get { return ScriptLocalization.Get("Challenge/DismissChallenge"); }
			}
			public static string PlayChallenge
			{
				get { return ScriptLocalization.Get("Challenge/PlayChallenge"); }
			}
			public static string Waiting
			{
				get { return ScriptLocalization.Get("Challenge/Waiting"); }
			}
			public static string YouLost
			{
				get { return ScriptLocalization.Get("Challenge/YouLost"); }
			}
			public static string YouWon
			{
				get { return ScriptLocalization.Get("Challenge/YouWon"); }
			}
			public static string YourTurn
			{
				get { return ScriptLocalization.Get("Challenge/YourTurn"); }
			}
			public static string Tooltip_ChallengeAFriend
			{
				// Example of the name mapping: property Tooltip_ChallengeAFriend reads key
				// "Challenge/Tooltip-ChallengeAFriend". Renaming the term in the data means
				// editing this string literal; renaming the property alone changes nothing about
				// the lookup.
				get { return ScriptLocalization.Get("Challenge/Tooltip-ChallengeAFriend"); }
			}
			public static string ChallengeAFriend
			{
				get { return ScriptLocalization.Get("Challenge/ChallengeAFriend"); }
			}
			public static string Vs
			{
				get { return ScriptLocalization.Get("Challenge/Vs"); }
			}
			public static string ForfeitChallenge
			{
				get { return ScriptLocalization.Get("Challenge/ForfeitChallenge"); }
			}
			public static string ScoreBeaten
			{
				get { return ScriptLocalization.Get("Challenge/ScoreBeaten"); }
			}
			public static string ScoreToBeat
			{
				get { return ScriptLocalization.Get("Challenge/ScoreToBeat"); }
			}
			public static string NotEnoughPoints
			{
				get { return ScriptLocalization.Get("Challenge/NotEnoughPoints"); }
			}
			public static string MustFinish
			{
				get { return ScriptLocalization.Get("Challenge/MustFinish"); }
			}
			public static string ChallengeLost
			{
				get { return ScriptLocalization.Get("Challenge/ChallengeLost"); }
			}
			public static string Dialog_ErrorCreatingChallenge
			{
				get { return ScriptLocalization.Get("Challenge/Dialog-ErrorCreatingChallenge"); }
			}
			public static string Dialog_ErrorSettingChallenge
			{
				get { return ScriptLocalization.Get("Challenge/Dialog-ErrorSettingChallenge"); }
			}
			public static string Dialog_ErrorGettingChallenges
			{
				get { return ScriptLocalization.Get("Challenge/Dialog-ErrorGettingChallenges"); }
			}
		}
		/// <summary>
		/// Terms under "Game/". The same underscore-for-hyphen mapping applies to the Dialog and
		/// Notification properties.
		/// </summary>
		public static class Game
		{
			/// <summary>
			/// The key contains "!", which cannot appear in an identifier, so the property name
			/// ends in an underscore instead. Searching the term data for "Perfect_" finds nothing;
			/// search for "Game/Perfect!" instead.
			/// </summary>
			public static string Perfect_
			{
				get { return ScriptLocalization.Get("Game/Perfect!"); }
			}
			public static string NextConeAt
			{
				get { return ScriptLocalization.Get("Game/NextConeAt"); }
			}
			public static string NoCurb
			{
				get { return ScriptLocalization.Get("Game/NoCurb"); }
			}
			public static string Dialog_ErrorGettingLeaderboard
			{
				get { return ScriptLocalization.Get("Game/Dialog-ErrorGettingLeaderboard"); }
			}
			public static string Dialog_ErrorNotSocial
			{
				get { return ScriptLocalization.Get("Game/Dialog-ErrorNotSocial"); }
			}
			public static string Notification_Msg_VideoAdError
			{
				get { return ScriptLocalization.Get("Game/Notification-Msg-VideoAdError"); }
			}
			/// <summary>
			/// A notification's title and its message are separate terms. Showing both takes two
			/// properties and two lookups.
			/// </summary>
			public static string Notification_Title_GameSlow
			{
				get { return ScriptLocalization.Get("Game/Notification-Title-GameSlow"); }
			}
			public static string Notification_Msg_GameSlow
			{
				get { return ScriptLocalization.Get("Game/Notification-Msg-GameSlow"); }
			}
			public static string Notification_Msg_DriverAssistOff
			{
				get { return ScriptLocalization.Get("Game/Notification-Msg-DriverAssistOff"); }
			}
			public static string Notification_Msg_DriverAssistOn
			{
				get { return ScriptLocalization.Get("Game/Notification-Msg-DriverAssistOn"); }
			}
			public static string Notification_Title_DriverAssistOff
			{
				get { return ScriptLocalization.Get("Game/Notification-Title-DriverAssistOff"); }
			}
			public static string Notification_Title_DriverAssistOn
			{
				get { return ScriptLocalization.Get("Game/Notification-Title-DriverAssistOn"); }
			}
			public static string Level
			{
				get { return ScriptLocalization.Get("Game/Level"); }
			}
		}
		/// <summary>
		/// Terms under "Garage/". This class shares its name with the Menu.Garage property. Inside
		/// Menu, the simple name Garage resolves to that property, so code there must write
		/// ScriptLocalization.Garage to reach this class.
		/// </summary>
		public static class Garage
		{
			public static string BuyGems
			{
				get { return ScriptLocalization.Get("Garage/BuyGems"); }
			}
			public static string BuyItem
			{
				get { return ScriptLocalization.Get("Garage/BuyItem"); }
			}
		}
		/// <summary>
		/// Terms under "Menu/", the largest group here, following the same key-to-name mapping as
		/// the other groups.
		/// </summary>
		public static class Menu
		{
			public static string Drift
			{
				get { return ScriptLocalization.Get("Menu/Drift"); }
			}
			/// <summary>
			/// This property returns a string and hides the sibling Garage class for any code
			/// written inside Menu.
			/// </summary>
			public static string Garage
			{
				get { return ScriptLocalization.Get("Menu/Garage"); }
			}
			public static string Tooltip_Drift
			{
				get { return ScriptLocalization.Get("Menu/Tooltip-Drift"); }
			}
			public static string Tooltip_Garage
			{
				get { return ScriptLocalization.Get("Menu/Tooltip-Garage"); }
			}
			public static string DisplayName
			{
				get { return ScriptLocalization.Get("Menu/DisplayName"); }
			}
			public static string LinkPlatform
			{
				get { return ScriptLocalization.Get("Menu/LinkPlatform"); }
			}
			public static string UnlinkPlatform
			{
				get { return ScriptLocalization.Get("Menu/UnlinkPlatform"); }
			}
			public static string Dialog_UnlinkPlatform
			{
				get { return ScriptLocalization.Get("Menu/Dialog-UnlinkPlatform"); }
			}
			public static string Dialog_UnlinkPlatformError
			{
				get { return ScriptLocalization.Get("Menu/Dialog-UnlinkPlatformError"); }
			}
			public static string UploadingImage
			{
				get { return ScriptLocalization.Get("Menu/UploadingImage"); }
			}
			public static string SharingImage
			{
				get { return ScriptLocalization.Get("Menu/SharingImage"); }
			}
			public static string ImageShared
			{
				get { return ScriptLocalization.Get("Menu/ImageShared"); }
			}
			public static string CreatingImage
			{
				get { return ScriptLocalization.Get("Menu/CreatingImage"); }
			}
			public static string Rookie
			{
				get { return ScriptLocalization.Get("Menu/Rookie"); }
			}
			public static string SemiPro
			{
				get { return ScriptLocalization.Get("Menu/SemiPro"); }
			}
			public static string Professional
			{
				get { return ScriptLocalization.Get("Menu/Professional"); }
			}
			public static string Amateur
			{
				get { return ScriptLocalization.Get("Menu/Amateur"); }
			}
			public static string DriftMaster
			{
				get { return ScriptLocalization.Get("Menu/DriftMaster"); }
			}
			public static string Dialog_AreYouSure
			{
				get { return ScriptLocalization.Get("Menu/Dialog-AreYouSure"); }
			}
			public static string Dialog_ChooseDisplayName
			{
				get { return ScriptLocalization.Get("Menu/Dialog-ChooseDisplayName"); }
			}
			public static string Dialog_NameTooShort
			{
				get { return ScriptLocalization.Get("Menu/Dialog-NameTooShort"); }
			}
			public static string Dialog_PlatformUnlinked
			{
				get { return ScriptLocalization.Get("Menu/Dialog-PlatformUnlinked"); }
			}
			public static string Error
			{
				get { return ScriptLocalization.Get("Menu/Error"); }
			}
			/// <summary>
			/// There are two message terms for a failed log-in but only one title term,
			/// Notification_Title_LogInFailed, defined alongside them.
			/// </summary>
			public static string Notification_Msg_LogInFailedDrifty
			{
				get { return ScriptLocalization.Get("Menu/Notification-Msg-LogInFailedDrifty"); }
			}
			public static string Notification_Msg_LogInFailedFB
			{
				get { return ScriptLocalization.Get("Menu/Notification-Msg-LogInFailedFB"); }
			}
			public static string Notification_Title_LogInFailed
			{
				get { return ScriptLocalization.Get("Menu/Notification-Title-LogInFailed"); }
			}
			public static string Endless
			{
				get { return ScriptLocalization.Get("Menu/Endless"); }
			}
			public static string Consent_Gamedata
			{
				get { return ScriptLocalization.Get("Menu/Consent-Gamedata"); }
			}
			/// <summary>
			/// Account deletion has separate success and failure terms for both title and message,
			/// giving four properties in all.
			/// </summary>
			public static string Notification_Msg_AccountDeleted
			{
				get { return ScriptLocalization.Get("Menu/Notification-Msg-AccountDeleted"); }
			}
			public static string Notification_Msg_AccountDeletionFailed
			{
				get { return ScriptLocalization.Get("Menu/Notification-Msg-AccountDeletionFailed"); }
			}
			public static string Notification_Title_AccountDeleted
			{
				get { return ScriptLocalization.Get("Menu/Notification-Title-AccountDeleted"); }
			}
			public static string Notification_Title_AccountDeletionFailed
			{
				get { return ScriptLocalization.Get("Menu/Notification-Title-AccountDeletionFailed"); }
			}
			/// <summary>
			/// The A and B keys are separate terms, and nothing here joins them. A caller that
			/// needs both must read and combine the two properties itself.
			/// </summary>
			public static string Dialog_DeleteAccountA
			{
				get { return ScriptLocalization.Get("Menu/Dialog-DeleteAccountA"); }
			}
			public static string Dialog_DeleteAccountB
			{
				get { return ScriptLocalization.Get("Menu/Dialog-DeleteAccountB"); }
			}
		}
	}
}
