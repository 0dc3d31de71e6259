/*
 * Builds the credits scene under one canvas. First comes a leaderboard whose four text columns,
 * name field and OK button are made as its children, with the button calling ConfirmName. Then a
 * credits roll gets both ending texts and sprites, a 20-second scroll and a link to that
 * leaderboard.
 */
using UnityEngine;
using UnityEngine.UI;

// Scene 2: the credits roll with the ending of the run, and the leaderboard.
public static class CreditsScene
{
	public static void Build()
	{
		Transform canvas = Kit.Obj("Canvas").AddComponent<Canvas>().transform;
		var leaderboard = Kit.Obj("Leaderboard", canvas).AddComponent<LeaderboardController>();
		leaderboard.Names1to5 = Kit.Text("Names1to5", leaderboard.transform);
		leaderboard.Scores1to5 = Kit.Text("Scores1to5", leaderboard.transform);
		leaderboard.Names6to10 = Kit.Text("Names6to10", leaderboard.transform);
		leaderboard.Scores6to10 = Kit.Text("Scores6to10", leaderboard.transform);
		leaderboard.NameField = Kit.Field("NameField", leaderboard.transform);
		leaderboard.OKButton = Kit.Button("OKButton", leaderboard.transform, leaderboard.ConfirmName);

		GameObject roll = Kit.Obj("Credits", canvas);
		roll.AddComponent<RectTransform>();
		Kit.Add<Credits>(roll, c =>
		{
			c.NormalEndingText = Kit.Text("NormalEndingText", roll.transform, true);
			c.TrueEndingText = Kit.Text("TrueEndingText", roll.transform, true);
			c.Image = Kit.Image("EndingImage", roll.transform);
			c.NormalEndingSprite = new Sprite { name = "Normal Ending" };
			c.TrueEndingSprite = new Sprite { name = "True Ending" };
			c.ScrollTimeInSeconds = 20;
			c.Leaderboard = leaderboard;
		});
		// Comes after both ending texts are made, since it takes every translated Text gathered so
		// far and empties the list.
		Kit.Internationalizer(canvas);
	}
}
