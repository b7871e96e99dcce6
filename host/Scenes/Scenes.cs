// Registers every scene builder with the engine stand-in.
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// Each scene name maps to its builder. Session registers every builder before it loads
		/// "boot".
		/// </summary>
		public static void RegisterAll()
		{
			Engine.RegisterScene("boot", BuildBoot);
			Engine.RegisterScene("menu", BuildMenu);
			Engine.RegisterScene("game", BuildGame);
			Engine.RegisterScene("experience", BuildExperience);
			Engine.RegisterScene("shop", BuildShop);
			Engine.RegisterScene("options", BuildOptions);
			Engine.RegisterScene("boss", BuildBoss);
			Engine.RegisterScene("tutorial", BuildTutorial);
		}
	}
}
