using UnityEngine;

// Scene 4: save the last recorded run as a replay, or go on to the main menu.
public static class SaveReplayScene
{
	public static void Build()
	{
		Transform canvas = Kit.Obj("Canvas").AddComponent<Canvas>().transform;
		var dialog = Kit.Obj("SaveReplayDialog", canvas).AddComponent<SaveReplayDialog>();
		dialog.FilenameField = Kit.Field("ReplayNameField", canvas);
		dialog.FilenameField.onValueChanged.AddListener(dialog.OnFilenameChange);
		dialog.SaveButton = Kit.Button("SaveReplayButton", canvas, dialog.Save);
		Kit.Button("SkipReplayButton", canvas, dialog.ToMainMenu);
		Kit.Text("SaveReplayText", canvas, true);
		Kit.Internationalizer(canvas);
	}
}
