// The "boot" scene: loaderManager, the persistent managers and the outside-service stand-ins.
using UnityEngine;
using static Host.Build;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// Creates the boot scene's managers, each on its own root object, and fills musicManager
		/// and questManager with placeholder clips and quest data. It then keeps the service
		/// objects alive across scene loads through Persistent. PlayServices and JSUseExample share
		/// one object, so marking JSUseExample also keeps PlayServices.
		/// </summary>
		static void BuildBoot()
		{
			Add<loaderManager>(Obj("loaderManager"));
			Add<androidPermissions>(Obj("androidPermissions"));

			GameObject music = Obj("musicManager");
			Add<AudioSource>(music);
			Add<musicManager>(music, m =>
			{
				m.menuSong = Clip("menuSong", 60); m.bossSong = Clip("bossSong", 60); m.shopSong = Clip("shopSong", 60);
				m.gameSongs = new[] { Clip("gameSong1", 90), Clip("gameSong2", 90), Clip("gameSong3", 90) };
			});
			Add<seedManager>(Obj("seedManager"));
			Add<settingsManager>(Obj("settingsManager"));
			GameObject quests = Obj("questManager");
			SoundEffects(quests);
			Add<questManager>(quests, q =>
			{
				q.startSound = Clip("questStart"); q.completedSound = Clip("questDone");
				// The skeletons quest is the only one with specialSpawn set; each requiredTaskId
				// differs from its quest id.
				q.quests = new[]
				{
					new quest { id = "crystals", description = "Find 3 crystals", requiredTaskId = "crystal", quantity = 3, questSound = Clip("questCrystal") },
					new quest { id = "soldiers", description = "Free 2 soldiers", requiredTaskId = "soldier", quantity = 2, questSound = Clip("questSoldier") },
					new quest { id = "skeletons", description = "Defeat the lost skeleton", requiredTaskId = "skeleton", quantity = 1, specialSpawn = true, questSound = Clip("questSkeleton") },
				};
			});

			Persistent(Add<GameServices>(Obj("AndroidLeaderboard")));
			Persistent(Add<RewardedAds>(Obj("adManager")));
			Persistent(Add<Billing>(Obj("iapManagerAndroid")));
			Persistent(Add<SocialShare>(Obj("androidPost")));
			GameObject play = Obj("playServices");
			Add<PlayServices>(play);
			Persistent(Add<JSUseExample>(play));
		}

		/// <summary>
		/// DontDestroyOnLoad applies to the component's whole GameObject; it works here because Obj
		/// with no parent makes every one of these a root object.
		/// </summary>
		static void Persistent(Component c) => Object.DontDestroyOnLoad(c.gameObject);
	}
}
