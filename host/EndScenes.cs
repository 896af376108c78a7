// Unity's part for the ending scenes: END (the credits after the final fight) and ThanksDemo (the demo's end screen),
// level-like scenes built as LevelScene builds a level, with their own scripts (art is a blank placeholder).
using UnityEngine;

public static class EndScenes
{
	/// <summary>END: the credits start when the player, arriving at the spawn point, enters their trigger.</summary>
	public static void End()
	{
		LevelScene.Build("END");
		GameObject credits = new GameObject("EndGame");
		credits.AddComponent<BoxCollider2D>().isTrigger = true;
		EndGame end = credits.AddComponent<EndGame>();
		end.linktoSceneManager = (SceneManager)GameObject.Find("SceneManager").GetComponent("SceneManager");
		end.creditsCanvasGroup = new[] { Page(credits, "Credits1"), Page(credits, "Credits2"), Page(credits, "Credits3") };
		end.fadeVel = 1;
		end.endTiming = 2;
		end.lastForma = new GameObject("LastFormaEnd");
		end.lastForma.SetActive(false);
	}

	/// <summary>ThanksDemo: the secrets found in the demo and the prompt to start again.</summary>
	public static void ThanksDemo()
	{
		LevelScene.Build("ThanksDemo");
		GameObject screen = new GameObject("ThanksDemo");
		screen.AddComponent<EndDemoCount>().mysteryText = screen.AddComponent<TextMesh>();
		RestartAfterDemo restart = screen.AddComponent<RestartAfterDemo>();
		restart.skipTextCanvasGroup = Page(screen, "PressAnyKey");
		restart.skipTextCanvasGroup.gameObject.SetActive(false);
		restart.starSpeed = 1;
	}

	static CanvasGroup Page(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		CanvasGroup group = go.AddComponent<CanvasGroup>();
		group.alpha = 0;
		return group;
	}
}
