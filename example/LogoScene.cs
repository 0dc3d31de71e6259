using UnityEngine;
using UnityEngine.UI;

// Scene 0: the logos fade in and out group by group, then the main menu loads.
public static class LogoScene
{
	public static void Build()
	{
		Transform canvas = Kit.Obj("Canvas").AddComponent<Canvas>().transform;
		var intro = Kit.Obj("IntroScene").AddComponent<IntroSceneScript>();
		intro.FadeInOutTime = 0.5f;
		intro.StayTime = 1f;
		intro.GraphicGroups = new[] {
			new IntroSceneScript.GraphicGroup { Graphics = new MaskableGraphic[] { Kit.Image("CompanyLogo", canvas) } },
			new IntroSceneScript.GraphicGroup { Graphics = new MaskableGraphic[] { Kit.Image("EngineLogo", canvas), Kit.Text("EngineText", canvas, false, "Made with an engine") } },
		};
	}
}
