/*
 * Alchemy orb variant that adds a fourth, Shadow recipe to the three the base class handles.
 * FindRecipe turns the cauldron's ingredient string into an elixir effect, GetTargetColor picks
 * the tint for that effect, and ShowTip writes the hover text, which depends on whether the
 * alchemist already has an active elixir.
 */
using System.Text;
using UnityEngine;

public class DesolatorOrb : AlchemistOrb {
	public Color Shadow;

	public string ReceptShadow;

	/// <summary>
	/// Any effect outside the four recipes, None included, falls through to white.
	/// </summary>
	protected override Color GetTargetColor (Alchemist.Effect recept) {
		switch (recept) {
			case Alchemist.Effect.Evocation: return Inca;
			case Alchemist.Effect.Summoning: return Sum;
			case Alchemist.Effect.Pet: return Pet;
			case Alchemist.Effect.Shadow: return Shadow;
		}

		return Color.white;
	}

	/// <summary>
	/// Strings are compared exactly and in a fixed order, so if two recipe strings were equal the
	/// earlier branch would win; any other string is not a recipe and gives None.
	/// </summary>
	protected override Alchemist.Effect FindRecipe (string str) {
		if (str == ReceptInca) return Alchemist.Effect.Evocation;
		if (str == ReceptSum) return Alchemist.Effect.Summoning;
		if (str == ReceptPet) return Alchemist.Effect.Pet;
		if (str == ReceptShadow) return Alchemist.Effect.Shadow;

		return Alchemist.Effect.None;
	}

	public override void ShowTip () {
		tipIsActive = true;

		StringBuilder s = new StringBuilder();

		Alchemist.Effect e = alchemist.active;
		// With an elixir active, the tip only offers deactivation, uses a smaller box and returns
		// before the recipe list is built.
		if (e != Alchemist.Effect.None) {
			s.Append("<b>");
			s.Append (e.ToString());
			s.Append(" Elixir</b>");
			s.AppendLine(" is active");

			s.AppendLine();

			s.Append("Click to deactivate");

			GameManager.Instance.Tip.SetText(s.ToString(), transform, new Vector3 (1.5f, 0.55f), 200);
			return;
		}

		s.AppendLine("Each cast adds new ingredients to the cauldron:");
		s.AppendLine("<b>Anima</b> - <sprite=0> - Evocation spells");
		s.AppendLine("<b>Altera</b> - <sprite=1> - Incantation spells");
		s.AppendLine("<b>Matera</b> - <sprite=2> - Summoning spells");
		s.AppendLine();
		s.AppendLine("Recipes:");
		s.AppendLine ("<sprite=1><sprite=1><sprite=0><sprite=2><sprite=2> - <b>Evocation Elixir.</b>");
		s.AppendLine ("<sprite=0><sprite=1><sprite=2><sprite=1><sprite=0> - <b>Summoning Elixir.</b>");
		s.AppendLine ("<sprite=1><sprite=0><sprite=2><sprite=2><sprite=0> - <b>Pet Elixir.</b>");
		s.AppendLine ("<sprite=0><sprite=2><sprite=1><sprite=0><sprite=2> - <b>Shadow Elixir.</b>");
		s.AppendLine();
		s.AppendLine("Click to activate bonus or clear (if not a recipe)");

		GameManager.Instance.Tip.SetText(s.ToString(), transform, new Vector3 (1.5f, 2.75f), 350);
	}
}
